/*
 * Shows and saves a logged-in member's profile held in YX_UserInfo: contact details, birthday,
 * sex, and the security question and answer. A first GET runs InfoShowBind, which loads the row
 * into the public fields and builds the sex radio buttons. The page then fills the "Yx_VipInfo"
 * template's placeholders and writes the result out. A POST with Action=Update runs Update
 * instead. Update cleans every form field with ClearInputString and writes them back through a
 * parameterized update keyed on the session's user id. Each of those methods opens and closes the
 * shared YX_sql connection.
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
using ChangeHope;
using System.Text;

public partial class VipUser_Yx_VipInfo : System.Web.UI.Page
{
    /// <summary>
    /// Sex code read from YX_UserSex. A value of 1 checks the male radio button, and any other
    /// value checks the female one.
    /// </summary>
    public int userSex;
    //定义相应的字符串变量；


    ////定义变量；
    public string userAddr = "";
    public string userAnswer = "";
    public string userBirthday = "";
    public string userEmail = "";
    public string userHttp = "";
    public string userMobile = "";
    public string userMsn = "";
    public string userPost = "";
    public string userQQ = "";
    public string userQuestion = "";
    public string userTel = "";
    public string userTname = "";
    /// <summary>
    /// InfoShowBind builds this radio-button markup, which replaces {$Hope_UserSex$}.
    /// </summary>
    public string sexRadios = "";
    YX_sql Exsql = new YX_sql();				//实例化数据公共类		

    protected void Page_Load(object sender, EventArgs e)
    {

        if (Session["userid"] == null)  //判断用户是否登陆
        {
            Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
            Response.End();
        }

        if (this.Page.IsPostBack == false)
        {
            // When Update runs, no template is rendered here. The response holds only Update's
            // success message or error text.
            if (Request["Action"] == "Update" && Request.HttpMethod == "POST")
            {
                Update();
            }
            else
            {

                // This call must come before the replacements below, because they read the fields
                // it fills.
                InfoShowBind();

                string strResult = "";	//取得模版	
                StringBuilder sbHtml = new StringBuilder();	//存储最终输出结果	
                ChangeHope.ChangeHope_CMS YX = new ChangeHope.ChangeHope_CMS();
                strResult = YX.GetMob("Yx_VipInfo", YX.TemplateID());	//取得Mob模板

                strResult = YX.GetUserTag(strResult);		//取得自定义标签内容
                strResult = YX.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
                strResult = YX.GetStaticTag(strResult);		//取得静态标签内容
                strResult = YX.GetStaticTag(strResult);		//各种内容
                sbHtml.Append(strResult);
                // StringBuilder.Replace changes every occurrence of a placeholder, and a
                // placeholder the template lacks is simply ignored.
                sbHtml.Replace("{$Hope_UserWebSit$}", userHttp);
                sbHtml.Replace("{$Hope_UserEmail$}", userEmail);
                sbHtml.Replace("{$Hope_UserTName$}", userTname);
                sbHtml.Replace("{$Hope_UserBirthday$}", userBirthday);
                sbHtml.Replace("{$Hope_UserAddr$}", userAddr);
                sbHtml.Replace("{$Hope_UserPost$}", userPost);
                sbHtml.Replace("{$Hope_UserMovePhoto$}", userMobile);
                sbHtml.Replace("{$Hope_UserTel$}", userTel);
                sbHtml.Replace("{$Hope_UserQQ$}", userQQ);
                sbHtml.Replace("{$Hope_UserMSN$}", userMsn);
                sbHtml.Replace("{$Hope_UserSex$}", sexRadios);
                sbHtml.Replace("{$Hope_UserAnswer$}", userAnswer);
                sbHtml.Replace("{$Hope_UserQuestion$}", userQuestion);
                sbHtml.Replace("{$Hope_Skin$}", YX.SitSkinName());

                strResult = YX.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
                Response.Write(sbHtml.ToString());
            }
        }
    }


    protected void InfoShowBind()
    {

        try
        {
            Exsql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败！<br>" + e.Message);
        }

        string Esql = "SELECT * FROM YX_UserInfo WHERE YX_UserID=@YX_UserID";
        SqlCommand Ecmd = new SqlCommand(Esql, Exsql.con);
        Ecmd.Parameters.AddWithValue("@YX_UserID", Session["userid"].ToString());
        SqlDataReader Edr = null;

        try
        {
            Edr = Ecmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception e)
        {
            Response.Write("读取用户信息时出错！<br>" + e.Message);
            Exsql.Close();
            // Ending the request here means the null reader below is not used after a failed
            // query.
            Response.End();
        }

        if (Edr.Read())
        {
            userAddr = Edr["YX_UserAddr"].ToString();
            userAnswer = Edr["YX_UserAnswer"].ToString();
            userBirthday = Edr["YX_UserBrithday"].ToString();
            userEmail = Edr["YX_UserEmail"].ToString();
            userHttp = Edr["YX_UserHttp"].ToString();
            userMobile = Edr["YX_Mobel"].ToString();
            userMsn = Edr["YX_UserMSN"].ToString();
            userPost = Edr["YX_UserCode"].ToString();
            userQQ = Edr["YX_UserQQ"].ToString();
            userQuestion = Edr["YX_UserPwdQuestion"].ToString();
            // The value passes through ToString, so a NULL column becomes an empty string and
            // makes Convert.ToInt32 throw.
            userSex = Convert.ToInt32(Edr["YX_UserSex"].ToString());
            userTel = Edr["YX_UserTel"].ToString();
            userTname = Edr["YX_UserTname"].ToString();

            //1为男0为女
            if (userSex == 1)
            {
                // Both radio buttons share the name vipsex, so the browser submits only the
                // checked one's value, 0 or 1. Update then stores that value in YX_UserSex.
                sexRadios = "<table id='vipsex' border='0' style='width:150px;'><tr><td><input id='vipsex' type='radio' name='vipsex' value='0' />	<label for='vipsex_0'>女</label></td><td><input id='vipsex' type='radio' name='vipsex' value='1' checked='checked' /><label for='vipsex_1'>男</label></td></tr></table>";
            }
            else
            {
                sexRadios = "<table id='vipsex' border='0' style='width:150px;'><tr><td><input id='vipsex' type='radio' name='vipsex' value='0'  checked='checked' />	<label for='vipsex_0'>女</label></td><td><input id='vipsex' type='radio' name='vipsex' value='1' /><label for='vipsex_1'>男</label></td></tr></table>";
            }
        }
        else
        {
            Edr.Close();
            // If no row matches the session's user id, the visitor is sent to the home page.
            Response.Redirect("~/Default.aspx");
        }
        Edr.Close();
    }

    protected void Update()
    {
        string userId = Session["userid"].ToString();
        try
        {
            Exsql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败！" + e.Message);
        }
        string usql;
        usql = "UPDATE YX_UserInfo SET " +
                 "YX_UserAddr=@YX_UserAddr" +
                 ",YX_UserAnswer=@YX_UserAnswer" +
                 ",YX_UserBrithday=@YX_UserBrithday" +
                 ",YX_UserEmail=@YX_UserEmail" +
                 ",YX_UserHttp=@YX_UserHttp" +
                 ",YX_Mobel=@YX_Mobel" +
                 ",YX_UserMSN=@YX_UserMSN" +
                 ",YX_UserCode=@YX_UserCode" +
                 ",YX_UserQQ=@YX_UserQQ" +
                 ",YX_UserPwdQuestion=@YX_UserPwdQuestion" +
                 ",YX_UserSex=@YX_UserSex" +
                 ",YX_UserTel=@YX_UserTel" +
                 ",YX_UserTname=@YX_UserTname" +
                 "  where YX_UserID=@YX_UserID";

        SqlCommand ucmd = new SqlCommand(usql, Exsql.con);
        // Each field's own length is passed as maxlength, so nothing is cut for length and only
        // the character removal applies. The .Length call also requires every field to be present
        // in the post, because a missing field is null.
        ucmd.Parameters.AddWithValue("@YX_UserAddr", ClearInputString(Request["vipaddr"], Request["vipaddr"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserAnswer", ClearInputString(Request["vipanswer"], Request["vipanswer"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserBrithday", ClearInputString(Request["vipborn"], Request["vipborn"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserEmail", ClearInputString(Request["vipemail"], Request["vipemail"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserHttp", ClearInputString(Request["viphome"], Request["viphome"].Length));
        ucmd.Parameters.AddWithValue("@YX_Mobel", ClearInputString(Request["vipmobile"], Request["vipmobile"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserMSN", ClearInputString(Request["vipmsn"], Request["vipmsn"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserCode", ClearInputString(Request["vippost"], Request["vippost"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserQQ", ClearInputString(Request["vipqq"], Request["vipqq"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserPwdQuestion", ClearInputString(Request["vipquestion"], Request["vipquestion"].Length));
        // The sex value goes through the same cleaning, so the radios' "0" or "1" passes through
        // unchanged.
        ucmd.Parameters.AddWithValue("@YX_UserSex", ClearInputString(Request["vipsex"], Request["vipsex"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserTel", ClearInputString(Request["viptel"], Request["viptel"].Length));
        ucmd.Parameters.AddWithValue("@YX_UserTname", ClearInputString(Request["viprealname"], Request["viprealname"].Length));
        // The WHERE key comes from the session, which ties the update to the logged-in member.
        ucmd.Parameters.AddWithValue("@YX_UserID", userId);
        try
        {
            ucmd.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            // On failure the error text is written and the success message below is skipped.
            Response.Write("修改用户信息时出错！<br>" + e.Message);
            Exsql.Close();
            return;
        }
        Exsql.Close();


        ChangeHope.ChangeHope_fc.Show_Msg("操作成功", "Yx_VipInfo.aspx");
    }

    /// <summary>
    /// Trims the input, cuts it to maxlength, and drops spaces, double quotes and angle brackets
    /// one character at a time. It then removes single quotes from the result; null or empty input
    /// returns "". Example: " a b&lt;c&gt;'d " becomes "a b&lt;c&gt;'d", then "abc'd", then "abcd".
    /// Inner spaces go too, so "12 Main St" is stored as "12MainSt".
    /// </summary>
    private string ClearInputString(string inputstring, int maxlength)
    {
        StringBuilder result = new StringBuilder();
        if (inputstring != null && inputstring != string.Empty)
        {
            inputstring = inputstring.Trim();
            if (inputstring.Length > maxlength)
                inputstring = inputstring.Substring(0, maxlength);
            for (int i = 0; i < inputstring.Length; i++)
            {
                switch (inputstring[i])
                {
                    case ' ':
                        result.Append(""); break;
                    case '"':
                        result.Append(""); break;
                    case '>':
                        result.Append(""); break;
                    case '<':
                        result.Append(""); break;
                    case '!':
                        result.Append(inputstring[i]); break;
                    case '=':
                        result.Append(inputstring[i]); break;
                    default:
                        result.Append(inputstring[i]); break;

                }


            }
            // Quotes are removed after truncation, so the result can be shorter than maxlength.
            result = result.Replace("'", "");
        }
        return result.ToString();
    }
}
