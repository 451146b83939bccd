/*
 * Drives the member pages through Browser. Members are inserted straight into YX_UserInfo with an
 * MD5 password and logged in through the login form, and each test then uses that browser, whose
 * session carries the login. Settings in YX_WebInfo and YX_UserParameter that a test changes are
 * set back in finally blocks so later tests see the defaults. Triggers that raise an abort make
 * chosen inserts or updates fail, which reaches the pages' error paths.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Browser;

[Collection("site")]
public class MemberTests
{
    readonly Site site;
    public MemberTests(Site site) { this.site = site; }

    /// <summary>
    /// Produces uppercase hex MD5 of the UTF-8 bytes. The register test checks that the stored
    /// YX_UserPassWd has exactly this form, so members inserted with it can log in with the plain
    /// text.
    /// </summary>
    static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s)));

    static readonly string[] RegFields = "vipname vippassword viprealname vipquestion vipanswer vipemail viptel vipmobile vipaddr vippost vipsex vipborn vipmsn vipqq viphome vippname vippemail vipptel vipppost vippaddr".Split(' ');

    /// <summary>
    /// Every field gets its own name plus "1". The fields the tests rely on are then set: login
    /// name, password "pw", sex 1, and two distinct mail addresses, so the mail test can tell which
    /// one is used.
    /// </summary>
    static Dictionary<string, string> Registration(string name)
    {
        var f = RegFields.ToDictionary(n => n, n => n + "1");
        f["vipname"] = name; f["vippassword"] = "pw"; f["vipsex"] = "1"; f["vipemail"] = "m@example.com"; f["vippemail"] = "p@example.com";
        return f;
    }

    (Browser b, int id, string name) LoggedIn(int rank = 1, int userId = 0)
    {
        // Eight hex digits of a new GUID give a login name no other test shares.
        string name = "m" + Guid.NewGuid().ToString("N")[..8];
        // userId 0 passes null for YX_UserID so the database picks the id, and the value returned
        // is used as the member's id in later queries.
        int id = site.Id("insert into YX_UserInfo (YX_UserID, YX_User, YX_UserPassWd, YX_UserRank, YX_UserSex) values (@3, @0, @1, @2, 1)", name, Md5("pw"), rank, userId == 0 ? null : userId);
        var b = new Browser();
        b.Post("/Yx_VipLogin.aspx", Form("username", name, "password", "pw"));
        // A successful login ends on the member index page; any other end stops the test here.
        Assert.Equal("/VipUser/Managevip_index.aspx", b.LastUrl);
        return (b, id, name);
    }

    [Fact]
    public void RegisterStoresTheMemberOnce()
    {
        // With YX_UserVer 1, the new member's YX_SHE is 1, as checked below.
        site.Sql("update YX_UserParameter set YX_UserVer = 1");
        var b = new Browser();
        Assert.Contains("action=\"/VipUser/VipReg.aspx?Action=Add\"", b.Get("/VipUser/VipReg.aspx"));
        var form = Registration("newbie");
        form["vippassword"] = " open sesame ";
        b.Post("/VipUser/VipReg.aspx?Action=Add", form);
        Assert.Equal("/success.aspx?vipstr=newbie", b.LastUrl);
        // Spaces are removed before hashing, so " open sesame " is stored as the hash of
        // "opensesame", and logging in with "open sesame" still works.
        Assert.Equal(Md5("opensesame"), site.Sql("select YX_UserPassWd from YX_UserInfo where YX_User='newbie'"));
        b.Post("/Yx_VipLogin.aspx", Form("username", "newbie", "password", "open sesame"));
        Assert.Equal("/VipUser/Managevip_index.aspx", b.LastUrl);
        Assert.Equal(1, site.Id("select YX_SHE from YX_UserInfo where YX_User='newbie'"));
        // The name check ignores case, so NEWBIE is refused. The LIKE count, which SQLite compares
        // without regard to ASCII case, finds only one row.
        Assert.StartsWith("<script>alert('提示：对不起！你所注册用户名已经被使用", b.Post("/VipUser/VipReg.aspx?Action=Add", Registration("NEWBIE")));
        Assert.Equal(1, site.Id("select count(*) from YX_UserInfo where YX_User like 'newbie'"));
        // The trigger aborts only the insert of "refused". The page then shows the registration
        // error and stays on the form URL.
        site.Sql("create trigger refuse_member before insert on YX_UserInfo when new.YX_User = 'refused' begin select raise(abort, 'refused'); end");
        Assert.Contains("用户注册时出错！", b.Post("/VipUser/VipReg.aspx?Action=Add", Registration("refused")));
        Assert.Equal("/VipUser/VipReg.aspx?Action=Add", b.LastUrl);
        site.Sql("update YX_UserParameter set YX_UserReg = 0, YX_UserVer = 0");
        // With YX_UserReg 0 the page shows the shop navigation instead of the form. finally turns
        // registration back on for other tests.
        try { Assert.Matches("<h1>网上商城</h1>\\s*<ul>\\s*<li><a href=\"/Productlist_1.aspx\">", b.Get("/VipUser/VipReg.aspx")); }
        finally { site.Sql("update YX_UserParameter set YX_UserReg = 1"); }
    }

    [Fact]
    public void RegisterSendsTheWelcomeMail()
    {
        // Port 0 lets the system choose a free port. The task plays a minimal SMTP server: it
        // greets, answers 250 to each command and 354 to DATA, reads the message up to the lone
        // dot, and returns every line it saw.
        var smtp = new TcpListener(IPAddress.Loopback, 0);
        smtp.Start();
        var mail = Task.Run(() =>
        {
            using var client = smtp.AcceptTcpClient();
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            void Say(string s) { var d = Encoding.ASCII.GetBytes(s + "\r\n"); stream.Write(d, 0, d.Length); }
            var text = new StringBuilder();
            Say("220 test");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                text.AppendLine(line);
                if (line.StartsWith("DATA")) { Say("354 go"); while ((line = reader.ReadLine()) != ".") text.AppendLine(line); Say("250 ok"); }
                else if (line.StartsWith("QUIT")) { Say("221 bye"); break; }
                else Say("250 ok");
            }
            return text.ToString();
        });
        site.Sql("update YX_WebInfo set YX_Send = 1, YX_Email_Server = @0", "127.0.0.1:" + ((IPEndPoint)smtp.LocalEndpoint).Port);
        site.Sql("update YX_UserParameter set YX_SenderEmail = 1");
        try
        {
            new Browser().Post("/VipUser/VipReg.aspx?Action=Add", Registration("mailed"));
            // Waits up to 30 seconds for the session. The recipient is vippemail, not vipemail,
            // and the sender is shop@localhost.
            Assert.True(mail.Wait(30000));
            Assert.Contains("RCPT TO:<p@example.com>", mail.Result);
            Assert.Contains("MAIL FROM:<shop@localhost>", mail.Result);
        }
        finally
        {
            site.Sql("update YX_WebInfo set YX_Send = 0, YX_Email_Server = '127.0.0.1'");
            site.Sql("update YX_UserParameter set YX_SenderEmail = 0");
            smtp.Stop();
        }
    }

    [Fact]
    public void MemberCentreShowsTheMenuAndLogsOut()
    {
        // Without a login the member index asks for a new login, and a wrong password also gets an
        // alert.
        Assert.StartsWith("<script>alert('请重新登陆！')", new Browser().Get("/VipUser/Managevip_index.aspx"));
        Assert.StartsWith("<script>alert(", new Browser().Post("/Yx_VipLogin.aspx", Form("username", "nobody", "password", "x")));
        // Both logout buttons are tried, each with a fresh member. Two basket adds of one product
        // show a count of 2, and the button sends the browser to /Default.aspx with the session
        // ended.
        foreach (var button in new[] { "Left1$vipout", "Left1$goout" })
        {
            var (b, _, name) = LoggedIn();
            int product = site.Id("insert into YX_Product (YX_ProductName, YX_ProPrice) values ('Menu', 1)");
            b.Get("/Basket.aspx?YX_ID=" + product);
            b.Get("/Basket.aspx?YX_ID=" + product);
            var page = b.Get("/VipUser/Managevip_index.aspx");
            Assert.Contains("<h2>会员中心</h2>", page);
            Assert.Contains("<font color=red>" + name + "</font>", page);
            Assert.Contains("共有 2件商品", page);
            b.PostBack("/VipUser/Managevip_index.aspx", page, Form(button, "x"));
            Assert.Equal("/Default.aspx", b.LastUrl);
            Assert.StartsWith("<script>alert('请重新登陆！')", b.Get("/VipUser/Yx_VipInfo.aspx"));
        }
    }

    [Fact]
    public void MembersPayTheirRankDiscountAndCanCollect()
    {
        var (b, _, name) = LoggedIn(rank: 2);
        int product = site.Id("insert into YX_Product (YX_ProductName, YX_ProPrice, YX_ProDZ) values ('Ranked', 100, '9.5,9,8.5')");
        var cart = b.Get("/Basket.aspx?YX_ID=" + product);
        // Rank 2 takes the second value of YX_ProDZ, which is 9, so the price of 100 becomes 100 ×
        // 9 / 10 = 90 in both the row and the total.
        Assert.Contains(">9</td><td style=\"background-color:#EBE9ED;\">90</td>", cart);
        Assert.Contains("总计: 90 元", cart);
        // Flag=1 stores the product id in YX_CollID, with the member's name as YX_CollUser.
        Assert.StartsWith("<script>alert('成功收藏！')", b.Get("/ShowProduct.aspx?YX_MID=" + product + "&Flag=1&Proname=Ranked"));
        Assert.Equal(product, site.Id("select YX_CollID from YX_Collection where YX_CollUser=@0 and YX_CollName='Ranked'", name));
    }

    [Fact]
    public void ProfileIsShownAndSavedClean()
    {
        var (b, id, _) = LoggedIn();
        site.Sql("update YX_UserInfo set YX_UserEmail='old@x', YX_UserSex=0 where YX_UserID=@0", id);
        var page = b.Get("/VipUser/Yx_VipInfo.aspx");
        Assert.Contains("<input name=\"vipemail\" value=\"old@x\" />", page);
        Assert.Contains("value='0'  checked='checked'", page);
        var f = new[] { "vipaddr", "vipanswer", "vipborn", "vipemail", "viphome", "vipmobile", "vipmsn", "vippost", "vipqq", "vipquestion", "viptel", "viprealname" }
            .ToDictionary(n => n, n => "a b'\"<" + n + ">");
        f["vipsex"] = "1";
        Assert.StartsWith("<script>alert('操作成功')", b.Post("/VipUser/Yx_VipInfo.aspx?Action=Update", f));
        Assert.Equal("abvipaddr", site.Sql("select YX_UserAddr from YX_UserInfo where YX_UserID=@0", id));
        Assert.Equal("abviprealname", site.Sql("select YX_UserTname from YX_UserInfo where YX_UserID=@0", id));
        Assert.Equal(1, site.Id("select YX_UserSex from YX_UserInfo where YX_UserID=@0", id));
        // The same fields sent by GET change nothing; only a POST saves.
        b.Get("/VipUser/Yx_VipInfo.aspx?Action=Update&" + string.Join("&", f.Keys.Select(k => k + "=byget")));
        Assert.Equal("abvipaddr", site.Sql("select YX_UserAddr from YX_UserInfo where YX_UserID=@0", id));
        // The trigger fails the update for address "refused", and the reply carries the error
        // message without the success alert.
        site.Sql("create trigger refuse_address before update on YX_UserInfo when new.YX_UserAddr = 'refused' begin select raise(abort, 'refused'); end");
        f["vipaddr"] = "refused";
        var refused = b.Post("/VipUser/Yx_VipInfo.aspx?Action=Update", f);
        Assert.Contains("修改用户信息时出错！", refused);
        Assert.DoesNotContain("操作成功", refused);
    }

    [Fact]
    public void ConsigneeIsShownAndSaved()
    {
        var (b, id, _) = LoggedIn(userId: 40000);
        var reply = b.Post("/VipUser/Yx_ProVipInfo.aspx?Action=Update", Form("vippname", "Bob & \"Co\"", "vippemail", "bob@x", "vippaddr", "Road 1", "vipppost", "100", "vipptel", "123"));
        Assert.StartsWith("<script>alert('操作成功')", reply);
        Assert.Equal("Road 1", site.Sql("select YX_ProductAddr from YX_UserInfo where YX_UserID=@0", id));
        // The saved name comes back HTML-encoded, & and quotes included. A GET update leaves the
        // address as it was posted before.
        Assert.Contains("<input name=\"vippname\" value=\"Bob &amp; &quot;Co&quot;\" />", b.Get("/VipUser/Yx_ProVipInfo.aspx"));
        b.Get("/VipUser/Yx_ProVipInfo.aspx?Action=Update&vippaddr=Road+2");
        Assert.Equal("Road 1", site.Sql("select YX_ProductAddr from YX_UserInfo where YX_UserID=@0", id));
    }

    [Fact]
    public void PasswordChangesOnlyWithTheRightOldOne()
    {
        var (b, _, name) = LoggedIn();
        // A wrong old password is refused. After the right one, a second browser logs in with pw2.
        Assert.StartsWith("<script>alert('密码不正确", b.Post("/VipUser/Yx_ModiPass.aspx?Action=Update", Form("oldpassword", "bad", "newpassword", "pw2")));
        Assert.StartsWith("<script>alert('操作成功')", b.Post("/VipUser/Yx_ModiPass.aspx?Action=Update", Form("oldpassword", "pw", "newpassword", "pw2")));
        var again = new Browser();
        again.Post("/Yx_VipLogin.aspx", Form("username", name, "password", "pw2"));
        Assert.Equal("/VipUser/Managevip_index.aspx", again.LastUrl);
    }

    [Fact]
    public void MessagesListAndDeleteOnlyTheMembersOwn()
    {
        var (b, id, _) = LoggedIn();
        // Yx_IsRead 1 shows as read and Yx_Hf 0 as unhandled. The other row belongs to sender id +
        // 1000, which is not this member.
        int mine = site.Id("insert into Yx_Messages (Yx_SendID, Yx_Title, Yx_IsRead, Yx_Hf) values (@0, 'MineRead', 1, 0)", id);
        int other = site.Id("insert into Yx_Messages (Yx_SendID, Yx_Title) values (@0, 'NotMine')", id + 1000);
        var page = b.Get("/VipUser/Yx_Messages.aspx");
        Assert.Contains("MineRead", page);
        Assert.Contains("<font color=red>已阅读</font>", page);
        Assert.Contains("未处理", page);
        Assert.DoesNotContain("NotMine", page);
        // A non-numeric id is rejected. A numeric id of another member's message is ignored, so
        // only the member's own row is deleted.
        Assert.StartsWith("<script>alert('非法操作！')", b.Get("/VipUser/Yx_Messages.aspx?YX_MID=x"));
        b.Get("/VipUser/Yx_Messages.aspx?YX_MID=" + other);
        b.Get("/VipUser/Yx_Messages.aspx?YX_MID=" + mine);
        Assert.Equal(0, site.Id("select count(*) from Yx_Messages where Yx_ID=@0", mine));
        Assert.Equal(1, site.Id("select count(*) from Yx_Messages where Yx_ID=@0", other));
    }

    [Fact]
    public void CollectionsAreListedAndDeleted()
    {
        var (b, _, name) = LoggedIn();
        int product = site.Id("insert into YX_Product (YX_ProductName, YX_BMa, YX_ProPrice) values ('Kept', 'K01', 7.5)");
        int coll = site.Id("insert into YX_Collection (YX_CollUser, YX_CollName, YX_CollID, YX_CollTime) values (@0, 'Kept', @1, '2026-03-04 10:00:00')", name, product);
        var page = b.Get("/VipUser/Yx_VipCollection.aspx");
        // The list shows the product code, the linked name, the price, and only the date part of
        // YX_CollTime.
        foreach (var s in new[] { ">K01<", ">Kept</a>", ">7.5<", ">2026-03-04<" }) Assert.Contains(s, page);
        // DelColl sends the browser back to the Referer and deletes only rows whose YX_CollUser is
        // the logged-in member.
        b.Get("/VipUser/DelColl.aspx?id=" + coll, referer: "/VipUser/Yx_VipCollection.aspx");
        Assert.Equal("/VipUser/Yx_VipCollection.aspx", b.LastUrl);
        Assert.Equal(0, site.Id("select count(*) from YX_Collection where YX_ID=@0", coll));
        int others = site.Id("insert into YX_Collection (YX_CollUser, YX_CollName, YX_CollID) values ('someone', 'Theirs', @0)", product);
        b.Get("/VipUser/DelColl.aspx?id=" + others, referer: "/VipUser/Yx_VipCollection.aspx");
        Assert.Equal(1, site.Id("select count(*) from YX_Collection where YX_ID=@0", others));
    }

    [Fact]
    public void OrdersAreListedAndShown()
    {
        var (b, _, name) = LoggedIn();
        // O-open has YX_Ok 0 and is left out of the list. The other two are listed newest first,
        // labelled by YX_OrderStart 0 or 1.
        site.Sql("insert into YX_OrderForm (YX_OrderFormID, YX_OrderUser, YX_OrderDate, YX_RGoodsUser, YX_SumPrice, YX_Ok, YX_OrderStart) values "
            + "('O-old', @0, '2026-01-01', 'Carl', 99.5, 1, 1), ('O-new', @0, '2026-02-01', 'Carl', 5, 1, 0), ('O-open', @0, '2026-03-01', 'Carl', 1, 0, 0)", name);
        site.Sql("insert into YX_Shoping (YX_OrderID, YX_ProBianMa, YX_ProName, YX_OrderProNum) values ('O-old', 'B01', 'Boxed', 2)");
        var list = b.Get("/VipUser/Yx_VipOder.aspx");
        Assert.Matches("O-new.*未处理.*O-old.*已处理", Regex.Replace(list, "\\s+", " "));
        Assert.DoesNotContain("O-open", list);
        var order = b.Get("/VipUser/Yx_OderSearch.aspx?type=1&id=O-old");
        // The detail shows the consignee, the total with two decimals (99.5 shown as 99.50), and
        // the line items.
        foreach (var s in new[] { ">O-old<", ">Carl<", ">99.50<", ">Boxed<", ">B01<" }) Assert.Contains(s, order);
        Assert.StartsWith("<script>alert('无此订单号", b.Get("/VipUser/Yx_OderSearch.aspx?type=1&id=nope"));
        // With no type and no id, the page writes an empty body.
        Assert.Equal("", b.Get("/VipUser/Yx_OderSearch.aspx"));
    }
}
