/*
 * Lets a signed-in member change their password. On a non-postback request, Page_Load requires
 * Session["userid"]. When Action is "Update", it calls Update before rendering the "Yx_ModiPass"
 * template. Update hashes the submitted old and new passwords with MD5 and reads the stored hash
 * for the session's user. Only when the old hash matches does it call ModifyPassword, which writes
 * the new hash and then shows a success message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DrabeTra;
using System.Text;
public partial class VipUser_Yx_ModiPass : System.Web.UI.Page
{
     YX_sql Exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        // All work happens only when IsPostBack is false, so the update is driven by the Action
        // value in the request.
        if (!IsPostBack)
        {
            if (Session["userid"] == null)
            {
                Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
                Response.End();
                return;
            }

            if (Request["Action"] == "Update")
            {

                Update();
            }

            string reHtml = "";
            StringBuilder strhtml = new StringBuilder();
            DrabeTra_CMS OBJ = new DrabeTra_CMS();
            reHtml = OBJ.GetMob("Yx_ModiPass", OBJ.TemplateID());
            reHtml = OBJ.GetUserTag(reHtml);
            reHtml = OBJ.ReplaceHtmlTag(reHtml);
            reHtml = OBJ.GetStaticTag(reHtml);

            reHtml = OBJ.GetStaticTag(reHtml);

            strhtml.Append(reHtml);
            strhtml.Replace("{$Hope_Skin$}", OBJ.SitSkinName());
            Response.Write(strhtml.ToString());
        }
    }

    /// <summary>
    /// 更新会员密码
    /// </summary>
    protected void Update()
    {
        int flag = 0;
        string password = "";
        try
        {
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br>"+ex.Message);
        }
        // Both submitted values are hashed with MD5 into uppercase hexadecimal text; a missing
        // field makes the hashing throw ArgumentNullException.
        string newpassword = FormsAuthentication.HashPasswordForStoringInConfigFile(Request["newpassword"], "md5");

        string md5oldpass = FormsAuthentication.HashPasswordForStoringInConfigFile(Request["oldpassword"], "md5");

        string strsql = "SELECT * FROM YX_UserInfo WHERE YX_UserID=@YX_UserID";
        SqlCommand cmd = new SqlCommand(strsql, Exsql.con);
        cmd.Parameters.AddWithValue("@YX_UserID", Session["userid"].ToString());
        SqlDataReader dr = null;
        try
        {
            // CloseConnection makes dr.Close below also close Exsql's connection, which is why
            // ModifyPassword opens it again.
            dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception ex)
        {
            Response.Write("查询用户信息时出错！<br>"+ex.Message);
            Exsql.Close();
            Response.End();
        }
        // flag records whether a row exists for the userid. With no row, nothing is changed and no
        // message is shown.
        if (dr.Read())
        {
            flag = 1;
            password = dr["YX_UserPassWd"].ToString();
        }
        dr.Close();
        if (flag == 1)
        {
            // The comparison is exact, case-sensitive string equality with the stored
            // YX_UserPassWd text.
            if (md5oldpass == password)
            {
                ModifyPassword(newpassword);
            }
            else
            {
                DrabeTra_fc.Show_Msg("密码不正确，请从新输入");

            }
        }
        
    }

    /// <summary>
    /// 修改登录帐户的密码
    /// </summary>
    /// <param name="passWord">密码</param>
    private void ModifyPassword(string passWord)
    {
         try
            {
                // The connection was closed by the reader in Update, so it must be reopened before
                // the UPDATE.
                Exsql.Open();
            }
         catch (Exception ex)
            {
              Response.Write("数据库连接失败！<br>"+ex.Message);
            }
         string strsql = "UPDATE YX_UserInfo SET YX_UserPassWd=@YX_UserPassWd WHERE YX_UserID=@YX_UserID";
         SqlCommand cmd = new SqlCommand(strsql, Exsql.con);
         // With no size given, the parameter's size is taken from the assigned value's length.
         cmd.Parameters.Add(new SqlParameter("@YX_UserPassWd", SqlDbType.VarChar));
         cmd.Parameters[0].Value = passWord;
         cmd.Parameters.AddWithValue("@YX_UserID", Session["userid"].ToString());
         try
         {
             cmd.ExecuteNonQuery();
         }
         finally
         {
             // Exsql is closed and disposed even if the update throws, and the success message is
             // reached only when ExecuteNonQuery returned.
             Exsql.Close();
             Exsql.Dispose();
         }
        DrabeTra_fc.Show_Msg("操作成功","Yx_ModiPass.aspx");
    }
    /// <summary>
    /// 过滤用户输入的非法字符
    /// </summary>
    /// <param name="inputstring">要过滤的字符</param>
    private string ClearInputString(string inputstring, int maxlength)
    {
        // Gives an empty string for null or empty input. Otherwise it trims the input, cuts it to
        // maxlength, drops spaces, double quotes, < and >, and finally removes single quotes. For
        // example, "a<b>=c!" becomes "ab=c!".
        StringBuilder retval = new StringBuilder();

        // Validate the string
        if ((inputstring != null) && (inputstring != string.Empty))
        {
            inputstring = inputstring.Trim();

            if (inputstring.Length > maxlength)
            {
                inputstring = inputstring.Substring(0, maxlength);
            }

            for (int i = 0; i < inputstring.Length; i++)
            {
                switch (inputstring[i])
                {
                    case ' ':
                        retval.Append("");
                        break;

                    case '"':
                        retval.Append("");
                        break;

                    case '>':
                        retval.Append("");
                        break;

                    case '<':
                        retval.Append("");
                        break;

                    case '=':
                        retval.Append(inputstring[i]);
                        break;

                    case '!':
                        retval.Append(inputstring[i]);
                        break;

                    default:
                        retval.Append(inputstring[i]);
                        break;
                }
            }

            retval.Replace("'", "");
        }
        return retval.ToString();
    }
}
