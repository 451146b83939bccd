/*
 * Article helpers for the template engine: custom tags through ChangeHope_CMS, a latest-articles
 * tag, and the path and deletion of an article's static HTML file.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using ChangeHope;

namespace CHP.Pages
{
    /// <summary>
    /// 模板引擎的文章部分：最新文章标签、自定义标签、文章静态页。
    /// </summary>
    public class ArticleCMS
    {
        public string GetUserTag(string html)
        {
            return new ChangeHope_CMS().GetUserTag(html);
        }

        /// <summary>
        /// {$Hope_NewArticles$}：最新的10篇已审核文章
        /// </summary>
        public string ReplaceHtmlTag(string html)
        {
            // Returns at once when the tag is absent, so no query runs.
            if (!html.Contains("{$Hope_NewArticles$}"))
                return html;
            // Only reviewed articles (YX_SH=1) are listed: the newest ten by YX_ID.
            DataTable dt = new ChangHope_DB().Db_ds("select top 10 * from YX_CmsArticle where YX_SH=1 order by YX_ID desc", "news").Tables["news"];
            StringBuilder sb = new StringBuilder("<ul class=\"newarticles\">");
            foreach (DataRow dr in dt.Rows)
                sb.Append("<li>" + HttpUtility.HtmlEncode(dr["YX_NewsTitle"].ToString()) + "</li>");
            return html.Replace("{$Hope_NewArticles$}", sb.Append("</ul>").ToString());
        }

        /// <summary>
        /// 文章静态页的文件名：~/html/文章ID.html
        /// </summary>
        public string GetHtmlFileName(string YX_ID)
        {
            // The int conversion keeps the file name numeric: "12" maps to ~/html/12.html, and
            // non-numeric text throws.
            return HttpContext.Current.Server.MapPath("~/html/" + Convert.ToInt32(YX_ID) + ".html");
        }

        public void DelHtmlFile(string fileName)
        {
            // A missing file is ignored.
            if (File.Exists(fileName))
                File.Delete(fileName);
        }
    }
}
