/*
 * Builds the SQL Server connection string used by QueryExecuteObject from appSettings entries when
 * constructed, and records the application's physical path. The user ID and password settings are
 * stored encrypted and are decrypted with CryptoGraphy.DecryptText. Both values are exposed as
 * settable properties, so a caller can replace them after construction.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for vstplsqlserver
/// </summary>
public class vstplsqlserver
{

    string _connection = "";
    public string connection
    {
        set
        {
            _connection = value;
        }
        get
        {
            return _connection;
        }
    }
    string _ApplicationPath = "";
    public string ApplicationPath
    {
        set
        {
            _ApplicationPath = value;
        }
        get
        {
            return _ApplicationPath;
        }
    }
	public vstplsqlserver()
	{
        #region Connection

        string serverName = System.Configuration.ConfigurationManager.AppSettings["ServerName"].ToString();
        string instanceName = System.Configuration.ConfigurationManager.AppSettings["InstanceName"].ToString();        
        string port = System.Configuration.ConfigurationManager.AppSettings["Port"].ToString();
        string initialCatalog = System.Configuration.ConfigurationManager.AppSettings["InitialCatalog"].ToString();
        // Every setting read here must be present, or ToString on the missing value throws; the
        // two credential settings must also be valid Base64 ciphertext.
        string userID = CryptoGraphy.DecryptText(System.Configuration.ConfigurationManager.AppSettings["UserId"].ToString());
        string password = CryptoGraphy.DecryptText(System.Configuration.ConfigurationManager.AppSettings["Password"].ToString());
        string timeOut = System.Configuration.ConfigurationManager.AppSettings["ConnectionTimeout"].ToString();
        string workstation = System.Configuration.ConfigurationManager.AppSettings["WorkstationID"].ToString();

        // Instance and port are appended only when non-blank: server "S", instance "I" and port
        // "1433" give "Data Source=S\I,1433", while a blank instance and port leave just "Data
        // Source=S".
        connection = "Data Source=" + serverName + (!instanceName.Trim().Equals("") ? "\\" + instanceName :"")
                                    + (!port.Trim().Equals("")? "," + port : "") 
                                    + ";Initial Catalog=" + initialCatalog
                                    + ";User ID=" + userID                                    
                                    + ";Password=" + password
                                    + ";MultipleActiveResultSets=True;Application Name=EntityFramework;";

        
        #endregion
        // ApplicationPhysicalPath is the site's root folder on disk, as reported by the ASP.NET
        // hosting environment.
        ApplicationPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath;
	}
}
