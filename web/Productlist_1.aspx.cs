/*
 * Renders the product list template for the class in ClassID, adding a line that describes a
 * search when one is given. The class id is set on the CMS object before the template is fetched,
 * so its tags can use it. YX_ParentPath builds a comma-separated list of a class id and its
 * descendant class ids from the path column of YX_ProductClass.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ChangeHope;
using CHP.Pages;
using System.Text;
public partial class Productlist_1 : System.Web.UI.Page
{
    YX_sql Exsql = new ChangeHope.YX_sql();
    /// <summary>
    /// Read from the query string when the page object is built; Page_Load reads Request["ClassID"]
    /// instead.
    /// </summary>
    public string ClassID = System.Web.HttpContext.Current.Request.QueryString["ClassID"];
    protected void Page_Load(object sender, EventArgs e)
    {
        string html = "";
        StringBuilder str_build = new StringBuilder();
        ChangeHope_CMS CMS_str = new ChangeHope_CMS();
        ArticleCMS art = new ArticleCMS();
        // A missing or empty ClassID means class 0; any other value that is not a number is refused.
        if (Request["ClassID"] == null || Request["ClassID"] == "")
        {
            CMS_str._ClassID = 0;
        }
        else
        {
            // A non-numeric value is checked before Convert.ToInt32 runs.
            ChangeHope_fc.Check_num(Request["ClassID"]);
            CMS_str._ClassID = Convert.ToInt32(Request["ClassID"]);//赋值栏目ID
        }
        string searchDisplay = ""; 
        string searchKind=""; 
        string searchText=""; 
        if (HttpContext.Current.Request["SearchText"] != null)
        {
            // Search text is HTML-encoded before it is placed into the message.
            searchText = HttpUtility.HtmlEncode(HttpContext.Current.Request["SearchText"]);
            // The message is shown only when both SearchText and SearchKind are present; kinds 1,
            // 2 and 3 choose the name, keyword and number labels, and any other value the content
            // label.
            if (HttpContext.Current.Request["SearchKind"] != null)
            {
                searchKind = HttpContext.Current.Request["SearchKind"];
                if (searchKind == "1")
                {
                    searchDisplay = "<span style='padding-left:10px'>在商城中搜:商品名称<span class=orderclass2>“" + searchText + "”</span>有以下结果:</span><br>";
                }
                else if (searchKind == "2")
                {
                    searchDisplay = "<span style='padding-left:10px'>在商城中搜:商品关键字<span class=orderclass2>“" + searchText + "”</span>有以下结果:</span><br>";
                }
                else if (searchKind == "3")
                {
                    searchDisplay = "<span style='padding-left:10px'>在商城中搜:商品编号<span class=orderclass2>“" + searchText + "”</span>有以下结果:</span><br>";
                }
                else
                {
                    searchDisplay = "<span style='padding-left:10px'>在商城中搜:商品内容<span class=orderclass2>“" + searchText + "”</span>有以下结果:</span><br>";
                }
            }
        }
        html = CMS_str.GetMob("Productlist_1",CMS_str.TemplateID());
        html = art.GetUserTag(html);
        html = art.ReplaceHtmlTag(html);
        html = CMS_str.GetUserTag(html);
        html = CMS_str.ReplaceHtmlTag(html);
        html = CMS_str.GetStaticTag(html);
        str_build.Append(html);
        str_build.Replace("{$Hope_Skin$}", CMS_str.SitSkinName());
        // With no search, the placeholder is replaced by an empty string.
        str_build.Replace("{$Product_1_searchdisplay$}", searchDisplay);
        Response.Write(str_build.ToString());
    }
    //根据父路径取得栏目及其子栏目的ID
    public string YX_ParentPath(int YX_ID)
    {
        // Builds the class's own path as its parent path plus "," plus the id, e.g. "0,3" for id 7
        // gives "0,3,7", then selects the class itself and every class whose path equals that
        // value or starts with "0,3,7,", giving e.g. "7,12,15".
        string str_ParentPath = "";
        string html = "";
        int cl_child = 0;
        Exsql.Open();
        SqlDataReader Dr = Exsql.Re_dr("select YX_ParentPath,YX_Child from YX_ProductClass where YX_ID=" + YX_ID + "");
        if (Dr.Read() == true)
        {
            str_ParentPath = Dr["YX_ParentPath"].ToString() + "," + YX_ID;
            cl_child = Convert.ToInt16(Dr["YX_Child"]);
        }
        Dr.Close();
         // With YX_Child at 0, or no matching row, the id alone is returned.
         if (cl_child != 0)
        {
            SqlDataReader Dr2 = Exsql.Re_dr("select YX_ID from YX_ProductClass where YX_ID=" + YX_ID + " or YX_ParentPath='" + str_ParentPath + "' or YX_ParentPath like '" + str_ParentPath + ",%'");
            while (Dr2.Read())
            {
                html = html + Dr2["YX_ID"].ToString() + ",";
            }
            // The trailing comma is removed; the check avoids Substring on an empty string.
            if (html != "")
            {
                int i = html.Length - 1;
                html = html.Substring(0, i);
            }
            Dr2.Close();
            Exsql.Close();
        }
        else
        {
            html = YX_ID.ToString();
            Exsql.Close();
        }
        return html;
    }
}
