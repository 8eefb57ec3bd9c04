/*
 * Tests helpers that work only on values and in-memory tables. The class belongs to no named
 * collection, so xUnit may run it alongside the database tests.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Xunit;

// What needs no database: service status, formatting, crypto, the licence contract, the run-time compiler,
// column statements, cell style and the grid helpers.
public class OfflineTests
{
    [Fact]
    public void ServerStatusAnswersYes()
    {
        Assert.Equal("Yes", new WebService().ServerStatus());
    }

    [Fact]
    public void FormattingRoundsGroupsAndSwitchesDates()
    {
        // Input that is not a number comes back unchanged. With false, grouping follows the Indian
        // pattern (12,34,567.50); with true, the rupee sign and two decimals are added.
        Assert.Equal("12.35", webcommon.roundoffNumber("12.3456", 2));
        Assert.Equal("n/a", webcommon.roundoffNumber("n/a", 2));
        Assert.Equal("12,34,567.50", webcommon.numberWithCommaFormat("1234567.5", false).Trim());
        Assert.Equal("₹ 1,000.00", webcommon.numberWithCommaFormat("1000", true));
        Assert.Equal("abc", webcommon.numberWithCommaFormat("abc", true));
        Assert.Equal("2026-12-10", webcommon.dateSwitch("10/12/2026", webcommon.dateFormatSwitch.yyyymmdd));
        Assert.Equal("10/12/2026", webcommon.dateSwitch("2026-12-10", webcommon.dateFormatSwitch.ddmmyyyy));
    }

    [Fact]
    public void CryptoGraphyRoundTripsAndHidesTheText()
    {
        // This test reads settings, so the client configuration must be put back first.
        ClientConfiguration.Use();
        string cipher = CryptoGraphy.EncryptText("galteno");
        Assert.NotEqual("galteno", cipher);
        Assert.Equal("galteno", CryptoGraphy.DecryptText(cipher));
        // Decrypting with any other key must throw rather than return text.
        Assert.ThrowsAny<Exception>(() => CryptoGraphy.DecryptText(cipher, "another key"));
    }

    [Fact]
    public void CrmLoginJsonRoundTrips()
    {
        var login = new CRMDataContract.objCRMLogin() { LoginName = "user1", LoginId = 5000000000, Error = true, Message = "m" };
        string json = CRMDataContract.objCRMLogin_To_JSON(login);
        Assert.Contains("\"LoginName\":\"user1\"", json);
        var back = CRMDataContract.json_To_objCRMLogin(json);
        Assert.Equal(5000000000, back.LoginId);
        Assert.True(back.Error);
        Assert.Equal("m", back.Message);
    }

    [Fact]
    public void RuntimeCompilerRunsAFragmentAndRefusesBadCode()
    {
        string script = "resultValue = 6 * 7;";
        // The fragment assigns resultValue and script returns it, so 6 * 7 gives 42. Code that
        // does not compile throws an Exception with the message "Mission failed!".
        Assert.Equal(42, new runtimeCompailer().script(ref script));
        string broken = "resultValue = ;";
        Assert.Equal("Mission failed!", Assert.Throws<Exception>(() => new runtimeCompailer().script(ref broken)).Message);
    }

    private static DataTable statementTable()
    {
        DataTable dt = new DataTable();
        foreach (string c in "wrcs_id,wrcs_wrh_id,wrcs_wrd_id,StatementFieldId,ConditionFieldId,ResultFieldID".Split(','))
            dt.Columns.Add(c, typeof(int));
        foreach (string c in "Statement,StatementFieldName,wrcs_conditional_symbol,ConditionalValue,ConditionalFieldName,ResultFieldName,ResultValue,StatementFieldDataType,CondtionDataType,resultfontstyle,resultforecolor,resultbackcolor,resulttooltip".Split(','))
            dt.Columns.Add(c, typeof(string));
        dt.Columns.Add("resultblink", typeof(bool));
        return dt;
    }

    private static void addStatement(DataTable dt, string statement, string field, string dataType, string symbol, string value, string result, string style)
    {
        // Rows get ids in order, report 1 and column 3. StatementFieldId is 2, or 0 when the field
        // is empty. Every row has fore colour red and tooltip tip, and blink is true only for font
        // style b.
        dt.Rows.Add(dt.Rows.Count + 1, 1, 3, field == "" ? 0 : 2, 0, 0, statement, field, symbol, value, "", "", result, dataType, "", style, "red", "", "tip", style == "b");
    }

    [Fact]
    public void IfStatementPicksTheBranchThatHolds()
    {
        DataTable statements = statementTable();
        addStatement(statements, "if", "amount", "double", ">", "100", "High", "b");
        addStatement(statements, "else if", "region", "string", "==", "North", "North", "i");
        addStatement(statements, "else", "", "", "", "", "Low", "");
        DataTable data = new DataTable();
        data.Columns.Add("amount", typeof(double));
        data.Columns.Add("region", typeof(string));
        DataRow high = data.Rows.Add(150.0, "South"), north = data.Rows.Add(50.0, "North"), low = data.Rows.Add(50.0, "South");
        DataRow[] rows = statements.Select();

        // 150 > 100 takes the if branch, returning the result, style, fore colour, back colour,
        // blink as "1" and tooltip. 50 in North falls to the else if. 50 in South falls to the
        // else, where blink is "0".
        Assert.Equal(new[] { "High", "b", "red", "", "1", "tip" }, webcommon.getIfStatementValue(high, ref rows));
        Assert.Equal("North", webcommon.getIfStatementValue(north, ref rows)[0]);
        Assert.Equal(new[] { "Low", "", "red", "", "0", "tip" }, webcommon.getIfStatementValue(low, ref rows));
    }

    [Fact]
    public void GridPropertiesTakeTheStatementStyleOverTheSettings()
    {
        DataTable properties = new DataTable();
        properties.Columns.Add("wgps_type", typeof(string));
        properties.Columns.Add("wgps_child_id", typeof(int));
        foreach (string c in "wgps_font_name,wgps_font_bold,wgps_font_italic,wgps_font_size,wgps_fore_color,wgps_back_color".Split(','))
            properties.Columns.Add(c, typeof(string));
        properties.Rows.Add("DTL", 0, "Arial", "False", "False", "10", "black", "white");
        properties.Rows.Add("DTL", 4, "Verdana", "True", "False", "12", "blue", "white");
        properties.Rows.Add("GRP", 2, "Tahoma", "False", "True", "11", "green", "gray");
        DataTable styles = webcommon.ReportDataTableStatementStyleColors();
        // This style row uses the statement style "is", which shows up in the fallback's italic
        // and strikeout with no bold.
        styles.Rows.Add(1, "amount", "is", "red", "", 1, "over");

        GridProperties own = new GridProperties("DTL", 4, properties, null);
        Assert.Equal("Verdana", own.FontName);
        Assert.True(own.FontBold);
        // Child 9 has no row of its own, so it falls back to child 0's Arial and white back
        // colour. The statement style's red, blink and tooltip are laid over that.
        GridProperties fallback = new GridProperties("DTL", 9, properties, styles.Select("rowid=1"));
        Assert.Equal("Arial", fallback.FontName);
        Assert.True(fallback.FontItalic && fallback.FontStrikeout && !fallback.FontBold);
        Assert.Equal("red", fallback.ForeColor);
        Assert.Equal("white", fallback.BackColor);
        Assert.Equal(1, fallback.Blink);
        Assert.Equal("over", fallback.CellToolTip);
        // Asked for child 0, GRP still gets its only row, which is the one for child 2.
        Assert.Equal("Tahoma", new GridProperties("GRP", 0, properties, null).FontName);
    }

    [Fact]
    public void AutoIncrementColumnNumbersTheRows()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("name", typeof(string));
        dt.Rows.Add("a");
        dt.Rows.Add("b");
        // Adds a rowid column that counts from 1 in row order.
        webcommon.AddAutoIncrementColumn(dt);
        Assert.Equal(1, dt.Rows[0]["rowid"]);
        Assert.Equal(2, dt.Rows[1]["rowid"]);
    }

    [Fact]
    public void GridViewColumnIndexIsFoundByHeaderText()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Name", typeof(string));
        dt.Columns.Add("Amount", typeof(int));
        dt.Rows.Add("a", 1);
        GridView gv = new GridView() { DataSource = dt };
        gv.DataBind();
        // The header match ignores case, so "amount" finds Amount at index 1. A header that does
        // not exist gives -1.
        Assert.Equal(1, webcommon.GetGridViewColumnIndex(gv, "amount"));
        Assert.Equal(-1, webcommon.GetGridViewColumnIndex(gv, "missing"));
    }
}
