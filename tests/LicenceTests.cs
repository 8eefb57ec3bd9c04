/*
 * Checks both ways webcommon.crmLogin can fail: first the refusal the licence server sends, then a
 * broken proxy, which must produce an error message of its own rather than the refusal.
 */
using System.Net;
using Xunit;

// webcommon.crmLogin against the licence server stand-in (stubs/LicenceServer), reached through the proxy setting.
[Collection("database")]
public class LicenceTests
{
    static LicenceTests()
    {
        ClientConfiguration.Use();
    }

    [Fact]
    public void CrmLoginIsRefusedOrGivesTheFailure()
    {
        CRMDataContract.objCRMLogin login = new CRMDataContract.objCRMLogin() { LoginName = "user1", Password = "secret" };
        CRMDataContract.objCRMLogin refused = webcommon.crmLogin(ref login);
        Assert.True(refused.Error);
        Assert.Equal("Login refused for 'user1': the licence server stand-in grants no login.", refused.Message);

        IWebProxy proxy = WebRequest.DefaultWebProxy;
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
        try
        {
            CRMDataContract.objCRMLogin failed = webcommon.crmLogin(ref login);
            Assert.True(failed.Error);
            Assert.NotEqual("", failed.Message);
            Assert.DoesNotContain("refused for", failed.Message);
        }
        finally
        {
            // Restored in finally so that other tests still reach the licence server.
            WebRequest.DefaultWebProxy = proxy;
        }
    }
}
