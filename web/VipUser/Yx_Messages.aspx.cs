/*
 * Lists the messages the signed-in user has sent and deletes one on request. Page_Load requires
 * Session["userid"]. If YX_MID is in the query string and passes DrabeTra_fc.RteNum, Del removes
 * that message and redirects back to this page. Otherwise the "Yx_Messages" template is rendered
 * with {$Hope_MessagesBind$} replaced by the HTML table that MessagesBind builds. Both methods
 * share the page's single Exsql connection.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DrabeTra;
using System.Text;
public partial class VipUser_Yx_Messages : System.Web.UI.Page
{
    YX_sql Exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {

        // Without a userid in session, the client gets an alert script that sends it to the home
        // page, and Response.End stops the rest.
        if (Session["userid"] != null)
        {
            if (Request.QueryString["YX_MID"] != null)
            {
                // RteNum gates the ID before Del runs. A value that fails only shows a message,
                // and the list is still rendered below.
                if (DrabeTra_fc.RteNum(Request.QueryString["YX_MID"]))
                {
                    Del();
                    DrabeTra_fc.Show_Msg("操作成功","Yx_Messages.aspx");
                }
                else
                {
                    DrabeTra_fc.Show_Msg("非法操作！");
                }

            }
            string reHtml = "";
            StringBuilder strhtml = new StringBuilder();
            DrabeTra_CMS OBJ = new DrabeTra_CMS();
            reHtml = OBJ.GetMob("Yx_Messages", OBJ.TemplateID());
            reHtml = OBJ.GetUserTag(reHtml);
            reHtml = OBJ.ReplaceHtmlTag(reHtml);
            reHtml = OBJ.GetStaticTag(reHtml);

            reHtml = OBJ.GetStaticTag(reHtml);

            strhtml.Append(reHtml);
            strhtml.Replace("{$Hope_Skin$}", OBJ.SitSkinName());
            // MessagesBind runs when this replacement is evaluated, after any delete above.
            strhtml.Replace("{$Hope_MessagesBind$}", MessagesBind());
            reHtml = OBJ.ReplaceHtmlTag(reHtml);
            Response.Write(strhtml.ToString());

        }
        else
        {
            Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
            Response.End();
        }
        
    }
    /// <summary>
    /// 绑定留言信息
    /// </summary>
    protected string MessagesBind()
    {
        StringBuilder ht = new StringBuilder();
        string reHtml = "";
        ht.Append("<table cellspacing='0' cellpadding='3' rules='all' border='0' id='ctl00_ContentPlaceHolder1_Yx_Messages' style='background-color:White;border-color:#CCCCCC;border-width:0px;border-style:None;height:30px;width:600px;border-collapse:collapse;'>\r\n\t\t<tr style='color:Gray;background-color:#F4F3EE;border-color:#F4F3EE;border-style:None;font-weight:bold;height:25px;'>\r\n\t\t\t<th scope='col'>编号</th><th scope='col'>标题</th><th scope='col'>发送时间</th><th scope='col'>是否阅读</th><th scope='col'>是否处理</th><th>删除</th>\r\n\t\t</tr>");
        
        try
        {
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br>"+ex.Message);
        }
        // Rows are filtered by the session's userid, so only messages this user sent are listed,
        // newest Yx_Time first.
        int sendId = Convert.ToInt32(Session["userid"]);
        string strsql = "SELECT * FROM Yx_Messages WHERE Yx_SendID=@Yx_SendID ORDER BY Yx_Time DESC";
        try
        {
            SqlCommand cmd = new SqlCommand(strsql, Exsql.con);
            cmd.Parameters.AddWithValue("@Yx_SendID", sendId);
            // The reader owns the connection through CloseConnection, and Exsql.Close after the
            // loop closes it in any case.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            while (dr.Read())
            {
                // Each row links its title to Yx_VipNews.aspx by message ID and adds a delete link
                // back to this page with YX_MID. The link is followed only when isdel() returns
                // true. Values are inserted without HTML encoding.
                reHtml += " <tr style='color:#000066;height:20px;'><td align=center>" + dr["Yx_ID"].ToString() + "</td><td align=center>  <a href='Yx_VipNews.aspx?id=" + dr["Yx_ID"].ToString() + "'>" + dr["Yx_Title"].ToString() + "</a>   </td><td align=center> " + dr["Yx_Time"].ToString() + "</td><td>" + IsR(Convert.ToInt16(dr["Yx_IsRead"])) + @"</td><td align=center>   "
                    + StateShow(Convert.ToInt16(dr["Yx_Hf"])) + "  </td><td><a href='Yx_Messages.aspx?YX_MID=" + dr["Yx_ID"].ToString() + "' onclick='return isdel()'> 删除</a></td></tr>";
            }
        }
        catch (Exception ex)
        {
            Response.Write("在线信息绑定时出错！<br>"+ex.Message);
            Exsql.Close();
            Response.End();
        }
        ht.Append(reHtml);
        ht.Append("</table>");
        Exsql.Close();
        return ht.ToString();
    }
    /// <summary>
    /// 读取留言的状态（是否处理）
    /// </summary>
    public string StateShow(int no)
    {
        string str = "";
        // 0 and 1 map to the two labels; any other value gives an empty cell.
        if (no == 0)
        {
            str = "未处理";
        }
        if (no == 1)
        {
            str = "<font color=red>已处理</font>";
        }
        return str;
    }
    public string IsR(int num)
    {
        string str = "";
        // Only 1 counts as read, and every other value, such as 2 or 0, shows the unread label.
        if (num == 1)
        {
            str = "<font color=red>已阅读</font>";
        }
        else
        {
            str = "未阅读";
        }


        return str;
    }
    /// <summary>
    /// 删除留言
    /// </summary>
    protected void Del()
    {
        // Page_Load calls this only after YX_MID was found and passed RteNum.
        if (Request.QueryString["YX_MID"] != "")
        {

            try
            {
                Exsql.Open();
            }
            catch (Exception ex)
            {
                Response.Write("数据库连接失败！"+ex.Message);
            }
            int sendId = Convert.ToInt32(Session["userid"]);
            // Both the message ID and the sender must match, so a user can only delete rows whose
            // Yx_SendID is their own userid; no match deletes nothing.
            string strdel = "DELETE  FROM Yx_Messages WHERE Yx_ID=@Yx_ID AND Yx_SendID=@Yx_SendID";
            SqlCommand objdel = new SqlCommand(strdel, Exsql.con);
            objdel.Parameters.AddWithValue("@Yx_ID", Request.QueryString["YX_MID"]);
            objdel.Parameters.AddWithValue("@Yx_SendID", sendId);
            try
            {
                objdel.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Response.Write("删除在线信息是出错！"+ex.Message);
                Exsql.Close();
                Response.End();
            }
            Exsql.Close();
            // Redirecting to the plain page reloads the list without YX_MID, so a browser refresh
            // does not repeat the delete.
            Response.Redirect("~/VipUser/Yx_Messages.aspx");
        }
    }
}
