/*
 * Checks the public shop pages: view counts, brand XML, product lists and search, the product
 * page, comments, star ratings, the cart, news lists and template pages. It uses a Browser against
 * the shared Site, with rows seeded directly in the database. Product creates a product with only
 * a name, class and price. Cart cuts the cart table's body out of a page, so assertions about
 * items cannot match text elsewhere on the page.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Browser;

[Collection("site")]
public class ShopTests
{
    readonly Site site;
    public ShopTests(Site site) { this.site = site; }

    /// <summary>
    /// Inserts a product and returns its new id; class 0 and price 10 are used when not given.
    /// </summary>
    int Product(string name, int cls = 0, double price = 10) =>
        site.Id("insert into YX_Product (YX_ProductName, YX_Class, YX_ProPrice) values (@0, @1, @2)", name, cls, price);

    /// <summary>
    /// Takes everything between the subtotal header row and the table's end; Singleline lets the
    /// match span line breaks, and the lazy .*? stops at the first closing tag.
    /// </summary>
    static string Cart(string page) => Regex.Match(page, "<th>小计</th></tr>(.*?)</table>", RegexOptions.Singleline).Groups[1].Value;

    [Fact]
    public void ViewCountScriptAnswersTheArticlesCountOrZero()
    {
        int id = site.Id("insert into YX_CmsArticle (YX_NewsTitle, YX_ViewNum) values ('v', 42)");
        var b = new Browser();
        Assert.Equal("document.write(\"42\")", b.Get("/ShowNewsViewNum.aspx?YX_ID=" + id));
        // A non-numeric or missing id gives 0 instead of an error.
        Assert.Equal("document.write(\"0\")", b.Get("/ShowNewsViewNum.aspx?YX_ID=abc"));
        Assert.Equal("document.write(\"0\")", b.Get("/ShowNewsViewNum.aspx"));
    }

    [Fact]
    public void BrandXmlListsTheBrandsOfTheClass()
    {
        // YX_ClassID is a comma list. State 7 must match the whole item in '3,7' and not the 7
        // inside '1,17'.
        site.Sql("insert into YX_PinPai (YX_PinPaiName, YX_ClassID) values ('InClass', '3,7'), ('NotInClass', '1,17')");
        var xml = new Browser().Get("/Admin/YX_Product/RetPinpai.aspx?state=7");
        Assert.Contains("<YX_PinPaiName>InClass</YX_PinPaiName>", xml);
        Assert.DoesNotContain("NotInClass", xml);
    }

    [Fact]
    public void ProductListShowsTheClassAndItsSubclasses()
    {
        int parent = site.Id("insert into YX_ProductClass (YX_ClassName, YX_ParentPath, YX_Child) values ('Parent', '0', 1)");
        // The child's parent path "0,<parent>" is what places it under the parent class.
        int child = site.Id("insert into YX_ProductClass (YX_ClassName, YX_ParentID, YX_ParentPath, YX_DePath) values ('Child', @0, @1, 1)", parent, "0," + parent);
        // Class 9999 is used so that product belongs to no class shown here.
        int inParent = Product("ListInParent", parent), inChild = Product("ListInChild", child), other = Product("ListOther", 9999);
        int hidden = Product("ListHidden", parent);
        site.Sql("update YX_Product set YX_Display = 0 where YX_ID = @0", hidden);
        var page = new Browser().Get("/Productlist_1.aspx?ClassID=" + parent);
        Assert.Contains("<a href=\"ShowProduct.aspx?YX_MID=" + inParent + "\">ListInParent</a>", page);
        Assert.Contains("<a href=\"ShowProduct.aspx?YX_MID=" + inChild + "\">ListInChild</a>", page);
        Assert.Contains("Basket.aspx?YX_ID=" + inChild, page);
        Assert.DoesNotContain("ListOther", page);
        // Without ClassID the list includes products of every class.
        Assert.Contains("ListOther", new Browser().Get("/Productlist_1.aspx"));
        // A product with YX_Display 0 must stay out of the class list, the full list and a search
        // for its own name.
        foreach (var list in new[] { page, new Browser().Get("/Productlist_1.aspx"), new Browser().Get("/Productlist_1.aspx?SearchText=ListHidden&SearchKind=1") })
            Assert.DoesNotContain("YX_MID=" + hidden + "\"", list);
        // No unfilled template tag starting with "{$" may remain in the page.
        Assert.DoesNotContain("{$", page);
    }

    [Theory]
    [InlineData("1", "商品名称", "YX_ProductName")]
    [InlineData("2", "商品关键字", "YX_KeysWords")]
    [InlineData("3", "商品编号", "YX_BMa")]
    [InlineData("9", "商品内容", "YX_ProCon")]
    public void SearchLooksInTheFieldOfItsKind(string kind, string hint, string field)
    {
        string word = "Srch" + kind;
        int hit = Product("Hit" + kind), miss = Product("Miss" + kind);
        // The hit has the word inside the searched column ("aSrch1b"), so the search must match
        // substrings.
        site.Sql("update YX_Product set " + field + " = @0 where YX_ID = @1", "a" + word + "b", hit);
        foreach (var other in new[] { "YX_ProductName", "YX_KeysWords", "YX_BMa", "YX_ProCon" })
            if (other != field) site.Sql("update YX_Product set " + other + " = @0 where YX_ID = @1", word, miss);
        var page = new Browser().Get("/Productlist_1.aspx?SearchText=" + word + "&SearchKind=" + kind);
        Assert.Contains("在商城中搜:" + hint + "<span class=orderclass2>“" + word + "”</span>", page);
        Assert.Contains("YX_MID=" + hit + "\"", page);
        Assert.DoesNotContain("YX_MID=" + miss + "\"", page);
        Assert.Contains("YX_MID=" + hit + "\"", new Browser().Get("/ProductSearchResult.aspx?SearchText=" + word + "&SearchKind=" + kind));
    }

    [Fact]
    public void ProductPageShowsTheProductAndCountsTheVisit()
    {
        int cls = site.Id("insert into YX_ProductClass (YX_ClassName) values ('Cameras')");
        int brand = site.Id("insert into YX_PinPai (YX_PinPaiName, YX_ClassID) values ('Nikon', '1')");
        // The summary holds 60 characters inside bold tags; the page is expected to show only 50
        // of them.
        int id = site.Id("insert into YX_Product (YX_ProductName, YX_BMa, YX_ProDw, YX_ProWeight, YX_KcNum, YX_StarNum, YX_Class, YX_PinPai, YX_ProCon, YX_ProXXCon, YX_ProPrice, YX_ProDZ)"
            + " values ('D90', 'N90', 'set', 3, 12, 5, @0, @1, @2, '<p>details</p>', 1234.56, '9.5,9,8.5')", cls, brand.ToString(), "<b>" + new string('d', 60) + "</b>");
        // Eleven comments are added, but only 10 are expected on the page.
        for (int i = 0; i < 11; i++) site.Sql("insert into Yx_PingLun (Yx_UserName, Yx_Content, YX_MID) values ('u', 'c" + i + "', @0)", id.ToString());
        var b = new Browser();
        // The first visit makes the count 1. The second shows the count read before its own visit,
        // 1, while the database already holds 2.
        b.Get("/ShowProduct.aspx?YX_MID=" + id);
        var page = b.Get("/ShowProduct.aspx?YX_MID=" + id);
        // 1172.8 matches 1234.56 × 0.95, the first YX_ProDZ rate, rounded to one decimal; 1234.56
        // itself shows as 1234.6.
        foreach (var s in new[] { ">D90<", ">N90<", ">set<", ">3<", ">12<", ">Cameras<", ">Nikon<", "<p>details</p>", ">" + new string('d', 50) + "<", ">1234.6<", ">1172.8<" })
            Assert.Contains(s, page);
        Assert.Contains("<td>访问次数</td><td>1</td>", page);
        Assert.Equal(2, site.Id("select YX_ViewNum from YX_Product where YX_ID=@0", id));
        Assert.Equal(10, Regex.Matches(page, "网友评论").Count);
        Assert.Contains("<font color=#6699cc>暂无任何评论！</font>", b.Get("/ShowProduct.aspx?YX_MID=" + Product("NoComments")));
    }

    [Fact]
    public void ProductPageRefusesBadIdsAndCollectingByVisitors()
    {
        var b = new Browser();
        Assert.StartsWith("<script>alert('参数错误！')", b.Get("/ShowProduct.aspx?YX_MID=5x"));
        // Flag=1 asks to collect the product; a browser with no login gets the login alert.
        Assert.StartsWith("<script>alert('你还没有登陆，请登陆！')", b.Get("/ShowProduct.aspx?YX_MID=" + Product("Guest") + "&Flag=1&Proname=x"));
    }

    [Fact]
    public void CommentsAreListedAndAdded()
    {
        int id = Product("Commented");
        var b = new Browser();
        Assert.Contains("暂无任何评论！", b.Get("/Pinglun.aspx?YX_MID=" + id + "&YX_ProName=Commented"));
        var reply = b.Post("/Pinglun.aspx?YX_MID=" + id + "&flag=Add", Form("pname", "Ann", "pemail", "ann@x", "pnumber", "4", "pcontent", "good <b>", "YX_ProName", "Commented"));
        Assert.StartsWith("<script>alert('商品评论发表成功！", reply);
        var page = b.Get("/Pinglun.aspx?YX_MID=" + id);
        // The posted markup comes back HTML-encoded.
        Assert.Contains("good &lt;b&gt;", page);
        Assert.Contains("评分：4分", page);
        b.Get("/Pinglun.aspx");
        // Without a product id the comment page redirects to the product list.
        Assert.Equal("/Productlist_1.aspx", b.LastUrl);
    }

    [Fact]
    public void StarRatingSavesTheChoiceOrFour()
    {
        int id = Product("Starred");
        var b = new Browser();
        var form = b.Get("/Satr.aspx?id=" + id);
        var done = b.PostBack("/Satr.aspx?id=" + id, form, Form("Star", "Star3", "Save", "保存"));
        Assert.Equal(3, site.Id("select YX_StarNum from YX_Product where YX_ID=@0", id));
        Assert.Contains("评星成功", done);
        // After saving, the star choices are not shown again.
        Assert.DoesNotContain("Star1", done);
        // A save with no star picked stores 4.
        b.PostBack("/Satr.aspx?id=" + id, form, Form("Save", "保存"));
        Assert.Equal(4, site.Id("select YX_StarNum from YX_Product where YX_ID=@0", id));
    }

    [Fact]
    public void CartAddsUpdatesRemovesAndClears()
    {
        int a = Product("CartA", price: 12.34), c = Product("CartB", price: 5);
        var b = new Browser();
        // Adding the same product twice gives quantity 2.
        b.Get("/Basket.aspx?YX_ID=" + a);
        var page = b.Get("/Basket.aspx?YX_ID=" + a);
        // Price 12.34 shows as 12.3, and the total uses the shown price: 2 × 12.3 = 24.6, not
        // 24.68 rounded to 24.7.
        Assert.Contains("<td style=\"background-color:#EBE9ED;\">12.3</td><td style=\"background-color:#EBE9ED;\">10</td>", Cart(page));
        Assert.Contains("value=\"2\"", Cart(page));
        Assert.Contains("总计: 24.6 元", page);
        b.Get("/Basket.aspx?YX_ID=" + c);
        Assert.Contains("CartB", Cart(b.Get("/Basket.aspx?mode=view")));
        // Sets the first row to 3 (3 × 12.3 = 36.9); with ShopCart_1 in the post, the second row
        // leaves the cart.
        page = b.Post("/Basket.aspx?flag=Update", Form("ShopCartNum_0", "3", "ShopCartNum_1", "1", "ShopCart_1", "00"));
        Assert.DoesNotContain("CartB", Cart(page));
        Assert.Contains("总计: 36.9 元", page);
        Assert.StartsWith("<script>alert('请输入有效数字，谢谢')", b.Post("/Basket.aspx?flag=Update", Form("ShopCartNum_0", "x")));
        page = b.Get("/Basket.aspx?flag=Clear");
        Assert.Equal("", Cart(page).Trim());
        Assert.Contains("总计: 0.00 元", page);
        // A second browser has its own cookies. Clearing its empty cart and then adding still
        // works.
        var fresh = new Browser();
        fresh.Get("/Basket.aspx?flag=Clear");
        Assert.Contains("CartA", Cart(fresh.Get("/Basket.aspx?YX_ID=" + a)));
    }

    [Fact]
    public void NewsClassPageListsItsApprovedArticles()
    {
        int cls = site.Id("insert into YX_Article_CMSClass (YX_ClassName) values ('Notices')");
        // Only the article with YX_SH 1 may appear in the class list.
        site.Sql("insert into YX_CmsArticle (YX_NewsTitle, YX_NewsClass, YX_SH) values ('Approved', @0, 1), ('Pending', @0, 0)", cls);
        var page = new Browser().Get("/Show_ModeNews.aspx?ClassId=" + cls);
        Assert.Contains("【Notices】", page);
        Assert.Contains("Approved", page);
        Assert.DoesNotContain("Pending", page);
        Assert.StartsWith("<script>alert(", new Browser().Get("/Show_ModeNews.aspx?ClassId=x"));
    }

    [Theory]
    [InlineData("Help", "帮助中心")]
    [InlineData("Map", "网站地图")]
    [InlineData("Messages", "留言")]
    [InlineData("OrderSearch", "订单查询")]
    [InlineData("product_comp", "商品比较")]
    public void TemplatePagesFillTheirTags(string page, string title)
    {
        var html = new Browser().Get("/" + page + ".aspx");
        Assert.Contains("<h2>" + title + "</h2>", html);
        Assert.Contains("<div class=\"menu\">", html);
        // Each template page must be filled with the shared menu, the site line built from the
        // test URL, and the Default skin's stylesheet.
        Assert.Contains("网上商城 http://127.0.0.1:8080/", html);
        Assert.Contains("/Skin/Default/style.css", html);
    }
}
