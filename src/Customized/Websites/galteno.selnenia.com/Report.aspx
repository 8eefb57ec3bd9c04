<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    // The dashboard's report: Report.aspx?id=<wrh_id>&<url argument>=<value>..., the URL names mapped to the
    // code variable names of web_page_argument_variable_list.
    protected void Page_Load(object sender, EventArgs e)
    {
        long reportId = Convert.ToInt64(Request.QueryString["id"]);
        List<Tuple<string, object>> argumentVariableNameAndValue = new List<Tuple<string, object>>();
        foreach (DataRow dr in QueryExecuteObject.dataTable(webcommon.webPageArgumentVaribaleNameListSelectQuery).Rows)
        {
            string value = Request.QueryString[dr["wpavl_url_argument_name"].ToString()];
            if (value != null)
            {
                argumentVariableNameAndValue.Add(new Tuple<string, object>(dr["wpavl_code_variable_name"].ToString(), value));
            }
        }
        Title = webcommon.getBrowserTabTitle(reportId, argumentVariableNameAndValue);
        ReportTitle.Text = HttpUtility.HtmlEncode(webcommon.getReportTitle(reportId));
        ReportSubTitle.Text = HttpUtility.HtmlEncode(webcommon.getReportSubTitle(reportId, argumentVariableNameAndValue));
        DataTable dtReportDetail = QueryExecuteObject.dataTable(webcommon.reportDetailSelectQuery + " where wrd_wrh_id=" + reportId);
        DataTable dtColumnStatmentStyleColors = webcommon.ReportDataTableStatementStyleColors();
        DataTable orgionalData = null;
        try
        {
            ReportGrid.DataSource = webcommon.executeReportQuery(reportId, argumentVariableNameAndValue, ref orgionalData, ref dtReportDetail, ref dtColumnStatmentStyleColors);
            ReportGrid.DataBind();
        }
        catch (Exception ex)
        {
            webcommon.showAlertMessage(this, GetType(), ex.Message);
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
    <form runat="server">
        <asp:ScriptManager runat="server" />
        <h1><asp:Literal ID="ReportTitle" runat="server" /></h1>
        <h2><asp:Literal ID="ReportSubTitle" runat="server" /></h2>
        <asp:GridView ID="ReportGrid" runat="server" />
    </form>
</body>
</html>
