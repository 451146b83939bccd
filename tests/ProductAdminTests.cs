/*
 * Checks the admin pages for editing a product, uploading its picture, managing custom field sets,
 * paging members' collections and editing a member, by driving them through a Browser session
 * against the shared Site. Each test seeds rows with site.Id or site.Sql and loads the page first.
 * It posts back with that page's hidden state, then reads the database to prove what was or was
 * not written. Rows are created with fresh ids, so the tests do not depend on each other's data
 * except where a table is emptied first.
 */
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Browser;

[Collection("site")]
public class ProductAdminTests
{
    readonly Site site;
    public ProductAdminTests(Site site) { this.site = site; }

    const string Edit = "/Admin/YX_Product/YX_Edit_Pro.aspx?YX_MID=";

    /// <summary>
    /// Builds a complete valid post for the product edit form, with the class and brand ids passed
    /// in so a test can break one of them.
    /// </summary>
    Dictionary<string, string> Fields(int cls, int brand)
    {
        var f = Form("CH2", "Saved", "CH1", "S01", "CH3", "kw", "classroot", cls.ToString(), "DropDownList2", brand.ToString(),
            "imgUrl", "s.jpg", "imgUrl2", "b.jpg", "CH6", "about", "WebHtmlEditor1", "<p>more</p>", "CH8", "5", "CH9", "box",
            "CH10", "1", "CH11", "4", "CH12", "9", "CH13", "123.4", "JF", "3", "CH_X1", "10", "CH_X2", "9", "CH_X3", "8",
            "YnDs", "Tr", "CH15", "on", "zdname1", "Origin", "zdvalue1", "Japan", "Button1", "保存");
        // Adds empty values for custom-field slots 2 to 10, so the post carries all ten name/value
        // pairs with only the first filled.
        for (int i = 2; i <= 10; i++) { f["zdname" + i] = ""; f["zdvalue" + i] = ""; }
        return f;
    }

    [Fact]
    public void ProductEditShowsAndSavesEveryField()
    {
        // The product sits in a leaf class under a root class, and the brand is tied to the leaf,
        // so the brand dropdown on the edit page has a matching option.
        int root = site.Id("insert into YX_ProductClass (YX_ClassName, YX_Child) values ('EditRoot', 1)");
        int leaf = site.Id("insert into YX_ProductClass (YX_ClassName, YX_ParentID, YX_ParentPath, YX_DePath) values ('EditLeaf', @0, '0', 1)", root);
        int brand = site.Id("insert into YX_PinPai (YX_PinPaiName, YX_ClassID) values ('EditBrand', @0)", leaf.ToString());
        // YX_ProDZ holds comma-separated prices; '9.5,9,8.5' must come back split into CH_X1 to
        // CH_X3, as the next checks on 9.5 and 8.5 show.
        int id = site.Id("insert into YX_Product (YX_ProductName, YX_Class, YX_PinPai, YX_ProDZ, YX_Tj, zdname1) values ('Before', @0, @1, '9.5,9,8.5', 1, 'Size')", leaf, brand.ToString());
        var b = new Browser();
        var page = b.Get(Edit + id);
        foreach (var s in new[] { "普通会员：", "value=\"9.5\" name=\"CH_X1\"", "value=\"8.5\" name=\"CH_X3\"", "value=\"Size\"", "<option value=\"" + brand + "\">EditBrand</option>",
            "onchange=load(this.options[this.selectedIndex].value)", "RetPinpai.aspx?state=", "<form name=\"form1\" method=\"post\" action=\"YX_Edit_Pro.aspx?YX_MID=" + id + "\" id=\"form1\">",
            "name=\"CH15\" checked=\"checked\"", "src=\"YX_UpFile2.aspx\"" })
            Assert.Contains(s, page);
        Assert.StartsWith("<script>alert('操作成功！')", b.PostBack(Edit + id, page, Fields(leaf, brand)));
        // The expected string lists each posted field's stored value in column order. For example,
        // CH_X1..3 = 10, 9, 8 are joined back into "10,9,8", JF "3" reads back as "3.0", and CH15
        // "on" stores 1 in YX_Tj.
        Assert.Equal("Saved|S01|kw|" + leaf + "|" + brand + "|s.jpg|b.jpg|about|<p>more</p>|5|box|1|4|9|123.4|3.0|10,9,8|1|0|1|0|0|Origin|Japan",
            site.Sql("select YX_ProductName||'|'||YX_BMa||'|'||YX_KeysWords||'|'||YX_Class||'|'||YX_PinPai||'|'||YX_Spic||'|'||YX_Bpic||'|'||YX_ProCon||'|'||YX_ProXXCon||'|'||YX_ProWeight||'|'||YX_ProDw||'|'||YX_YnNum||'|'||YX_StarNum||'|'||YX_KcNum||'|'||YX_ProPrice||'|'||YX_JF||'|'||YX_ProDZ||'|'||YX_YnDs||'|'||YX_TPrice||'|'||YX_Tj||'|'||YX_Sm||'|'||YX_Display||'|'||zdname1||'|'||zdvalue1 from YX_Product where YX_ID=@0", id));
        // A non-number in one price slot must stop the whole save. The name change to NotSaved is
        // posted alongside it to prove nothing else was written.
        var notNumber = Fields(leaf, brand);
        notNumber["CH_X2"] = "x";
        notNumber["CH2"] = "NotSaved";
        Assert.StartsWith("<script>alert('不是数字，返回请认真填写')", b.PostBack(Edit + id, page, notNumber));
        Assert.Equal("Saved|10,9,8", site.Sql("select YX_ProductName||'|'||YX_ProDZ from YX_Product where YX_ID=@0", id));
        // A class id of 0 is refused with its own alert, before any save.
        Assert.StartsWith("<script>alert('请重新选择分类！')", b.PostBack(Edit + id, page, Fields(0, brand)));
        // With only one entry in YX_ProDZ, the edit page still fills CH_X1 from it.
        int fewPrices = site.Id("insert into YX_Product (YX_ProductName, YX_Class, YX_PinPai, YX_ProDZ) values ('Few', @0, @1, '9')", leaf, brand.ToString());
        Assert.Contains("value=\"9\" name=\"CH_X1\"", b.Get(Edit + fewPrices));
    }

