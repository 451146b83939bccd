/*
 * Edits one article, identified by the YX_MID query value. Page_Load checks the id with Check_num,
 * loads the article and, on the first request only, fills the editor, the title, the category and
 * the checkboxes. Each stored flag of 1 checks its box. Button1_Click first enforces the
 * single-page rule through Check_dyclass. It then builds a new article object from the controls,
 * saves it with updatenews and returns to the news list.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DrabeTra;


public partial class Admin_channel_YX_EditNews : System.Web.UI.Page
{


   
    protected void Page_Load(object sender, EventArgs e)
    {
        string YX_ID = Request.QueryString["YX_MID"];
        //---增加对错误ID的捕获
        DrabeTra_fc.Check_num(YX_ID);

        DrabeTra_cmsArticle article = new DrabeTra_cmsArticle();
        // The article is loaded again on every request, postbacks included.
        article.retNews(Convert.ToInt32(YX_ID));
        // Controls are filled only on the first request, so a postback keeps the user's edits
        // instead of the stored values.
        if (!IsPostBack)
        {
            WebHtmlEditor1.Html = article.YXContent1;


            news.SelectID = article.YXnewsclass;
            CH2.Text = article.YXnestitle;

            if (article.YXStat1 == 1)
            {
                CH14.Checked = true;
            }
            else
            {
                CH14.Checked = false;
            }

            if (article.YXStat2 == 1)
            {
                CH16.Checked = true;
            }
            else
            {
                CH16.Checked = false;
            }

            if (article.YXStat3 == 1)
            {
                CH15.Checked = true;
            }
            else
            {
                CH15.Checked = false;
            }

            if (article.YXShowPic == 1)
            {
                Checkbox2.Checked = true;
            }
            else
            {
                Checkbox2.Checked = false;
            }

            imgUrl.Value = article.YXPicUrl;
            if (article.YXNewsSH == 1)
            {
                CheckBox1.Checked = true;
            }
            else
            {
                CheckBox1.Checked = false;
            }

        }

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        string YX_ID = Request.QueryString["YX_MID"];


        //增加单页的权限检查
        if (!Check_dyclass(short.Parse(Request.Form["classroot"]), Convert.ToInt32(YX_ID)))
        {
            DrabeTra_fc.Show_Msg("此分类为单页，只能填写一条记录");
            // Response.End stops the request here, so updatenews is not reached.
            Response.End();
        }



        int YX_ShowPic = 0;
        int YX_News = 0;
        int YX_Stat1 = 0;
        int YX_Stat2 = 0;
        int YX_Stat3 = 0;

        if (CH14.Checked)
        {
            YX_Stat1 = 1;
        }

        if (CH16.Checked)
        {
            YX_Stat2 = 1;
        }

        if (CH15.Checked)
        {
            YX_Stat3 = 1;
        }

        if (Checkbox2.Checked)
        {
            YX_ShowPic = 1;
        }
        else
        {
            YX_ShowPic = 0;
        }

        if (CheckBox1.Checked)
        {
            YX_News = 1;
        }
        else
        {
            YX_News = 0;
        }


        // Every saved field is set from the controls on this new object, and YXAddtime is reset to
        // the current time on each edit.
        DrabeTra_cmsArticle article = new DrabeTra_cmsArticle();


        article.YXnestitle = CH2.Text;
        article.YXNewsSH = YX_News;

        article.YXnewsclass = short.Parse(Request.Form["classroot"]);
        article.YXPicUrl = imgUrl.Value;


        article.YXShowPic = YX_ShowPic;
        article.YXStat1 = YX_Stat1;
        article.YXStat2 = YX_Stat2;
        article.YXStat3 = YX_Stat3;

        article.YXContent1 = WebHtmlEditor1.Html;
        article.YXChannelID = Convert.ToInt32(Request["ChannelID"]);
        article.YXAddtime = DateTime.Now;


        article.updatenews(Convert.ToInt32(YX_ID));

        DrabeTra_fc.Show_Msg("操作成功！", "YX_News.aspx?YX_FS=Admin&ChannelID=" + Request["ChannelID"]);
    }

    /// <summary>
    /// 检查是否是单页,如果是单页检查该单页是否已经存在
    /// </summary>
    /// <param name="YX_ID">文章栏目</param>
    /// <param name="yx_newsid">文章Id</param>
    /// <returns>没有文章返回true</returns>
    private bool Check_dyclass(int YX_ID, int yx_newsid)
    {
        // The subquery returns the category id only when yx_articletype is 1. For other categories
        // nothing matches, the count is 0 and the method returns true. For example, a single-page
        // category that holds article 7 allows editing article 7 (count 0) but rejects moving
        // article 9 into it (count 1).
        string Sql = "select Count(yx_id) from yx_CmsArticle where yx_newsclass=(select yx_id from YX_Article_CMSClass where YX_id=" + YX_ID +
            " and yx_articletype=1) and yx_id<>" + yx_newsid + "";
        YX_sql cdb = new YX_sql();
        int ret = cdb.YX_Execint(Sql);
        if (ret > 0) return false;
        return true;

    }
}
