/*
 * Renders the HSearchResult template by passing GetMob a SQL text that selects that model for the
 * current template id, rather than a name and id as other pages do. It then replaces user, HTML
 * and static tags in turn, swaps in the skin name and writes the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ChangeHope;
using CHP.Pages;
using System.Text;
public partial class HSearchResult : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string html = "";
        ChangeHope_CMS CMS_Str = new ChangeHope_CMS();
        StringBuilder str_build = new StringBuilder();
        html = CMS_Str.GetMob(" select * from YX_CMSModel where YX_CMSModelName='HSearchResult'and YX_TemplateType=" +CMS_Str.TemplateID() );
        html = CMS_Str.GetUserTag(html);
        html = CMS_Str.ReplaceHtmlTag(html);
        html = CMS_Str.GetStaticTag(html);
        str_build.Append(html);
        str_build.Replace("{$Hope_Skin$}", CMS_Str.SitSkinName());
        Response.Write(str_build.ToString());
    }
}
