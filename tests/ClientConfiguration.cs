using System;
using System.Configuration;
using System.Reflection;

// Outside an ASP.NET host, Mono's System.Web swaps in its web configuration system on first use (vstplsqlserver
// reads HostingEnvironment), and that one no longer sees the test assembly's config file. The tests that read
// settings put the client configuration system back once System.Web has made its swap.
internal static class ClientConfiguration
{
    private static readonly object done = swapBack();

    private static object swapBack()
    {
        // Touching HostingEnvironment makes System.Web make its swap now, so the client system set
        // next is not replaced afterwards.
        string unused = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath;
        object client = Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
        typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { client });
        return client;
    }

    internal static void Use()
    {
        // Reading the field makes the static initialiser run, once, before the test reads any
        // setting.
        GC.KeepAlive(done);
    }
}
