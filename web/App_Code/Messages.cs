/*
 * Produces the messages page from the Messages template of the current TemplateID. It applies
 * GetUserTag, ReplaceHtmlTag and GetStaticTag in sequence, substitutes the skin name for its token
 * and writes the result out without any page-specific data.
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

public class Messages : System.Web.UI.Page
{
    YX_sql exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder temp = new StringBuilder();
        string templatestr = "";
        ChangeHope_CMS c = new ChangeHope_CMS();
        templatestr = c.GetMob("Messages", c.TemplateID());
        templatestr = c.GetUserTag(templatestr);
        templatestr = c.ReplaceHtmlTag(templatestr);
        templatestr = c.GetStaticTag(templatestr);
        temp.Append(templatestr);
        temp.Replace("{$Hope_Skin$}", c.SitSkinName());
        Response.Write(temp.ToString());

        

    }

}
