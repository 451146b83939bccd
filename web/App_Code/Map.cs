/*
 * Writes the site map page. The Map template for the active TemplateID goes through the same three
 * tag passes as the other template pages, then the skin token is filled and the whole string is
 * sent as the response body.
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

public class Map : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ChangeHope_CMS cc = new ChangeHope_CMS();
        string templatestr = "";
        StringBuilder temp = new StringBuilder();
        templatestr = cc.GetMob("Map", cc.TemplateID());
        templatestr = cc.GetUserTag(templatestr);
        templatestr = cc.ReplaceHtmlTag(templatestr);
        templatestr = cc.GetStaticTag(templatestr);
        temp.Append(templatestr);
        temp.Replace("{$Hope_Skin$}", cc.SitSkinName());
        Response.Write(temp.ToString());

    }
}
