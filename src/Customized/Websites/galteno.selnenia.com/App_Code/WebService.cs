/*
 * Exposes one SOAP web method, ServerStatus, which always returns the fixed string "Yes" so
 * callers can check that the site responds.
 */
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.Services;
using System.Xml.Serialization;

/// <summary>
/// Summary description for WebService
/// </summary>
[WebService(Namespace = "")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class WebService : System.Web.Services.WebService
{

    public WebService()
    {

    }

    [WebMethod]
    public string ServerStatus()
    {
        return "Yes";
    }
}
