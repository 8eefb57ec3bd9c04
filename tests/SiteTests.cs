/*
 * Drives the site through its host over HTTP, checking the web service status call and the report
 * page after seeding tables through DatabaseTests.
 */
using System.Net;
using Xunit;

// The site as its host serves it (serve.sh: nginx and Mono's FastCGI server on 127.0.0.1:8080).
[Collection("database")]
public class SiteTests
{
    private const string site = "http://127.0.0.1:8080/";

    static SiteTests()
    {
        // Runs once, before the first test of this class creates an instance.
        ClientConfiguration.Use();
    }

    [Fact]
    public void ServerStatusAnswersYesThroughTheHost()
    {
        using (WebClient client = new WebClient())
        {
            // The method is posted an empty form body, and its string result arrives wrapped in
            // XML.
            client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            Assert.Contains("<string>Yes</string>", client.UploadString(site + "WebService.asmx/ServerStatus", ""));
        }
    }

    [Fact]
    public void ReportPageShowsTheReportOrTheAlert()
    {
        DatabaseTests.seedReport();
        // These rows pair the query keys fd and c in the URL below with the names fromdate and
        // companyid.
        DatabaseTests.seed("delete from web_page_argument_variable_list", "insert into web_page_argument_variable_list values (1, 'fromdate', 'fd', 'date'), (2, 'companyid', 'c', 'int')");
        using (WebClient client = new WebClient())
        {
            string page = client.DownloadString(site + "Report.aspx?id=901&fd=2026-12-01&c=7");
            // Only the text before the closing title tag is searched, so the company name must
            // appear in the title.
            Assert.Contains("Galteno Traders", page.Substring(0, page.IndexOf("</title>")));
            Assert.Contains("<h1>Sales</h1>", page);
            Assert.Contains("<h2>From 2026-12-01</h2>", page);
            Assert.Contains("<td>North</td><td>Books</td><td>3</td><td>40</td><td>120</td><td>High</td>", page);
            // The totals row shows blank cells as &nbsp;.
            Assert.Contains("<td>Total</td><td>&nbsp;</td><td>17</td><td>&nbsp;</td><td>345</td>", page);
            Assert.DoesNotContain("alert(", page);

            // A report whose database function is missing is expected to produce a JavaScript
            // alert carrying the error.
            Assert.Contains("alert('Error : function rpt_missing() does not exist", client.DownloadString(site + "Report.aspx?id=902"));
        }
    }
}
