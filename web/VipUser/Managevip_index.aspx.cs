/*
 * Renders the member-center home page from a CMS template on the first request, but only when a
 * userid is in session. ChangeHope_CMS loads the "Managevip_index" template for the active
 * template id. It runs the template through user tags, HTML-tag replacement and static tags, in
 * that order. The skin placeholder is then swapped in a StringBuilder, and the result is written
 * straight to the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;


public partial class VipUser_Managevip_index : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {



        if (this.Page.IsPostBack == false)
        {
            if (Session["userid"] == null)  //判断用户是否登陆
            {
                Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
                // Response.End stops the page here, so a visitor without a session never receives
                // the template.
                Response.End();
            }

            string strResult = "";	//取得模版	
            StringBuilder sbHtml = new StringBuilder();	//存储最终输出结果	
            ChangeHope.ChangeHope_CMS YX = new ChangeHope.ChangeHope_CMS();
            strResult = YX.GetMob("Managevip_index", YX.TemplateID());	//取得Mob模板

            strResult = YX.GetUserTag(strResult);		//取得自定义标签内容
            strResult = YX.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
            strResult = YX.GetStaticTag(strResult);		//取得静态标签内容
            strResult = YX.GetStaticTag(strResult);
            sbHtml.Append(strResult);
            sbHtml.Replace("{$Hope_Skin$}", YX.SitSkinName());
            strResult = YX.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
            Response.Write(sbHtml.ToString());
        }

    }
}
