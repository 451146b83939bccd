/*
 * Renders the Show_ModeNews template for the class given by the ClassId query value. Page_Load
 * checks the value and looks up the class name in YX_NewsClass on every request, then on a first
 * request fills the template through ChangeHope_CMS and writes the result.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Text;
using ChangeHope;

public class Show_ModeNews : System.Web.UI.Page
{
    /// <summary>
    /// Read when the page object is created, before Page_Load runs; null when ClassId is absent.
    /// </summary>
    public string YX_ID = System.Web.HttpContext.Current.Request["ClassId"];
    public string classname = "";
    YX_sql Exc_sql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        ChangeHope_fc.Check_num(YX_ID);
        Exc_sql.Open();
        // A null ClassId passes Check_num, and Convert.ToInt32 turns it into 0.
        string sql = "select YX_ClassName from YX_NewsClass where YX_ID=" + Convert.ToInt32(YX_ID);
        SqlDataReader dr = Exc_sql.Re_dr(sql);
        if (dr.Read())
        {
            // Stays empty when no class has this id, so the placeholder below is replaced with
            // nothing.
            classname = "【" + dr[0].ToString() + "】";
        }
        dr.Close();
        Exc_sql.Close();
        if (!IsPostBack)
        {
            string templatestr = "";
            ChangeHope_CMS cc = new ChangeHope_CMS();
            StringBuilder temp = new StringBuilder();
            cc._ClassID = Convert.ToInt16(YX_ID);
            // The template goes through the three tag passes in this order before the page's own
            // placeholders are filled.
            templatestr = cc.GetMob("Show_ModeNews", cc.TemplateID());
            templatestr = cc.GetUserTag(templatestr);
            templatestr = cc.ReplaceHtmlTag(templatestr);
            templatestr = cc.GetStaticTag(templatestr);
            templatestr = templatestr.Replace("{$News_UrlName$}", classname);
            temp.Append(templatestr);
            temp.Replace("{$Hope_Skin$}", cc.SitSkinName());
            Response.Write(temp.ToString());

        }
    }
}
