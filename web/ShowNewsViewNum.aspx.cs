/*
 * Outputs a JavaScript document.write call carrying the view count of the article given by YX_ID,
 * or 0 when the id is missing or not a number.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ChangeHope;
/// <summary>
/// 读取文章阅读数并以脚本形式输出，此页面被文章引用。
/// </summary>
public partial class showNewsViewnum : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        YX_sql exSql = new YX_sql();
        string showID = Request["YX_ID"];
        int ViewCount = 0;
        // RteNum must accept the id before Convert.ToInt32 is used to build the query.
        if ((showID != null) && (ChangeHope_fc.RteNum(showID)))
        {
            string sql2 = "select YX_ViewNum from YX_CMSArticle where YX_ID=" + Convert.ToInt32(showID) ;
            ViewCount = exSql.YX_Execint(sql2);
        }
        Response.Write("document.write(\"" + ViewCount.ToString() + "\")"); 
    }
}
