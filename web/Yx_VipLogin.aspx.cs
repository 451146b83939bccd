/*
 * Signs a member in by matching the posted user name and the hash of the cleaned password against
 * YX_UserInfo. On a match the user's id, name and rank go into Session before a redirect to the
 * member centre; otherwise an alert sends the browser back.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web.Security;
using ChangeHope;

/// <summary>
/// 会员登录：密码的 MD5 与 YX_UserInfo 相符时写入会员中心所读的 Session。
/// </summary>
public partial class Yx_VipLogin : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A request with no posted username only shows the form.
        if (Request.Form["username"] == null)
            return;
        YX_sql db = new YX_sql();
        SqlCommand cmd = new SqlCommand("select * from YX_UserInfo where YX_User=@YX_User and YX_UserPassWd=@YX_UserPassWd", db.con);
        cmd.Parameters.AddWithValue("@YX_User", Request.Form["username"]);
        // 与注册时保存的形式相同：去掉首尾空白、空格、引号和尖括号（VipReg.ClearInputString）后再处理
        string password = Regex.Replace((Request.Form["password"] ?? "").Trim(), "[ \"'<>]", "");
        // HTML encoding comes before hashing, so a password with & is hashed as &amp;; changing
        // the cleaning, the encoding or their order changes the hash, and existing passwords stop
        // matching.
        cmd.Parameters.AddWithValue("@YX_UserPassWd", FormsAuthentication.HashPasswordForStoringInConfigFile(ChangeHope_fc.newstr(password), "md5"));
        db.Open();
        SqlDataReader dr = cmd.ExecuteReader();
        bool found = dr.Read();
        if (found)
        {
            Session["userid"] = dr["YX_UserID"];
            Session["username"] = dr["YX_User"].ToString();
            Session["userrank"] = dr["YX_UserRank"];
        }
        dr.Close();
        // Reader and connection are closed before Redirect, because Redirect ends the response.
        db.Close();
        if (found)
            Response.Redirect("VipUser/Managevip_index.aspx");
        else
            ChangeHope_fc.Show_Msg("用户名或密码错误！");
    }
}
