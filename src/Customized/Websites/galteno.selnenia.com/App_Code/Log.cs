using System;
using System.IO;

/// <summary>
/// Writes exceptions with their time to Log.txt in the application's folder; never throws itself.
/// </summary>
public static class Log
{
    public static void writeLog(Exception ex)
    {
        try
        {
            string folder = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath ?? AppDomain.CurrentDomain.BaseDirectory;
            File.AppendAllText(Path.Combine(folder, "Log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
        }
        catch
        {
        }
    }
}
