/*
 * Deletes one of the logged-in member's saved collection entries, chosen by the id query value,
 * and then sends the browser back to the page it came from. Page_Load turns away visitors without
 * a session username before it calls DelColl. DelColl opens the shared YX_sql connection, runs a
 * parameterized delete and closes the connection on both the error path and the success path.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ChangeHope;
using System.Data.SqlClient;

public partial class VipUser_DelColl : System.Web.UI.Page
{
    YX_sql Exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["username"] == null)
        {
            Response.Redirect("~/Default.aspx");
        }

        if (Request.QueryString["id"] != null)
        {
            DelColl(Request.QueryString["id"]);
        }
    }



    private void DelColl(string id)
    {
        try
        {
            Exsql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败!<br>" + e.Message);
        }
        // Matching on both YX_ID and YX_CollUser means an id that belongs to another member
        // deletes nothing.
        string Esql = "delete from YX_Collection where YX_ID=@YX_ID and YX_CollUser=@YX_CollUser";
        SqlCommand Ecmd = new SqlCommand(Esql, Exsql.con);
        Ecmd.Parameters.AddWithValue("@YX_ID", id);
        Ecmd.Parameters.AddWithValue("@YX_CollUser", Session["username"].ToString());
        try
        {
            Ecmd.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            Response.Write("删除收藏时出错！<br>" + e.Message);
            Exsql.Close();
            return;
        }

        Exsql.Close();


        // When the request has no Referer header, the browser goes to the collection list page
        // instead.
        Response.Redirect(Request.ServerVariables["HTTP_REFERER"] ?? "Yx_VipCollection.aspx");
    }
}
