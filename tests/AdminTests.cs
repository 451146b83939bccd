/*
 * Exercises the admin channel pages over HTTP. It adds article classes and news by posting back
 * the real forms, seeds or inspects rows directly through site.Id and site.Sql, and checks both
 * the returned HTML or alert script and the stored columns. Every test first takes a fresh channel
 * number from the shared counter, so rows made by one test never show up in another test's lists
 * or counts. Tests in the site collection get their Site through the constructor, and xUnit does
 * not run them in parallel with each other.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Browser;

[Collection("site")]
public class AdminTests
{
    readonly Site site;
    public AdminTests(Site site) { this.site = site; }

    const string Classes = "/Admin/channel/YX_AddArticleClass.aspx";
    const string News = "/Admin/channel/YX_News.aspx";

    /// <summary>Each test works in a channel of its own.</summary>
    static int channel = 100;

    /// <summary>
    /// Loads the class form first so that the postback carries that page's state, then posts the
    /// fields. Ticking CheckBox1 makes a single-page class, which only ever takes one article.
    /// Returns the reply body.
    /// </summary>
    string AddClass(Browser b, int ch, string name, int parent = 0, bool single = false)
    {
        var form = Form("ClassName", name, "Keys_Words", "k", "content1", "c", "classroot", parent.ToString(), "Button1", "添加");
        if (single) form["CheckBox1"] = "on";
        return b.PostBack(Classes + "?ChannelID=" + ch, b.Get(Classes + "?ChannelID=" + ch), form);
    }

    /// <summary>
    /// Looks classes up by name across all channels, so each test uses class names that no other
    /// test uses.
    /// </summary>
    int ClassId(string name) => site.Id("select YX_ID from YX_Article_CMSClass where YX_ClassName=@0", name);

    string AddNews(Browser b, int ch, string title, int cls) =>
        b.PostBack(News + "?ChannelID=" + ch, b.Get(News + "?ChannelID=" + ch),
            Form("CH2", title, "classroot", cls.ToString(), "WebHtmlEditor1", "<p>body</p>", "CH14", "on", "CheckBox1", "on", "imgUrl", "pic.jpg", "Button1", "添加"));

    /// <summary>
    /// Inserts an article straight into the table, bypassing the form. sh sets YX_SH, which the
    /// list's YX_fla filter reads.
    /// </summary>
    int Article(int ch, string title, int cls = 0, int sh = 0) =>
        site.Id("insert into YX_CmsArticle (YX_NewsTitle, YX_NewsClass, YX_ChannelID, YX_SH) values (@0, @1, @2, @3)", title, cls, ch, sh);

    [Fact]
    public void ClassTreeIsKeptOnAddAndDelete()
    {
        int ch = ++channel;
        var b = new Browser();
        Assert.Contains("http://127.0.0.1:8080/", b.Get(Classes + "?ChannelID=" + ch));
        Assert.StartsWith("<script>alert('操作成功！')", AddClass(b, ch, "TreeA"));
        int a = ClassId("TreeA");
        AddClass(b, ch, "TreeA1", a);
        AddClass(b, ch, "TreeA2", a);
        AddClass(b, ch, "TreeS", 0, single: true);
        Assert.StartsWith("<script>alert('该分类名称已经存在！", AddClass(b, ch, "TreeA"));
        int a1 = ClassId("TreeA1"), a2 = ClassId("TreeA2"), s = ClassId("TreeS");
        // With two children under TreeA, TreeA counts 2 children. Each child sits at depth 1,
        // TreeA2 points back to TreeA1 as its previous sibling, and TreeA's next root sibling is
        // TreeS.
        Assert.Equal(2, site.Id("select YX_Child from YX_Article_CMSClass where YX_ID=@0", a));
        Assert.Equal(1, site.Id("select YX_DePath from YX_Article_CMSClass where YX_ID=@0", a1));
        Assert.Equal(a1, site.Id("select YX_PrevID from YX_Article_CMSClass where YX_ID=@0", a2));
        Assert.Equal(s, site.Id("select YX_NextID from YX_Article_CMSClass where YX_ID=@0", a));
        int order = site.Id("select YX_OrderID from YX_Article_CMSClass where YX_ID=@0", a);
        // Orders run depth-first through the tree: TreeA at order, TreeA1 at order+1, TreeA2 at
        // order+2, so TreeS lands at order+3.
        Assert.Equal(order + 3, site.Id("select YX_OrderID from YX_Article_CMSClass where YX_ID=@0", s));
        Assert.Equal(a, site.Id("select YX_RootID from YX_Article_CMSClass where YX_ID=@0", a2));
        var tree = b.Get(Classes + "?YX_SF=Manage&ChannelID=" + ch);
        // Whitespace is stripped before matching, so the pattern holds none. The six &nbsp;
        // entities are the indent shown before a depth-1 class.
        Assert.Matches("<b>TreeA</b>.*分类型.*&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;├TreeA1.*├TreeA2.*<b>TreeS</b></td><td>单页", Regex.Replace(tree, "\\s+", ""));
        b.Get(Classes + "?YX_SF=Del&YX_MID=" + a1 + "&ChannelID=" + ch);
        // Deleting TreeA1 drops TreeA's child count to 1 and leaves TreeA2 with no previous
        // sibling. It also closes the gap in orders: TreeA2 moves to order+1 and TreeS to order+2.
        Assert.Equal(1, site.Id("select YX_Child from YX_Article_CMSClass where YX_ID=@0", a));
        Assert.Equal(0, site.Id("select YX_PrevID from YX_Article_CMSClass where YX_ID=@0", a2));
        Assert.Equal(order + 1, site.Id("select YX_OrderID from YX_Article_CMSClass where YX_ID=@0", a2));
        Assert.Equal(order + 2, site.Id("select YX_OrderID from YX_Article_CMSClass where YX_ID=@0", s));
        // TreeA still has a child, so deleting it is refused with an alert.
        Assert.StartsWith("<script>alert(\"不能删除该栏目", b.Get(Classes + "?YX_SF=Del&YX_MID=" + a + "&ChannelID=" + ch));
    }

    [Fact]
    public void ArticlesAreAddedOnlyInLeafClasses()
    {
        int ch = ++channel;
        var b = new Browser();
        AddClass(b, ch, "AddP"); AddClass(b, ch, "AddLeaf", ClassId("AddP")); AddClass(b, ch, "AddSingle", 0, single: true);
        // YX_ArticleNum is copied into the new article's YX_ViewNum, as the 7 in the expected row
        // shows. It is set back to 0 afterwards because every test reads the same YX_WebInfo row.
        site.Sql("update YX_WebInfo set YX_ArticleNum = 7");
        Assert.StartsWith("<script>alert('添加新闻成功！')", AddNews(b, ch, "Added", ClassId("AddLeaf")));
        Assert.Equal("Added,<p>body</p>,pic.jpg,7,1,1,0", string.Join(",", site.Sql(
            "select YX_NewsTitle || ',' || YX_Content || ',' || YX_PicUrl || ',' || YX_ViewNum || ',' || YX_SH || ',' || YX_Stat1 || ',' || YX_Stat2 from YX_CmsArticle where YX_ChannelID=@0", ch)));
        site.Sql("update YX_WebInfo set YX_ArticleNum = 0");
        // Class 0, a class that has children, and a second article in a single-page class are each
        // refused. Only Added and Single1 are stored, hence the count of 2.
        Assert.StartsWith("<script>alert('请重新选择分类！')", AddNews(b, ch, "NoClass", 0));
        Assert.StartsWith("<script>alert('不能在该根分类", AddNews(b, ch, "InParent", ClassId("AddP")));
        AddNews(b, ch, "Single1", ClassId("AddSingle"));
        Assert.StartsWith("<script>alert('此分类为单页", AddNews(b, ch, "Single2", ClassId("AddSingle")));
        Assert.Equal(2, site.Id("select count(*) from YX_CmsArticle where YX_ChannelID=@0", ch));
    }

    [Fact]
    public void ListFiltersAndPages()
    {
        int ch = ++channel;
        AddClass(new Browser(), ch, "ListCls");
        // i % 2 gives 11 articles with YX_SH 1 and 11 with YX_SH 0, which the two YX_fla filters
        // below count.
        for (int i = 1; i <= 22; i++) Article(ch, "Item" + i, ClassId("ListCls"), i % 2);
        var b = new Browser();
        var page = b.Get(News + "?YX_FS=Admin&ChannelID=" + ch);
        // There are 22 rows at 20 a page, so the first page shows 20 checkboxes and page 2 the
        // remaining 2. Page 2 is reached both by query string and by a postback that names iPage
        // as the event target.
        Assert.Equal(20, Regex.Matches(page, "name=\"YX_CH\"").Count);
        Assert.Contains("当前页：第1/2页", page);
        Assert.Contains("共有22条记录", page);
        Assert.Contains(">ListCls<", page);
        Assert.Contains("<option value=\"2\">2页</option>", page);
        Assert.Contains("?ipage=2&amp;YX_fla=&amp;classroot=0&amp;YX_FS=Admin&amp;ChannelID=" + ch, page);
        Assert.Equal(2, Regex.Matches(b.Get(News + "?iPage=2&YX_FS=Admin&ChannelID=" + ch), "name=\"YX_CH\"").Count);
        Assert.Equal(2, Regex.Matches(b.PostBack(News + "?YX_FS=Admin&ChannelID=" + ch, page, Form("iPage", "2", "__EVENTTARGET", "iPage")), "name=\"YX_CH\"").Count);
        var approved = b.Get(News + "?YX_FS=Admin&YX_fla=2&ChannelID=" + ch);
        Assert.Contains("共有11条记录", approved);
        Assert.Contains("<span style='color:red'>审</span>", approved);
        Assert.DoesNotContain("<span style='color:#cccccc'>审</span>", approved);
        Assert.Contains("共有11条记录", b.Get(News + "?YX_FS=Admin&YX_fla=1&ChannelID=" + ch));
    }

    [Fact]
    public void ListFiltersByClass()
    {
        int ch = ++channel;
        var b = new Browser();
        AddClass(b, ch, "FilterX"); AddClass(b, ch, "FilterY");
        Article(ch, "InX", ClassId("FilterX")); Article(ch, "InY", ClassId("FilterY"));
        var page = b.Get(News + "?YX_FS=Admin&ChannelID=" + ch);
        var filtered = b.PostBack(News + "?YX_FS=Admin&ChannelID=" + ch, page, Form("classroot", ClassId("FilterX").ToString(), "Button3", "按分类查看"));
        Assert.Contains(">InX<", filtered);
        Assert.DoesNotContain(">InY<", filtered);
    }

    [Fact]
    public void EditShowsAndSavesTheArticle()
    {
        int ch = ++channel;
        var b = new Browser();
        AddClass(b, ch, "EditCls");
        int cls = ClassId("EditCls");
        // YX_Stat3 starts at 1, which the form shows as CH15 ticked. The save posts only CH16
        // ticked and expects YX_Stat3 0, YX_Stat2 1 and YX_SH 0.
        int id = site.Id("insert into YX_CmsArticle (YX_NewsTitle, YX_NewsClass, YX_ChannelID, YX_Content, YX_Stat3, YX_SH) values ('Before', @0, @1, 'old body', 1, 1)", cls, ch);
        string url = "/Admin/channel/YX_EditNews.aspx?YX_MID=" + id + "&ChannelID=" + ch;
        var page = b.Get(url);
        Assert.Contains("value=\"Before\"", page);
        Assert.Contains(">old body</textarea>", page);
        Assert.Contains("<option value=\"" + cls + "\" selected=\"selected\">", page);
        Assert.Matches("id=\"CH15\" type=\"checkbox\" name=\"CH15\" checked=\"checked\"", page);
        var reply = b.PostBack(url, page, Form("CH2", "After", "classroot", cls.ToString(), "WebHtmlEditor1", "new body", "CH16", "on", "imgUrl", "", "Button1", "保存"));
        Assert.StartsWith("<script>alert('操作成功！')", reply);
        Assert.Equal("After|new body|0|1|0", site.Sql("select YX_NewsTitle || '|' || YX_Content || '|' || YX_Stat3 || '|' || YX_Stat2 || '|' || YX_SH from YX_CmsArticle where YX_ID=@0", id));
        Assert.StartsWith("<script>alert('参数错误！')", b.Get("/Admin/channel/YX_EditNews.aspx?YX_MID=x&ChannelID=" + ch));
        // A row inserted with an explicit YX_ID of 40000 must load and save like any other; the
        // value site.Id returns goes into the URL as the id.
        url = "/Admin/channel/YX_EditNews.aspx?YX_MID=" + site.Id("insert into YX_CmsArticle (YX_ID, YX_NewsTitle, YX_NewsClass, YX_ChannelID) values (40000, 'Big', @0, @1)", cls, ch) + "&ChannelID=" + ch;
        page = b.Get(url);
        Assert.Contains("value=\"Big\"", page);
        b.PostBack(url, page, Form("CH2", "Bigger", "classroot", cls.ToString(), "WebHtmlEditor1", "", "imgUrl", "", "Button1", "保存"));
        Assert.Equal("Bigger", site.Sql("select YX_NewsTitle from YX_CmsArticle where YX_ID=40000"));
    }

    [Fact]
    public void DeleteRemovesTheRowAndItsStaticPage()
    {
        int ch = ++channel;
        int id = Article(ch, "Gone");
        // The page is written at web/html/<id>.html under Site.Root before the delete, so the test
        // can see the delete remove it.
        string file = Path.Combine(Site.Root, "web", "html", id + ".html");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "static");
        var b = new Browser();
        b.Get(News + "?YX_FS=Del&YX_MID=" + id + "&ChannelID=" + ch);
        Assert.Equal(News + "?YX_FS=Admin&ChannelID=" + ch, b.LastUrl);
        Assert.False(File.Exists(file));
        Assert.Equal(0, site.Id("select count(*) from YX_CmsArticle where YX_ID=@0", id));
    }

    /// <summary>
    /// Each case gives a DropDownList1 action code, the column it changes, and that column's value
    /// before and after. Only the ticked row changes; the other row in the channel keeps the before
    /// value.
    /// </summary>
    [Theory]
    [InlineData("0", "YX_SH", 0, 1)]
    [InlineData("10", "YX_SH", 1, 0)]
    [InlineData("2", "YX_Stat2", 0, 1)]
    [InlineData("3", "YX_Stat2", 1, 0)]
    [InlineData("4", "YX_Stat3", 0, 1)]
    [InlineData("5", "YX_Stat3", 1, 0)]
    [InlineData("6", "YX_Stat1", 0, 1)]
    [InlineData("7", "YX_Stat1", 1, 0)]
    public void BulkActionsSetTheTickedRowsFlag(string action, string column, int before, int after)
    {
        int ch = ++channel;
        int ticked = Article(ch, "Ticked"), left = Article(ch, "Left");
        // The column name is joined into the SQL text because a parameter cannot name a column; it
        // comes only from the InlineData above.
        site.Sql("update YX_CmsArticle set " + column + " = @0 where YX_ChannelID = @1", before, ch);
        var b = new Browser();
        var page = b.Get(News + "?YX_FS=Admin&ChannelID=" + ch);
        b.PostBack(News + "?YX_FS=Admin&ChannelID=" + ch, page, Form("YX_CH", ticked.ToString(), "DropDownList1", action, "Button2", "执行"));
        Assert.Equal(after, site.Id("select " + column + " from YX_CmsArticle where YX_ID=@0", ticked));
        Assert.Equal(before, site.Id("select " + column + " from YX_CmsArticle where YX_ID=@0", left));
    }

    [Fact]
    public void BulkDeleteClearAndApproveAll()
    {
        int ch = ++channel, other = ++channel;
        int a = Article(ch, "A"), c = Article(ch, "C"), d = Article(ch, "D"), kept = Article(other, "Other");
        var b = new Browser();
        string list = News + "?YX_FS=Admin&ChannelID=" + ch;
        // "a,x" posts a non-numeric entry beside the real id. Action 1 still deletes only a,
        // leaving c and d.
        b.PostBack(list, b.Get(list), Form("YX_CH", a + ",x", "DropDownList1", "1", "Button2", "执行"));
        Assert.Equal(2, site.Id("select count(*) from YX_CmsArticle where YX_ChannelID=@0", ch));
        // Action 9 with nothing ticked sets YX_SH across the whole channel, so the two rows left
        // sum to 2. Action 8 then deletes every row of this channel, while the row in the other
        // channel stays.
        b.PostBack(list, b.Get(list), Form("DropDownList1", "9", "Button2", "执行"));
        Assert.Equal(2, site.Id("select sum(YX_SH) from YX_CmsArticle where YX_ChannelID=@0", ch));
        b.PostBack(list, b.Get(list), Form("DropDownList1", "8", "Button2", "执行"));
        Assert.Equal(0, site.Id("select count(*) from YX_CmsArticle where YX_ChannelID=@0", ch));
        Assert.Equal(1, site.Id("select count(*) from YX_CmsArticle where YX_ID=@0", kept));
    }
}
