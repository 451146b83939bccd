/*
 * Fills page templates. GetMob fetches template text from YX_CMSModel; GetUserTag, ReplaceHtmlTag
 * and GetStaticTag then each replace their own {$...$} tags in the string and return it.
 * ReplaceHtmlTag builds product and article lists filtered by _ClassID, which the caller sets
 * before calling it, and by search values in the current request. Each query opens its own YX_sql
 * connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace ChangeHope
{
    /// <summary>
    /// 模板引擎：从 YX_CMSModel 取模板，再替换自定义标签、商品及文章列表标签和静态标签。
    /// </summary>
    public class ChangeHope_CMS
    {
        /// <summary>
        /// 当前栏目ID，商品列表和文章列表按它取数据
        /// </summary>
        public int _ClassID = 0;

        /// <summary>
        /// Looks up a template by name and template type; when no row matches, it returns "".
        /// </summary>
        public string GetMob(string name, int templateId)
        {
            YX_sql db = new YX_sql();
            SqlCommand cmd = new SqlCommand("select YX_Content from YX_CMSModel where YX_CMSModelName=@name and YX_TemplateType=@type", db.con);
            cmd.Parameters.AddWithValue("@name", name);
            cmd.Parameters.AddWithValue("@type", templateId);
            db.Open();
            object content = cmd.ExecuteScalar();
            db.Close();
            return content == null ? "" : content.ToString();
        }

        /// <summary>
        /// Runs the given query and returns YX_Content from the first row, or "" when there are no
        /// rows.
        /// </summary>
        public string GetMob(string sql)
        {
            DataTable dt = new ChangHope_DB().Db_ds(sql, "mob").Tables["mob"];
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["YX_Content"].ToString();
        }

        public int TemplateID()
        {
            // Reads the site's template id; an empty result cannot be converted, and Convert
            // throws.
            return Convert.ToInt32(ChangHope_DB.Retint("select YX_TemplateID from YX_WebInfo"));
        }

        public string SitSkinName()
        {
            return ChangHope_DB.Retint("select YX_SkinName from YX_WebInfo");
        }

        /// <summary>
        /// 自定义标签 {$名称$}，内容取自 YX_UserLabel
        /// </summary>
        public string GetUserTag(string html)
        {
            DataTable dt = new ChangHope_DB().Db_ds("select * from YX_UserLabel", "label").Tables["label"];
            // Tags are replaced in row order, so a tag inside one label's content is expanded only
            // if that tag's label comes later. Contents are inserted without encoding.
            foreach (DataRow dr in dt.Rows)
                html = html.Replace("{$" + dr["YX_LabelName"] + "$}", dr["YX_LabelContent"].ToString());
            return html;
        }

        /// <summary>
        /// 商品列表 {$Hope_ProductList$} 与文章列表 {$Hope_NewsList$}
        /// </summary>
        public string ReplaceHtmlTag(string html)
        {
            // Each list is built only when its tag is present, so the query is skipped otherwise.
            if (html.Contains("{$Hope_ProductList$}"))
                html = html.Replace("{$Hope_ProductList$}", ProductList());
            if (html.Contains("{$Hope_NewsList$}"))
                html = html.Replace("{$Hope_NewsList$}", NewsList());
            return html;
        }

        public string GetStaticTag(string html)
        {
            DataTable dt = new ChangHope_DB().Db_ds("select YX_WebName,YX_WebUrl from YX_WebInfo", "info").Tables["info"];
            // Only the first YX_WebInfo row is used; when there is none, the tags are left in
            // place.
            if (dt.Rows.Count > 0)
            {
                html = html.Replace("{$Hope_SiteName$}", dt.Rows[0]["YX_WebName"].ToString());
                html = html.Replace("{$Hope_SiteUrl$}", dt.Rows[0]["YX_WebUrl"].ToString());
            }
            return html;
        }

        public string Hope_pinpainame(int YX_ID)
        {
            YX_sql db = new YX_sql();
            SqlCommand cmd = new SqlCommand("select YX_PinPaiName from YX_PinPai where YX_ID=@id", db.con);
            cmd.Parameters.AddWithValue("@id", YX_ID);
            db.Open();
            object name = cmd.ExecuteScalar();
            db.Close();
            return name == null ? "" : name.ToString();
        }

        /// <summary>
        /// 去掉 HTML 标签
        /// </summary>
        public static string DealHtml(string str)
        {
            // Removes everything from < to the next >: "<b>Hi</b>" gives "Hi", and null gives "".
            return Regex.Replace(str ?? "", "<[^>]*>", "");
        }

        /// <summary>
        /// 搜索（SearchText/SearchKind：1名称 2关键字 3编号 其他内容）或栏目 _ClassID 及其子栏目中显示的商品
        /// </summary>
        private string ProductList()
        {
            YX_sql db = new YX_sql();
            SqlCommand cmd = new SqlCommand("select * from YX_Product where YX_Display=1 order by YX_ID desc", db.con);
            HttpRequest req = HttpContext.Current.Request;
            // A search takes precedence over the class filter; with neither, all displayed
            // products are listed.
            if (req["SearchText"] != null)
            {
                string field = "YX_ProCon";
                // The column comes from a fixed set chosen by SearchKind, so only the search text
                // goes into a parameter. Any other SearchKind searches YX_ProCon.
                if (req["SearchKind"] == "1") field = "YX_ProductName";
                else if (req["SearchKind"] == "2") field = "YX_KeysWords";
                else if (req["SearchKind"] == "3") field = "YX_BMa";
                cmd.CommandText = "select * from YX_Product where YX_Display=1 and " + field + " like '%'+@text+'%' order by YX_ID desc";
                cmd.Parameters.AddWithValue("@text", req["SearchText"]);
            }
            else if (_ClassID != 0)
            {
                // Matches the class itself or any class whose comma-separated YX_ParentPath
                // contains its id. Example: id 5 and path "1,5" give ",1,5,", which matches
                // '%,5,%', while a path "15" does not, because the added commas stop
                // partial-number matches.
                cmd.CommandText = "select * from YX_Product where YX_Display=1 and YX_Class in (select YX_ID from YX_ProductClass where YX_ID=@id or ','+YX_ParentPath+',' like '%,'+@id+',%') order by YX_ID desc";
                // Passed as text because the LIKE pattern joins it with strings.
                cmd.Parameters.AddWithValue("@id", _ClassID.ToString());
            }
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds, "pro");
            StringBuilder sb = new StringBuilder("<table class=\"prolist\">");
            foreach (DataRow dr in ds.Tables["pro"].Rows)
            {
                sb.Append("<tr><td><a href=\"ShowProduct.aspx?YX_MID=" + dr["YX_ID"] + "\">" + HttpUtility.HtmlEncode(dr["YX_ProductName"].ToString()) + "</a></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["YX_BMa"].ToString()) + "</td><td>￥" + dr["YX_ProPrice"] + "</td>");
                sb.Append("<td><a href=\"Basket.aspx?YX_ID=" + dr["YX_ID"] + "\">购买</a></td></tr>");
            }
            // An empty result still returns a table, containing a single not-found row.
            if (ds.Tables["pro"].Rows.Count == 0)
                sb.Append("<tr><td>没有找到商品</td></tr>");
            return sb.Append("</table>").ToString();
        }

        /// <summary>
        /// 栏目 _ClassID 中已审核的文章
        /// </summary>
        private string NewsList()
        {
            YX_sql db = new YX_sql();
            SqlCommand cmd = new SqlCommand("select * from YX_CmsArticle where YX_NewsClass=@id and YX_SH=1 order by YX_ID desc", db.con);
            cmd.Parameters.AddWithValue("@id", _ClassID);
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds, "news");
            StringBuilder sb = new StringBuilder("<ul class=\"newslist\">");
            foreach (DataRow dr in ds.Tables["news"].Rows)
                sb.Append("<li>" + HttpUtility.HtmlEncode(dr["YX_NewsTitle"].ToString()) + " (" + Convert.ToDateTime(dr["YX_AddTime"]).ToString("yyyy-MM-dd") + ")</li>");
            return sb.Append("</ul>").ToString();
        }
    }
}