    [Fact]
    public void UploadKeepsPicturesOnly()
    {
        var b = new Browser();
        const string url = "/Admin/YX_Product/YX_UpFile2.aspx";
        var page = b.Get(url);
        Assert.Contains("<form name=\"form1\"", page);
        var reply = b.PostBack(url, page, Form("Button1", "上传"), ("FileUpload1", "p.jpg", Encoding.ASCII.GetBytes("jpeg")));
        // The saved file's number is read from the script that fills the parent form's imgUrl2
        // field with its path under YX_UpFile/Big.
        var name = Regex.Match(reply, "parent.document.form1.imgUrl2.value='YX_UpFile/Big/(\\d+\\.jpg)'").Groups[1].Value;
        string saved = Path.Combine(Site.Root, "web", "YX_UpFile", "Big", name);
        Assert.Equal("jpeg", File.ReadAllText(saved));
        File.Delete(saved);
        // The folder is counted after removing the first upload, so the rejected text file can be
        // shown to add no file.
        int before = Directory.GetFiles(Path.GetDirectoryName(saved)).Length;
        reply = b.PostBack(url, page, Form("Button1", "上传"), ("FileUpload1", "p.txt", Encoding.ASCII.GetBytes("text")));
        Assert.StartsWith("<script>alert('图片只支持", reply);
        Assert.Equal(before, Directory.GetFiles(Path.GetDirectoryName(saved)).Length);
    }

    [Fact]
    public void CustomFieldSetsAreListedAddedAndDeleted()
    {
        var b = new Browser();
        const string url = "/Admin/YX_Product/addziduan.aspx";
        var page = b.Get(url);
        Assert.Contains("<td>默认类型</td>", page);
        var form = Form("zdname", "Shoes", "Button1", "添加");
        for (int i = 1; i <= 10; i++) form["zd" + i] = "f" + i;
        Assert.StartsWith("<script>alert('操作成功')", b.PostBack(url, page, form));
        // Finds the row the post created by its name and first and last field values, so its id
        // can be deleted below.
        int id = site.Id("select YX_ID from YX_Product_ziduan where zdname='Shoes' and zd1='f1' and zd10='f10'");
        Assert.Contains("<td>Shoes</td>", b.Get(url));
        // YX_ID 1 is the default field set; the delete link for it answers with an alert instead
        // of deleting.
        Assert.StartsWith("<script>alert('该商品类型是默认的类型不能删除')", b.Get(url + "?Flag=Del&YX_ID=1"));
        b.Get(url + "?Flag=Del&YX_ID=" + id);
        Assert.Equal(0, site.Id("select count(*) from YX_Product_ziduan where YX_ID=@0", id));
        // The default row must still be there after the other delete.
        Assert.Equal(1, site.Id("select count(*) from YX_Product_ziduan where YX_ID=1"));
    }

