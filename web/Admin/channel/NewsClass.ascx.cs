/*
 * Renders a select box named classroot that lists the article classes of the channel given by the
 * ChannelID request value, in YX_OrderID order. Each entry is indented by its depth, and the row
 * matching SelectID is marked selected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using DrabeTra;

/// <summary>
/// 文章分类选择框：本频道（ChannelID）的分类按树的顺序列出，值 0 为未选择／一级分类。
/// </summary>
public partial class Admin_channel_NewsClass : System.Web.UI.UserControl
{
    /// <summary>
    /// 选中的分类ID
    /// </summary>
    public int SelectID = 0;

    /// <summary>
    /// Writes the markup directly instead of using child controls. A missing ChannelID converts to
    /// 0. Depth 2 puts two full-width spaces and ├ before the name; names are HTML-encoded.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        YX_sql db = new YX_sql();
        SqlDataAdapter da = new SqlDataAdapter("select * from YX_Article_CMSClass where YX_ChannelClass=@channel order by YX_OrderID", db.con);
        da.SelectCommand.Parameters.AddWithValue("@channel", Convert.ToInt32(Request["ChannelID"]));
        DataTable dt = new DataTable();
        da.Fill(dt);
        writer.Write("<select name=\"classroot\"><option value=\"0\">--请选择分类--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            int id = Convert.ToInt32(dr["YX_ID"]);
            int depth = Convert.ToInt32(dr["YX_DePath"]);
            writer.Write("<option value=\"" + id + "\"" + (id == SelectID ? " selected=\"selected\"" : "") + ">"
                + (depth > 0 ? new string('　', depth) + "├" : "") + HttpUtility.HtmlEncode(dr["YX_ClassName"].ToString()) + "</option>");
        }
        writer.Write("</select>");
    }
}
