/*
 * Resolves the display style of one grid cell: font, colours, strikeout, blink and tooltip. The
 * constructor merges two sources. A per-cell statement row supplies style letters and colours that
 * take priority. A properties table, filtered by row type and child id, supplies the defaults. The
 * properties simply wrap the backing fields, so callers read the resolved values after
 * construction.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;

/// <summary>
/// Summary description for GridProperties
/// </summary>
public class GridProperties
{
    private string _FontName = "";
    private bool _FontBold;
    private bool _FontItalic;
    private bool _FontStrikeout;
    private string _FontSize = "";
    private string _ForeColor = "";
    private string _BackColor = "";
    private int _Blink = 0;
    private string _CellToolTip = "";

    public GridProperties(string rowType, int childId, DataTable propertieDataTable,DataRow [] drsReportColumnStatementStyleColor)
    {
        string foreColor = "";
        string backColor = "";
        string style = "";
        string tooltip = "";
        int blink=0;
        // Only the first statement row is used; with none, style and colours stay empty, so every
        // value comes from the properties table, blink stays 0 and the tooltip stays empty.
        if (drsReportColumnStatementStyleColor != null && drsReportColumnStatementStyleColor.Length > 0)
        {
            style = drsReportColumnStatementStyleColor[0]["statementstyle"].ToString();
            foreColor = drsReportColumnStatementStyleColor[0]["statementforecolor"].ToString();
            backColor = drsReportColumnStatementStyleColor[0]["statementbackcolor"].ToString();
            tooltip = drsReportColumnStatementStyleColor[0]["statementtooltip"].ToString();
            blink =Convert.ToInt32(drsReportColumnStatementStyleColor[0]["statementblink"].ToString());
        }

        // For "GRP" rows, any row with a positive child id matches; for other types the row must
        // carry exactly this childId, so a childId of 5 filters on wgps_child_id=5.
        DataRow[] drsGridRowDetailProperties = propertieDataTable.Select("wgps_type='" + rowType + "'" + (rowType.Equals("GRP") ? " and wgps_child_id>0" : " and wgps_child_id=" + childId));
        int prowCount = drsGridRowDetailProperties.Length;
        // When nothing matches, the row with child id 0 for the same type is the fallback; the
        // lookups below read element 0, so that fallback row has to exist.
        if (prowCount.Equals(0))
            drsGridRowDetailProperties = propertieDataTable.Select("wgps_type='" + rowType + "' and wgps_child_id=0");

        FontName = drsGridRowDetailProperties[0]["wgps_font_name"].ToString();
        // Style letters are matched case-insensitively anywhere in the string: "b" forces bold and
        // "i" forces italic, otherwise the table column's text must parse as a boolean; a style of
        // "BI" gives bold and italic true regardless of the table.
        FontBold = Convert.ToBoolean(style.ToLower().Contains("b") ? "true" : drsGridRowDetailProperties[0]["wgps_font_bold"].ToString());
        FontItalic = Convert.ToBoolean(style.ToLower().Contains("i") ? "true" : drsGridRowDetailProperties[0]["wgps_font_italic"].ToString());
        // Strikeout has no table default; it is true only when the style contains "s".
        FontStrikeout = Convert.ToBoolean(style.ToLower().Contains("s") ? "true" : "false");
        FontSize = drsGridRowDetailProperties[0]["wgps_font_size"].ToString();
        // A colour from the statement row wins unless it is empty or whitespace, in which case the
        // table's colour is used.
        ForeColor = foreColor.Trim().Length.Equals(0) ? drsGridRowDetailProperties[0]["wgps_fore_color"].ToString() : foreColor;
        BackColor = backColor.Trim().Length.Equals(0) ? drsGridRowDetailProperties[0]["wgps_back_color"].ToString() : backColor;
        CellToolTip = tooltip;
        Blink = blink;
        
    }
    public string FontName
    {
        set { _FontName = value; }
        get { return _FontName; }
    }
    public bool FontBold
    {
        set { _FontBold = value; }
        get { return _FontBold; }
    }
    public bool FontItalic
    {
        set { _FontItalic = value; }
        get { return _FontItalic; }
    }
    public bool FontStrikeout
    {
        set { _FontStrikeout = value; }
        get { return _FontStrikeout; }
    }
    public string FontSize
    {
        set { _FontSize = value; }
        get { return _FontSize; }
    }
    public string ForeColor
    {
        set { _ForeColor = value; }
        get { return _ForeColor; }
    }
    public string BackColor
    {
        set { _BackColor = value; }
        get { return _BackColor; }
    }
    public int Blink
    {
        set { _Blink = value; }
        get { return _Blink; }
    }

    public string CellToolTip
    {
        set { _CellToolTip = value; }
        get { return _CellToolTip; }
    }
}