    [Fact]
    public void MembersCollectionsArePagedAndDeleted()
    {
        // Empties the table so the counts below are exact: 23 rows give 20 checkboxes on page 1
        // and 3 on page 2.
        site.Sql("delete from YX_Collection");
        var ids = Enumerable.Range(1, 23).Select(i => site.Id("insert into YX_Collection (YX_CollUser, YX_CollName, YX_CollID) values ('u', @0, 1)", "Coll" + i)).ToList();
        var b = new Browser();
        const string url = "/Admin/YX_user/YX_UserCollection.aspx";
        var page = b.Get(url);
        Assert.Equal(20, Regex.Matches(page, "name=\"YX_CH\"").Count);
        Assert.Contains("共有23条记录", page);
        Assert.Equal(3, Regex.Matches(b.Get(url + "?iPage=2"), "name=\"YX_CH\"").Count);
        // One row goes by the delete link and two more by the checked-box post, whose YX_CH value
        // joins the ids with a comma; 23 − 3 leaves 20.
        b.Get(url + "?YX_FS=Del&YX_MID=" + ids[0]);
        b.PostBack(url, page, Form("YX_CH", ids[1] + "," + ids[2], "Button2", "删除所选"));
        Assert.Equal(20, site.Id("select count(*) from YX_Collection"));
        Assert.Equal(0, site.Id("select count(*) from YX_Collection where YX_ID in (@0, @1, @2)", ids[0], ids[1], ids[2]));
    }

    [Fact]
    public void MemberEditChangesProfileRankAndPassword()
    {
        int id = site.Id("insert into YX_UserInfo (YX_User, YX_UserPassWd, YX_UserSex, YX_UserRank, YX_UserEmail) values ('edited', 'OLDHASH', 0, 2, 'e@x')");
        var b = new Browser();
        string url = "/Admin/YX_user/YX_UserEdit.aspx?YX_MID=" + id + "&YX_Rank=2";
        var page = b.Get(url);
        Assert.Contains(">edited</span>", page);
        Assert.Contains("value=\"e@x\"", page);
        Assert.Contains("<option selected=\"selected\" value=\"2\">高级会员</option>", page);
        Assert.Matches("id=\"vipsex_0\"[^>]*checked", page);
        // Every profile field is posted as its name plus " 1". The expected "vipaddr1" shows the
        // space does not survive the save.
        var form = new[] { "vipaddr", "vipanswer", "vipborn", "vipemail", "viphome", "vipmobile", "vipmsn", "vippost", "vipqq", "vipquestion", "viptel", "viprealname" }
            .ToDictionary(n => n, n => n + " 1");
        // An empty vippassword must leave the stored hash unchanged. TextBox1 carries markup to
        // check that it is stored HTML-encoded.
        foreach (var (k, v) in Form("vippassword", "", "DropDownList1", "3", "JF", "50", "vipsex", "1", "TextBox1", "deal <b>", "modiinfo", "保存")) form[k] = v;
        Assert.Contains("修改信息成功", b.PostBack(url, page, form));
        Assert.Equal("vipaddr1|3|50|1|deal &lt;b&gt;|OLDHASH", site.Sql("select YX_UserAddr||'|'||YX_UserRank||'|'||YX_JF||'|'||YX_UserSex||'|'||YX_Contract||'|'||YX_UserPassWd from YX_UserInfo where YX_UserID=@0", id));
        form["vippassword"] = "secret";
        b.PostBack(url, page, form);
        // A non-empty password is stored as the upper-case hex MD5 of its UTF-8 bytes, which is
        // what Convert.ToHexString produces.
        Assert.Equal(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes("secret"))), site.Sql("select YX_UserPassWd from YX_UserInfo where YX_UserID=@0", id));
        b.Get("/Admin/YX_user/YX_UserEdit.aspx?YX_MID=99999");
        // An unknown member id redirects to the home page; LastUrl holds the URL after redirects.
        Assert.Equal("/Default.aspx", b.LastUrl);
    }
}
