/*
 * Tests webcommon's database-backed helpers end to end. Each test first writes its rows through
 * seed and then compares the helpers' output with values worked out from those rows. The static
 * constructor puts the client configuration back before anything reads settings. Every test here
 * deletes and reinserts fixed ids in shared tables, and the "database" collection makes xUnit run
 * them one at a time rather than in parallel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Xunit;

// Reports, titles, links, look-ups and transactions, against the SQL Server stand-in over PostgreSQL
// (stubs/start.sh). Each test seeds its own rows.
[Collection("database")]
public class DatabaseTests
{
    static DatabaseTests()
    {
        ClientConfiguration.Use();
    }

    internal static void seed(params string[] statements)
    {
        // All statements go through one BeginCommit call, so if any statement fails, none of them
        // stays applied, as the last test checks. Each call builds a new vstplsqlserver just to
        // take its connection.
        QueryExecuteObject.BeginCommit(statements.ToList(), new vstplsqlserver().connection);
    }

    /// <summary>
    /// The name/value pairs that stand for $fromdate and $companyid in the report SQL; rpt_sales
    /// returns rows only for exactly these two values.
    /// </summary>
    private static readonly List<Tuple<string, object>> arguments = new List<Tuple<string, object>>()
    {
        Tuple.Create("fromdate", (object)"2026-12-01"), Tuple.Create("companyid", (object)7)
    };

    /// <summary>
    /// The apostrophe in O'Brien checks that a value put inside quoted SQL ('$region') still
    /// reaches the database whole, as the 903 title and row asserts expect.
    /// </summary>
    private static readonly List<Tuple<string, object>> customer = new List<Tuple<string, object>>() { Tuple.Create("region", (object)"O'Brien") };

    // Report 901: sales by region (a group with group totals), a custom column amount = qty * rate, a column
    // statement grading the amount, and grand totals. Report 903: a customer's items, grouped by the customer, with
    // a statement on a text column whose field ids are NULL.
    internal static void seedReport()
    {
        // Child rows are deleted before their headers, and company 7 is deleted and reinserted, so
        // this can run again before every test. The custom column rows build amount from qty then
        // * rate.
        seed("delete from web_report_column_statement where wrcs_wrh_id in (901, 902, 903)",
            "delete from web_report_custom_column where wrcc_wrh_id = 901",
            "delete from web_report_column_group where wrcg_wrh_id in (901, 903)",
            "delete from web_link_report where wlr_wrh_id = 901",
            "delete from web_report_detail where wrd_wrh_id in (901, 902, 903)",
            "delete from web_report_header where wrh_id in (901, 902, 903)",
            "delete from company_master where cmp_id = 7",
            "insert into company_master values (7, 'Galteno Traders')",
            @"create or replace function rpt_sales(fromdate date, companyid bigint) returns table (region varchar, item varchar, qty integer, rate double precision) language sql as $$
                select * from (values ('North', 'Pens', 10, 2.5), ('South', 'Ink', 4, 50.0), ('North', 'Books', 3, 40.0)) as v(region, item, qty, rate)
                where fromdate = date '2026-12-01' and companyid = 7 $$",
            @"create or replace function rpt_customer(name varchar) returns table (customer varchar, item varchar, qty integer, note varchar) language sql as $$
                select * from (values ('O''Brien', 'Tea', 5, 'say ""hi""'), ('O''Brien', 'Cups', 2, 'plain')) as v(customer, item, qty, note) where customer = name $$",
            @"insert into web_report_header (wrh_id, wrh_name, wrh_script, wrh_script_argument, wrh_sub_title, wrh_browser_tab_title) values
                (901, 'Sales', 'rpt_sales', '''$fromdate'',$companyid', 'select ''From '' || ''$fromdate''', 'select cmp_name from company_master where cmp_id = $companyid'),
                (902, 'Broken', 'rpt_missing', '', '', ''),
                (903, 'Customers', 'rpt_customer', '''$region''', 'select ''Customer '' || ''$region''', 'select upper(''$region'')')",
            @"insert into web_report_detail (wrd_id, wrd_wrh_id, wrd_caption, wrd_display_order, wrd_field_name, wrd_field_datatype, wrd_group_total, wrd_report_total, wrd_total_caption, wrd_is_custom_column, wrd_custom_column_process_type, wrd_sort_order) values
                (9011, 901, 'Region', 1, 'region', 'string', false, false, 'Total', false, '', 1),
                (9012, 901, 'Item', 2, 'item', 'string', false, false, '', false, '', 2),
                (9013, 901, 'Qty', 3, 'qty', 'integer', true, true, '', false, '', 0),
                (9014, 901, 'Rate', 4, 'rate', 'double', false, false, '', false, '', 0),
                (9015, 901, 'Amount', 5, 'CC9015', 'double', true, true, '', true, 'arithmetic', 0),
                (9016, 901, 'Grade', 6, 'grade', 'string', false, false, '', false, '', 0),
                (9031, 903, 'Customer', 1, 'customer', 'string', false, false, 'Total', false, '', 1), (9032, 903, 'Item', 2, 'item', 'string', false, false, '', false, '', 2),
                (9033, 903, 'Qty', 3, 'qty', 'integer', true, true, '', false, '', 0), (9034, 903, 'Note', 4, 'note', 'string', false, false, '', false, '', 0),
                (9035, 903, 'Flag', 5, 'flag', 'string', false, false, '', false, '', 0)",
            "insert into web_report_custom_column values (1, 901, 9015, '', 9013), (2, 901, 9015, '*', 9014)",
            @"insert into web_report_column_statement (wrcs_id, wrcs_wrh_id, wrcs_wrd_id, wrcs_statement, wrcs_statement_wrd_id, wrcs_conditional_symbol, wrcs_conditional_value, wrcs_result_value, wrcs_result_font_style, wrcs_result_fore_color, wrcs_result_blink, wrcs_result_tooltip) values
                (1, 901, 9016, 'if', 9015, '>', '100', 'High', 'b', 'red', true, 'big'),
                (2, 901, 9016, 'else', 0, '', '', 'Low', '', '', false, '')",
            @"insert into web_report_column_statement (wrcs_id, wrcs_wrh_id, wrcs_wrd_id, wrcs_statement, wrcs_statement_wrd_id, wrcs_conditional_symbol, wrcs_conditional_wrd_id, wrcs_conditional_value, wrcs_result_wrd_id, wrcs_result_value) values
                (3, 903, 9035, 'if', 9034, '==', null, 'plain', null, 'Plain'), (4, 903, 9035, 'else', null, '', null, '', null, 'Other')",
            "insert into web_report_column_group values (901, 'region', 'region', 'Region', false, true), (903, 'customer', 'customer', 'Customer', false, true)");
    }

    [Fact]
    public void ReportRunsWithCustomColumnStatementGroupsAndTotals()
    {
        seedReport();
        // detail holds report 901's column rows, and styles is the table the report fills with one
        // style row per data row.
        DataTable detail = QueryExecuteObject.dataTable(webcommon.reportDetailSelectQuery + " where wrd_wrh_id=901");
        DataTable styles = webcommon.ReportDataTableStatementStyleColors();
        DataTable original = null;
        // Through its ref arguments, executeReportQuery also hands back the raw function rows in
        // original, each with a rowid that styles refers to.
        DataTable report = webcommon.executeReportQuery(901, arguments, ref original, ref detail, ref styles);

        Assert.Equal(3, original.Rows.Count);
        string[] rows = report.Rows.Cast<DataRow>().Select(r => string.Join("|", r["region"], r["item"], r["qty"], r["CC9015"], r["grade"], r["IsGroupRow"], r["isgrouptotalrow"], r["istotalrow"])).ToArray();
        // Rows are sorted by region and then by item. Each group opens with a group row and closes
        // with a total row: North has qty 3+10=13 and amount 120+25=145, South has 4 and 200, and
        // the grand total is 17 and 345. Books (3*40=120) and Ink (4*50=200) are over 100 and
        // grade High, while Pens (10*2.5=25) grades Low.
        Assert.Equal(new[]
        {
            "North|||0|0|True|False|False",
            "North|Books|3|120|High|False|False|False",
            "North|Pens|10|25|Low|False|False|False",
            "||13|145|0|False|True|False",
            "South|||0|0|True|False|False",
            "South|Ink|4|200|High|False|False|False",
            "||4|200|0|False|True|False",
            "Total||17|345|0|False|False|True",
        }, rows);
        Assert.Equal(3, styles.Rows.Count);
        // The style row is found through the raw row's rowid. Books took the if branch and so
        // carries its style; Pens took the else branch, whose blink is false and reads as 0.
        DataRow high = styles.Select("rowid=" + original.Select("item='Books'")[0]["rowid"])[0];
        Assert.Equal("grade|b|red|1|big", string.Join("|", high["fieldname"], high["statementstyle"], high["statementforecolor"], high["statementblink"], high["statementtooltip"]));
        Assert.Equal(0, styles.Select("rowid=" + original.Select("item='Pens'")[0]["rowid"])[0]["statementblink"]);

        DataTable none = null;
        // Report 902 names a function the database does not have, and the thrown error must still
        // carry that name.
        Exception failure = Assert.ThrowsAny<Exception>(() => webcommon.executeReportQuery(902, arguments, ref none, ref detail, ref styles));
        Assert.Contains("rpt_missing", failure.Message);

        // Report 903 forms one customer group with Cups before Tea. The statement on note gives
        // Plain to Cups, whose note is 'plain', and Other to Tea, even though its field ids are
        // NULL.
        detail = QueryExecuteObject.dataTable(webcommon.reportDetailSelectQuery + " where wrd_wrh_id=903");
        report = webcommon.executeReportQuery(903, customer, ref original, ref detail, ref styles);
        Assert.Equal(new[] { "O'Brien||0|True", "O'Brien|Cups|Plain|False", "O'Brien|Tea|Other|False", "||0|False", "Total||0|False" },
            report.Rows.Cast<DataRow>().Select(r => string.Join("|", r["customer"], r["item"], r["flag"], r["IsGroupRow"])).ToArray());
    }

    [Fact]
    public void TitlesComeFromTheHeaderAndItsSql()
    {
        seedReport();
        // The title is the header's name. The subtitle and tab title are the header's SQL, run
        // after the arguments are put in: 901 gives the date text and company 7's name. 902's
        // empty SQL gives an empty subtitle.
        Assert.Equal("Sales", webcommon.getReportTitle(901));
        Assert.Equal("From 2026-12-01", webcommon.getReportSubTitle(901, arguments));
        Assert.Equal("Galteno Traders", webcommon.getBrowserTabTitle(901, arguments));
        Assert.Equal("", webcommon.getReportSubTitle(902, arguments));
        Assert.Equal("Customer O'Brien", webcommon.getReportSubTitle(903, customer));
        Assert.Equal("O'BRIEN", webcommon.getBrowserTabTitle(903, customer));
    }

    [Fact]
    public void LinkReportUrlTakesVariablesRowColumnsConstantsAndSql()
    {
        seedReport();
        // Row 1 holds the page, and each other row adds one query parameter: from a $ argument,
        // from the grid row's item column via @item, from a constant, or from SQL run after both
        // kinds of substitution.
        seed("insert into web_link_report values (1, 901, 9012, 'ItemDetail.aspx', '', '', ''), (2, 901, 9012, '', 'from', '$fromdate', ''), (3, 901, 9012, '', 'item', '@item', ''),"
            + " (4, 901, 9012, '', 'mode', 'full', ''), (5, 901, 9012, '', 'company', '', 'select cmp_name from company_master where cmp_id = $companyid and ''@item'' like ''Ink%''')");
        DataTable data = new DataTable();
        data.Columns.Add("item", typeof(string));
        DataRow row = data.Rows.Add("Ink");
        Assert.Equal("<script>window.open('ItemDetail.aspx?from=2026-12-01&item=Ink&mode=full&company=Galteno Traders');</script>", webcommon.getLinkReportURL(901, "item", row, arguments));
        Assert.Equal("<script>window.open('ItemDetail.aspx?from=2026-12-01&item=Ink\\u0027s&mode=full&company=Galteno Traders');</script>", webcommon.getLinkReportURL(901, "item", data.Rows.Add("Ink's"), arguments));
    }

    [Fact]
    public void OpenFromMenuUrlFromRowsOrFromTheCurrentPage()
    {
        // In each report's menu rows, the first gives the page and the rest give one parameter
        // each, either from an argument or from SQL (40 + 7 = 47). The variable list maps argument
        // names to short names (fd, c, r).
        seed("delete from web_report_open_from_menu where wrofm_wrh_id in (903, 904, 905)", "delete from web_page_argument_variable_list",
            "insert into web_report_open_from_menu values (1, 903, 'Sales.aspx', '', '', '', ''), (2, 903, '', 'from', '$fromdate', '', 'f1'), (3, 903, '', 'cmp', '', 'select 40 + $companyid', ''),"
            + " (4, 905, 'Customer.aspx', '', '', '', ''), (5, 905, '', 'name', '', 'select upper(''$region'')', '')",
            "insert into web_page_argument_variable_list values (1, 'fromdate', 'fd', 'date'), (2, 'companyid', 'c', 'int'), (3, 'region', 'r', 'string')");
        Assert.Equal("Sales.aspx?from=2026-12-01&cmp=47", webcommon.getOpenFromMenuReportURL(903, arguments, false));
        // When the third argument is true, a row's last column (f1) replaces its argument value,
        // while SQL-built values stay as they were.
        Assert.Equal("Sales.aspx?from=f1&cmp=47", webcommon.getOpenFromMenuReportURL(903, arguments, true));
        Assert.Equal("Customer.aspx?name=O'BRIEN", webcommon.getOpenFromMenuReportURL(905, customer, false));

        // Report 904 has no menu rows, so the URL takes the current request's page and adds each
        // argument under its short name. Region has no argument here, so it does not appear.
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/site/Report.aspx", "id=904"), new HttpResponse(TextWriter.Null));
        try
        {
            Assert.Equal("Report.aspx?fd=2026-12-01&c=7", webcommon.getOpenFromMenuReportURL(904, arguments, false));
        }
        finally
        {
            // Cleared in finally so that later tests run without a request.
            HttpContext.Current = null;
        }
    }

    [Fact]
    public void LookUpsReadCaptionsDateRangesAndCompanies()
    {
        seed("delete from web_screen_caption where wsc_id = 905", "insert into web_screen_caption values (905, 'Daily sales')",
            "delete from company_master where cmp_id = 8", "insert into company_master values (8, 'Selnenia')");
        // Ids with no row (906 and 9) give an empty string rather than null or an error.
        Assert.Equal("Daily sales", webcommon.getScreenCaption(905));
        Assert.Equal("", webcommon.getScreenCaption(906));
        Assert.Equal("Selnenia", webcommon.getCompanyName(8));
        Assert.Equal("", webcommon.getCompanyName(9));

        DateTime from, to;
        // "M" gives the first of this month up to today, and "D" gives today in the text overload.
        // An unknown code leaves the from text empty.
        webcommon.getDateType("M", out from, out to);
        Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), from);
        Assert.Equal(DateTime.Today, to);
        string fromText, toText;
        webcommon.getDateType("D", out fromText, out toText);
        Assert.Equal(DateTime.Today, DateTime.Parse(fromText));
        webcommon.getDateType("X", out fromText, out toText);
        Assert.Equal("", fromText);
    }

    [Fact]
    public void GridPropertiesComeFromTheReportOrTheDefaults()
    {
        seed("delete from web_grid_properties_setting where wgps_wrh_id in (0, 907)",
            "insert into web_grid_properties_setting values (1, 0, 'DTL', 0, 'Arial', false, false, '10', 'black', 'white'), (2, 907, 'DTL', 0, 'Verdana', true, false, '12', 'blue', 'white')");
        // Report 907 has its own bold Verdana row. The select for 908, which has no rows of its
        // own, still yields report 0's Arial row.
        DataTable own = QueryExecuteObject.dataTable(webcommon.reportGridPropertiesSettingSelectQuery.Replace("@reportid", "907"));
        Assert.True(new GridProperties("DTL", 3, own, null).FontBold);
        DataTable defaults = QueryExecuteObject.dataTable(webcommon.reportGridPropertiesSettingSelectQuery.Replace("@reportid", "908"));
        Assert.Equal("Arial", new GridProperties("DTL", 3, defaults, null).FontName);
    }

    [Fact]
    public void BeginCommitCommitsAllOrRollsAllBack()
    {
        // This clears ids 910 to 912 so the test can be repeated. The second batch then commits
        // both of its rows.
        seed("delete from web_screen_caption where wsc_id between 910 and 912");
        seed("insert into web_screen_caption values (910, 'a')", "insert into web_screen_caption values (911, 'b')");
        Assert.Equal(2L, QueryExecuteObject.ExecuteScalar("select count(*) from web_screen_caption where wsc_id between 910 and 912"));

        // The second insert repeats id 910, so the batch fails. The message has to name the
        // failing query and carry PostgreSQL's duplicate key text.
        Exception failure = Assert.Throws<Exception>(() => seed("insert into web_screen_caption values (912, 'c')", "insert into web_screen_caption values (910, 'again')"));
        Assert.Contains("Query ::insert into web_screen_caption values (910, 'again')", failure.Message);
        Assert.Contains("duplicate key", failure.Message);
        // 912 must be absent, which shows its insert was rolled back. Max over no rows is NULL,
        // and the ?? lets either null or DBNull pass.
        Assert.Equal(DBNull.Value, QueryExecuteObject.ExecuteScalar("select max(wsc_caption) from web_screen_caption where wsc_id = 912") ?? DBNull.Value);
    }
}
