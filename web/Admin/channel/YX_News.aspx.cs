/*
 * Administers the articles of one channel, with the mode chosen by the YX_FS query value. "Admin"
 * shows the paged list; "Del" removes one article's generated HTML file and its row, then returns
 * to the list; any other value shows the add form. Button1_Click checks the chosen class and
 * inserts an article, Button2_Click applies a bulk action, and sic and Button3_Click rebind the
 * grid for a chosen page or class. The listing state (iPage, YX_fla, classroot, YX_FS, ChannelID)
 * travels in the query string, and the field initializers YX_flag and classid read it when the
 * page object is built for each request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DrabeTra;

public partial class Admin_channel_YX_News : System.Web.UI.Page
{
    /// <summary>
    /// Parsed list filter passed to the listing queries: 0 lists every row of the channel, 1 lists
    /// rows with YX_SH=0, and 2 lists rows with YX_SH=1.
    /// </summary>
    private int fla;

    /// <summary>
    /// Shared by Page_Load, bind and Ret_name, which each call Open and Close on it around their
    /// SQL work.
    /// </summary>
    private YX_sql Exc_sql = new YX_sql();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Stored in a hidden field so Button1_Click can still read the channel on a postback,
            // where it sets YXChannelID from this value.
            HiddenField1.Value = Request["ChannelID"];
            // In the Admin branch this is closed by bind's finally block, and in the add-form
            // branch it is closed further down.
            Exc_sql.Open();
            if (Request.QueryString["YX_FS"] == "Admin") {
                Panel1.Visible = false;
                Panel2.Visible = true;
                // A missing YX_fla gives null rather than "", but Convert.ToInt16 turns null into
                // 0 as well, so both cases list all rows.
                if (YX_flag == "")
                {
                    fla = 0;
                }
                else {
                    fla = Convert.ToInt16(YX_flag);
                }
                bind(fla);
            }
            else if ( Request.QueryString["YX_FS"] == "Del")
            {//删除一条记录
                //先删除这条对应的html
                CHP.Pages.ArticleCMS ac = new CHP.Pages.ArticleCMS();
                // The article's HTML file is removed before its row, while the ID given in YX_MID
                // still names an existing article.
                ac.DelHtmlFile(ac.GetHtmlFileName(Request.QueryString["YX_MID"]));
                //删除数据库中的内容
                this.Exc_sql.Open();
                // Convert.ToInt32 makes the ID numeric; a non-numeric YX_MID throws here and
                // nothing is deleted from the table.
                string sql = "delete from YX_CmsArticle where YX_ID=" + Convert.ToInt32(Request.QueryString["YX_MID"]);
                this.Exc_sql.YX_ExecSql(sql);
                this.Exc_sql.Close();
                // Reloads the page in list mode for the same channel, so a refresh does not repeat
                // the delete.
                Response.Redirect("YX_News.aspx?YX_FS=Admin&ChannelID=" + Request["ChannelID"]);
            }
            else
            {
                // New articles start out approved unless the box is cleared.
                CheckBox1.Checked = true; //默认为审批通过
                Panel2.Visible = false;
                Panel1.Visible = true;
                Exc_sql.Close();
            }
        }
    }
    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click(object sender, EventArgs e)
    {
        // A missing classroot converts to 0, which triggers the alert below.
        int ClassID = Convert.ToInt16(Request.Form["classroot"]);
        //判定类别是否正确
       if(ClassID ==0)
       {
           Response.Write("<script>alert('请重新选择分类！');history.back()</script>");
           // Ends the response so none of the later checks or the insert run.
           Response.End();
       }
        //判定父节点属性是否是单页 1:单页
        if (!Check_dyclass(ClassID))
        {
            // Check_dyclass returns false when the class is single-page and already holds an
            // article, so a second one is refused.
            DrabeTra.DrabeTra_fc.Show_Msg("此分类为单页，只能填写一条记录");
            Response.End();
        }
        //判定类别是否为最底层，是才能添加
        if (Check_Class(ClassID))
        {
                string sql = "Select YX_ArticleNum from YX_WebInfo";
                // The site-wide YX_ArticleNum value becomes the new article's starting YXViewNum.
                int articleNum = Convert.ToInt16(DrabeTra.SolsaLio_DB.Retint(sql));
                int showpic = 0; //新闻图片
                int sh_flag = 0; //审核标志
                int stat1_flag = 0; //是否推荐
                int stat2_flag = 0; //是否热点
                int stat3_flag = 0; //是否固顶
                // The checkboxes map to flags as CH14 to YX_Stat1, CH16 to YX_Stat2 and CH15 to
                // YX_Stat3.
                if (CH14.Checked)
                {
                    stat1_flag = 1;
                }
                if (CH16.Checked)
                {
                    stat2_flag = 1;
                }
                if (CH15.Checked)
                {
                    stat3_flag = 1;
                }
                if (Checkbox2.Checked)
                {
                    showpic = 1; // 有
                }
                else
                {
                    showpic = 0;
                }

                if (CheckBox1.Checked)
                {
                    sh_flag = 1;
                }
                else
                {
                    sh_flag = 0;
                }
                // Each field is filled from the form and saved by AddNews; the class is parsed
                // again from the same form value that was checked above.
                DrabeTra.DrabeTra_cmsArticle article = new DrabeTra.DrabeTra_cmsArticle();
                article.YXnestitle = CH2.Text;
                article.YXnewsclass = Int16.Parse(Request.Form["classroot"]);
                article.YXNewsSH = sh_flag;
                article.YXPicUrl = imgUrl.Value;
                article.YXShowPic = showpic;
                article.YXStat1 = stat1_flag;
                article.YXStat2 = stat2_flag;
                article.YXStat3 = stat3_flag;
                article.YXViewNum = articleNum;
                article.YXContent1 = WebHtmlEditor1.Html;
                article.YXAddtime = System.DateTime.Now;
                article.YXChannelID = Convert.ToInt16(HiddenField1.Value);
                article.AddNews();
                // The target URL has no YX_FS, so the page reopens in add mode for the same
                // channel.
                DrabeTra.DrabeTra_fc.Show_Msg("添加新闻成功！", "YX_News.aspx?ChannelID=" + HiddenField1.Value);
        }
        else
        {
            Response.Write("<script>alert('不能在该根分类，它不是最底层的分类！请重新选择！');history.back()</script>");
            Response.End();
        }

    }
    /// <summary>
    /// 处理掉后面的“，”
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string cutstr(string str)
    {
        // Drops the last character, so "1,2," becomes "1,2"; an empty string throws because the
        // length passed would be -1.
        return str.Substring(0, str.Length - 1);
    }

    private bool Check_Class(int YX_ID)
    {
        // A class can take articles only when its YX_Child count is 0; any other count returns
        // false, and an ID with no row throws on Rows[0].
        string sql = "select * from YX_Article_CMSClass where YX_ID=" + YX_ID;
        SolsaLio_DB cdb = new SolsaLio_DB();
        DataSet ds = cdb.Db_ds(sql, "isdel");
        int childCount = Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_Child"]);
        if (childCount != 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Read once when the page object is created, so every handler in the request sees the same
    /// value, null when YX_fla is absent.
    /// </summary>
    string YX_flag = System.Web.HttpContext.Current.Request.QueryString["YX_fla"];


    /// <summary>
    /// 1：新闻，0：所有，2：审核中
    /// </summary>
    /// <param name="flag"></param>
    private void bind(int flag)
    {
        int chid = 0;
        // With no ChannelID, chid stays 0 and the query filters on YX_ChannelID=0.
        if (Request["ChannelID"] != null)
        {
            chid = Convert.ToInt16(Request["ChannelID"]);
        }

        try
        {
            string sql = "";
            this.Exc_sql.Open();
            // Any flag other than 0, 1 or 2 leaves sql empty.
            switch (flag)
            {
                case 0:
                    sql = "select * from YX_CmsArticle where YX_ChannelID=" + chid + " order by YX_ID desc";
                    break;
                case 1:
                    sql = "select * from YX_CmsArticle where YX_ChannelID=" + chid + " and YX_SH=0 order by YX_ID desc";
                    break;
                case 2:
                    sql = "select * from YX_CmsArticle where YX_ChannelID=" + chid + " and YX_SH=1 order by YX_ID desc";
                    break;
            }
            SolsaLio_DB cdb = new SolsaLio_DB();
            DataSet dst = cdb.Db_ds(sql, "YX_CmsArticle");
            dg1.DataSource = datalistbind(dst);
            dg1.DataBind();
        }
        catch (Exception ex)
        {
            // Errors are written into the page, and the finally block still closes the connection
            // opened above.
            Response.Write(ex.Message);
        }
        finally
        {
            Exc_sql.Close();
        }
    }

    /// <summary>
    /// Wraps the table's default view in a 20-row pager. For example, 45 rows give PageCount 3, and
    /// iPage=3 sets CurrentPageIndex 2 and shows "第3/3页"; because that is the last page, the next
    /// link is left unset.
    /// </summary>
    private PagedDataSource datalistbind(DataSet dst)
    {
        PagedDataSource idst = new PagedDataSource();
        idst.DataSource = dst.Tables["YX_CmsArticle"].DefaultView;
        idst.AllowPaging = true;
        idst.PageSize = 20;
        int cur;
        // Without iPage the first page is shown; the request value is 1-based and CurrentPageIndex
        // is 0-based.
        if (Request["iPage"] != null)
        {
            cur = Convert.ToInt32(Request["iPage"]);
        }
        else
        {
            cur = 1;
        }
        idst.CurrentPageIndex = cur - 1;

        Label1.Text = "当前页：第" + cur.ToString() + "/" + idst.PageCount + "页";
        Label2.Text = "共有" + idst.DataSourceCount + "条记录\u3000" + idst.PageSize + "/页";
        ///前一页
        if (!idst.IsFirstPage)
        {
            // Every navigation link carries the filter, class, mode and channel, so the next
            // request rebuilds the same listing.
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (cur - 1) + "&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];
        }

        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=1&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];

        ///下一页
        if (!idst.IsLastPage)
        {
            // The lowercase "ipage" is still found by Request["iPage"] because ASP.NET
            // query-string lookups ignore case.
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (cur + 1) + "&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];
        }
        //最后一页
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + idst.PageCount + "&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];

        // Fills the page dropdown only on the first load; view state keeps the items across
        // postbacks, so refilling them would add duplicates.
        if (!IsPostBack)
        {
            for (int j = 1; j < idst.PageCount + 1; j++)
            {
                iPage.Items.Add(new ListItem(j.ToString() + "页", j.ToString()));
            }
        }

        return idst;
    }

    /// <summary>
    /// Rebuilds the same filtered listing as bind, but takes the page number from the iPage
    /// dropdown instead of the query string and binds the grid directly; it does not use Exc_sql.
    /// </summary>
    protected void sic(object sender, EventArgs e)
    {
        int chid = 0;
        if (Request["ChannelID"] != null)
        {
            chid = Convert.ToInt16(Request["ChannelID"]);
        }

        string sql = "";
        if (YX_flag == "")
        {
            fla = 0;
        }
        else
        {
            fla = Convert.ToInt16(YX_flag);
        }
        switch (fla)
        {
            case 0:
                sql = "select * from YX_CmsArticle where YX_ChannelID=" + chid + " order by YX_ID desc";
                break;
            case 1:
                sql = "select * from YX_CmsArticle where YX_ChannelID=" + chid + " and YX_SH=0 order by YX_ID desc";
                break;
            case 2:
                sql = "select * from YX_CmsArticle where YX_ChannelID=" + chid + " and YX_SH=1 order by YX_ID desc";
                break;
        }
        SolsaLio_DB cdb = new SolsaLio_DB();
        DataSet dst = cdb.Db_ds(sql, "CmsArticle");
        PagedDataSource idst = new PagedDataSource();
        idst.DataSource = dst.Tables["CmsArticle"].DefaultView;
        idst.AllowPaging = true;
        idst.PageSize = 20;
        int cur;
        if (iPage.SelectedValue != null)
        {
            cur = Convert.ToInt32(iPage.SelectedValue);
        }
        else
        {
            cur = 1;
        }
        idst.CurrentPageIndex = cur - 1;
        Label1.Text = "当前页：第" + cur.ToString() + "/" + idst.PageCount + "页";
        Label2.Text = "共有" + idst.DataSourceCount + "条记录\u3000" + idst.PageSize + "/页";
        ///前一页
        if (!idst.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (cur - 1) + "&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=1&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];
        ///下一页
        if (!idst.IsLastPage)
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (cur + 1) + "&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];
        }
        //最后一页
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + idst.PageCount + "&YX_fla=" + YX_flag + "&classroot=" + classid + "&YX_FS=" + Request.QueryString["YX_FS"] + "&ChannelID=" + Request["ChannelID"];

        // This runs as a postback event, so IsPostBack is true and the existing dropdown items are
        // kept.
        if (!IsPostBack)
        {
            for (int j = 1; j < idst.PageCount + 1; j++)
            {
                iPage.Items.Add(new ListItem(j.ToString() + "页", j.ToString()));
            }

        }
        dg1.DataSource = idst;
        dg1.DataBind();
    }

    /// <summary>
    /// Returns the YX_ClassName for the given class ID, or "" when no row is found or the lookup
    /// throws.
    /// </summary>
    public string Ret_name(int YX_ID)
    {
        string name = "";
        try
        {
            this.Exc_sql.Open();
            SqlDataReader dr = Exc_sql.Re_dr(YX_ID, "YX_Article_CMSClass");
            if (dr.Read())
            {
                name = dr["YX_ClassName"].ToString();
            }
            dr.Close();

        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
        finally
        {
            this.Exc_sql.Close();
        }
        return name;
    }

    /// <summary>
    /// Wraps the text in a red span when bs is 1 and a grey span otherwise; for example,
    /// Ret_stat(0, "x") gives "&lt;span style='color:#cccccc'&gt;x&lt;/span&gt;".
    /// </summary>
    public string Ret_stat(int bs, string str)
    {
        string ret_str = "";
        if (bs == 1)
            ret_str = "<span style='color:red'>" + str + "</span>";
        else
            ret_str = "<span style='color:#cccccc'>" + str + "</span>";
        return ret_str;
    }

    /// <summary>
    /// 处理新闻信息列表的行改变颜色
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void dg1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer rows have ItemIndex -1 and get no styling.
        if (e.Item.ItemIndex == -1)
        {
            return;
        }
        //当鼠标停留时更改背景色
        e.Item.Attributes.Add("bgcolor", "#F6F6F6");
        e.Item.Attributes.Add("style", "cursor:hand");
        // The attribute name holds the script and the value is rendered in quotes, so the output
        // reads onMouseOver=this.style.backgroundColor="#EDEBEF", which is a working handler.
        e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#EDEBEF");
        e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");

    }
    /// <summary>
    /// 生成新闻部分
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button2_Click(object sender, EventArgs e)
    {
        CHP.Pages.ArticleCMS ac = new CHP.Pages.ArticleCMS();
        // This local hides the field.
        YX_sql Exc_sql = new YX_sql();
        Exc_sql.Open();
        string action = DropDownList1.SelectedValue;
        // The posted YX_CH values are reduced to a comma list of integers before being placed in
        // the IN clauses below.
        string str_cl = SafeIdList(Request.Form["YX_CH"]);
        string sqll = "";
        if (str_cl != "")
        {
            //按ID排审核 
            if (action == "0")
                sqll = "update YX_CmsArticle set YX_SH=1 where YX_ID in (" + str_cl + ")";
            else if (action == "1")//排除
            {
                //如果是删除的并且其对应的html已经存在则删除对应的html
                string[] strarr = str_cl.Split(',');
                // Each selected article's HTML file is removed before the rows go, while their IDs
                // still match.
                for (int i = 0; i < strarr.Length; i++)
                {
                    ac.DelHtmlFile(ac.GetHtmlFileName(strarr[i]));
                }
                sqll = "delete from  YX_CmsArticle where YX_ID in (" + str_cl + ")";
            }
            else if (action == "10")//审批打回
            {
                sqll = "update YX_CmsArticle set YX_SH=0 where YX_ID in (" + str_cl + ")";

            }
            else if (action == "6")//推荐
                sqll = "update YX_CmsArticle set YX_Stat1=1 where YX_ID in (" + str_cl + ")";
            else if (action == "7")//不推荐
                sqll = "update YX_CmsArticle set YX_Stat1=0 where YX_ID in (" + str_cl + ")";
            else if (action == "4") //固顶
                sqll = "update YX_CmsArticle set YX_Stat3=1 where YX_ID in (" + str_cl + ")";
            else if (action == "5")//不固定
                sqll = "update YX_CmsArticle set YX_Stat3=0 where YX_ID in (" + str_cl + ")";
            else if (action == "2")//热点
                sqll = "update YX_CmsArticle set YX_Stat2=1 where YX_ID in (" + str_cl + ")";
            else if (action == "3")//不热点
                sqll = "update YX_CmsArticle set YX_Stat2=0 where YX_ID in (" + str_cl + ")";
        }
        // Actions 8 and 9 work on the whole channel, whatever boxes are checked; action 8 first
        // reads every row so it can delete each HTML file, then deletes the rows.
        if (action == "8")
        {
            //清空
            sqll = "select * from YX_CmsArticle where YX_ChannelID=" + Convert.ToInt32(Request["ChannelID"]);
            SqlDataReader dr = Exc_sql.Re_dr(sqll);
            while (dr.Read())
            {
                ac.DelHtmlFile(ac.GetHtmlFileName(dr["YX_ID"].ToString()));
            }
            dr.Close();
            sqll = "delete from YX_CmsArticle where YX_ChannelID=" + Convert.ToInt32(Request["ChannelID"]);
        }
        else if (action == "9")
        {
            sqll = "update YX_CmsArticle set YX_SH=1 where YX_ChannelID=" + Convert.ToInt32(Request["ChannelID"]);
        }
        // The connection is opened again before the single statement runs, and the finally block
        // closes it even if the SQL fails.
        Exc_sql.Open();
        try
        {
            Exc_sql.YX_ExecSql(sqll);
        }
        finally
        {
            Exc_sql.Close();
        }
        // Returns to the list view for the same channel after any action.
        Response.Redirect("YX_News.aspx?YX_FS=Admin&ChannelID=" + Request["ChannelID"]);
    }

    /// <summary>
    /// 只保留逗号分隔列表中的数字ID
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private string SafeIdList(string str)
    {
        // Returns null when nothing was posted.
        if (str == null)
            return null;
        System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
        // Entries that do not parse are dropped and the rest are normalised; for example, "3,
        // 7,x,12" gives "3,7,12", and input with no numbers gives "".
        foreach (string s in str.Split(','))
        {
            int id;
            if (int.TryParse(s, out id))
                ids.Add(id.ToString());
        }
        return string.Join(",", ids.ToArray());
    }

    protected void Button3_Click(object sender, EventArgs e)
    {
        Panel1.Visible = false;
        Panel2.Visible = true;
        string sql = "";
        // A classroot of 0, or no classroot at all, lists the whole channel; otherwise the list is
        // filtered by the class held in the classid field.
        int id = Convert.ToInt16(System.Web.HttpContext.Current.Request["classroot"]);
        if (id == 0)
        {
            sql = "select * from YX_CmsArticle where YX_ChannelID=" + Convert.ToInt16(Request["ChannelID"]) + " order by YX_ID desc";
        }
        else
        {
            sql = "select * from YX_CmsArticle where YX_ChannelID=" + Convert.ToInt16(Request["ChannelID"]) + " and YX_NewsClass=" + classid + " order by YX_ID desc";
        }

        SolsaLio_DB cdb = new SolsaLio_DB();
        DataSet dst = cdb.Db_ds(sql, "YX_CmsArticle");
        dg1.DataSource = datalistbind(dst);
        dg1.DataBind();
    }
    /// <summary>
    /// Taken from the request when the page object is created; a missing classroot becomes 0.
    /// </summary>
    int classid = Convert.ToInt16(System.Web.HttpContext.Current.Request["classroot"]);

    /// <summary>
    /// 判定根部分是否是单页形式
    /// </summary>
    /// <param name="YX_ID"></param>
    /// <returns></returns>
    private bool Check_dyclass(int YX_ID)
    {
        // The subquery returns an ID only for a class with yx_articletype=1. For any other class
        // it returns nothing, no article matches, the count is 0 and the method returns true.
        string sql = "select Count(yx_id) from yx_CmsArticle where yx_newsclass=(select yx_id from YX_Article_CMSClass where YX_id=" + YX_ID + " and yx_articletype=1)";
        YX_sql cdb = new YX_sql();
        int count = cdb.YX_Execint(sql);
        if (count > 0)
            return false;
        else
            return true;
    }
}
