/*
 * Serves the order search page purely from its template. It fetches OrderSearch for the active
 * TemplateID, applies the three tag passes in order, replaces the skin token with SitSkinName and
 * writes the text to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Text;
using ChangeHope;

public class OrderSearch : System.Web.UI.Page
{
    YX_sql exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        string templatestr = "";
        ChangeHope_CMS cc = new ChangeHope_CMS();
        StringBuilder temp = new StringBuilder();
        templatestr = cc.GetMob("OrderSearch", cc.TemplateID());
        templatestr = cc.GetUserTag(templatestr);
        templatestr = cc.ReplaceHtmlTag(templatestr);
        templatestr = cc.GetStaticTag(templatestr);

        temp.Append(templatestr);
        temp.Replace("{$Hope_Skin$}", cc.SitSkinName());
        Response.Write(temp.ToString());
    }
}
