// Stand-in for the licence server, which can't be had here. It listens on 127.0.0.1 (the site reaches it through
// its proxy setting), reads the posted objCRMLogin and always refuses: it answers that same object with Error
// true and a refusal Message. It never grants a login, whatever it is sent.
// Usage: LicenceServer [port]   (default 8090)
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create();
app.MapPost("/license/crmservice.svc/GetCRMLogin", (JsonObject login) =>
{
    login["Error"] = true;
    login["Message"] = "Login refused for '" + login["LoginName"] + "': the licence server stand-in grants no login.";
    return login;
});
app.Run("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8090"));
