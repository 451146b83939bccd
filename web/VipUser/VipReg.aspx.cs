/*
 * Handles member sign-up. Every request first checks the registration switch in YX_UserParameter.
 * When the request carries Action=Add, it runs Reg and then renders the "VipReg" template. Reg
 * rejects a name that IsAgain already finds. Otherwise VipReg inserts the YX_UserInfo row from
 * request fields cleaned by ClearInputString, and SendEmail sends a welcome mail when both mail
 * switches read "1". IsAgain, VipReg and SendEmail share the page's single Exsql connection, and
 * each opens it itself; Page_Load's finally closes it after Reg returns or leaves by redirect.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using DrabeTra;
using DrabeTraEmail;
public partial class VipUser_VipReg : System.Web.UI.Page
{
  protected void Page_Load(object sender, EventArgs e)
    {

        // Only the settings row with YX_ID 1 is read, and a YX_UserReg value of 0 turns
        // registration off.
        string strsql = "Select * from YX_UserParameter where YX_ID=1";
        YX_sql sql = new YX_sql();
        sql.Open();
        SqlDataReader dr = sql.Re_dr(strsql);
        try
        {
            if (dr.Read())
            {
                if (Convert.ToInt16(dr["YX_UserReg"]) == 0)
                {
                    // Server.Transfer ends this page's execution, so when registration is off
                    // neither Reg nor the template rendering below runs; the finally block still
                    // closes the reader and both connections.
                    Server.Transfer("~/Default.aspx");
                }
            }
            // Registration runs only when the Action value in the request equals "Add"; any other
            // request just renders the form.
            if(Request["Action"]=="Add")
            Reg();
        }
        finally
        {
            // The finally releases the reader and also the shared Exsql connection that IsAgain or
            // VipReg may have left open, including when Reg leaves through Response.Redirect.
            dr.Close();
            dr.Dispose();
            Exsql.Close();
            sql.Close();
        }

            string reHtml = "";
            StringBuilder strhtml = new StringBuilder();
            DrabeTra_CMS OBJ = new DrabeTra_CMS();
            // The "VipReg" markup for the current template ID goes through the user-tag, HTML-tag
            // and static-tag replacements in turn before it is copied into the builder.
            reHtml = OBJ.GetMob("VipReg", OBJ.TemplateID());
            reHtml = OBJ.GetUserTag(reHtml);
            reHtml = OBJ.ReplaceHtmlTag(reHtml);
            reHtml = OBJ.GetStaticTag(reHtml);

            reHtml = OBJ.GetStaticTag(reHtml);
           
            strhtml.Append(reHtml);
            // The skin placeholder is replaced on the builder, and it is the builder's text that
            // is written to the response.
            strhtml.Replace("{$Hope_Skin$}", OBJ.SitSkinName());
            reHtml = OBJ.ReplaceHtmlTag(reHtml);
            Response.Write(strhtml.ToString());

    }
    
    /// <summary>
    /// Set from REMOTE_ADDR in VipReg just before it is stored as YX_LoginIP.
    /// </summary>
    private string ipaddr = "";
    /// <summary>
    /// One instance per page request, shared by IsAgain, VipReg and SendEmail, which each call Open
    /// themselves.
    /// </summary>
    YX_sql Exsql = new YX_sql();
    protected void regnobtn_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Default.aspx");
    }
    /// <summary>
    /// 判断注册的用户名是否已经被检查过了
    /// </summary>
    /// <param name="userName">用户名</param>
    /// <returns>如果有同名用户存在则值为：真，否则为假</returns>
    protected bool IsAgain(string userName)
    {
        bool end = false;
        try
        {
            // If the connection fails, the message is written and Response.End stops the request,
            // so the query below never runs without an open connection.
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br>"+ex.Message);
            Response.End();
        }
        // The name is bound as a parameter and compared by the database's own rules. Any returned
        // row counts as a duplicate, so two existing rows with that name still give true.
        SqlDataAdapter da = new SqlDataAdapter("select * from YX_UserInfo where YX_User=@YX_User", Exsql.con);
        da.SelectCommand.Parameters.AddWithValue("@YX_User", userName);
        DataSet Again = new DataSet();
        da.Fill(Again, "tab3");
        DataTable sdt1 = Again.Tables["tab3"];
        if (sdt1.Rows.Count > 0)
        {
            end = true;
        }
        else
        {
            end = false;
        }
        return end;
    }
    
    /// <summary>
    /// 注册时向数据库中添加一个新记录
    /// </summary>
    protected void VipReg()
    {
        // Every field read in this method must be present in the request, because .Length is taken
        // on the raw value before ClearInputString sees it; a missing field throws
        // NullReferenceException.
        ClearInputString(Request["vipname"], Request["vipname"].Length);

        ipaddr = Request.ServerVariables["REMOTE_ADDR"];

        try
        {

            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br>"+ex.Message);
        }
        int adcheckinfo = 0;
        // Retint returns the setting as text, and Convert.ToInt16 turns it into the YX_SHE value
        // for the new user; non-numeric text throws FormatException.
        adcheckinfo = Convert.ToInt16(SolsaLio_DB.Retint("Select YX_UserVer from YX_UserParameter where YX_ID=1"));

        // The password is cleaned, passed through DrabeTra_fc.newstr, then hashed with MD5 into
        // uppercase hexadecimal text. Cleaning removes spaces, quotes and angle brackets, so "a b"
        // is hashed as if it were "ab" before newstr.
        string password = FormsAuthentication.HashPasswordForStoringInConfigFile(DrabeTra_fc.newstr(ClearInputString(Request["vippassword"], Request["vippassword"].Length)), "md5");
        // The twenty-two columns pair with the named parameters in the same order as the VALUES
        // list.
        string strinser = "insert into YX_UserInfo([YX_User],YX_UserPassWd,YX_UserTname,YX_UserPwdQuestion,YX_UserAnswer,YX_UserEmail,YX_UserTel,YX_Mobel,YX_UserAddr,YX_UserCode,YX_UserSex,YX_UserBrithday,YX_UserMSN,YX_UserQQ,YX_UserHttp,YX_ProductPerson,YX_ProductEmail,YX_ProductTel,YX_ProductCode,YX_ProductAddr,YX_LoginIP,YX_SHE)values(@YX_User,@YX_UserPassWd,@YX_UserTname,@YX_UserPwdQuestion,@YX_UserAnswer,@YX_UserEmail,@YX_UserTel,@YX_Mobel,@YX_UserAddr,@YX_UserCode,@YX_UserSex,@YX_UserBrithday,@YX_UserMSN,@YX_UserQQ,@YX_UserHttp,@YX_ProductPerson,@YX_ProductEmail,@YX_ProductTel,@YX_ProductCode,@YX_ProductAddr,@YX_LoginIP,@YX_SHE)";
        SqlCommand objinster = new SqlCommand(strinser, Exsql.con);
        // Each text field is cleaned with its own raw length as the limit. Trim never lengthens
        // the string, so it is never truncated: "  bob " has limit 6, trims to "bob" of length 3,
        // and stays whole.
        objinster.Parameters.AddWithValue("@YX_User", ClearInputString(Request["vipname"], Request["vipname"].Length));
        objinster.Parameters.AddWithValue("@YX_UserPassWd", password);
        objinster.Parameters.AddWithValue("@YX_UserTname", ClearInputString(Request["viprealname"], Request["viprealname"].Length));
        objinster.Parameters.AddWithValue("@YX_UserPwdQuestion", ClearInputString(Request["vipquestion"], Request["vipquestion"].Length));
        objinster.Parameters.AddWithValue("@YX_UserAnswer", ClearInputString(Request["vipanswer"], Request["vipanswer"].Length));
        objinster.Parameters.AddWithValue("@YX_UserEmail", ClearInputString(Request["vipemail"], Request["vipemail"].Length));
        objinster.Parameters.AddWithValue("@YX_UserTel", ClearInputString(Request["viptel"], Request["viptel"].Length));
        objinster.Parameters.AddWithValue("@YX_Mobel", ClearInputString(Request["vipmobile"], Request["vipmobile"].Length));
        objinster.Parameters.AddWithValue("@YX_UserAddr", ClearInputString(Request["vipaddr"], Request["vipaddr"].Length));
        objinster.Parameters.AddWithValue("@YX_UserCode", ClearInputString(Request["vippost"], Request["vippost"].Length));
        objinster.Parameters.AddWithValue("@YX_UserSex", ClearInputString(Request["vipsex"], Request["vipsex"].Length));
        objinster.Parameters.AddWithValue("@YX_UserBrithday", ClearInputString(Request["vipborn"], Request["vipborn"].Length));
        objinster.Parameters.AddWithValue("@YX_UserMSN", ClearInputString(Request["vipmsn"], Request["vipmsn"].Length));
        objinster.Parameters.AddWithValue("@YX_UserQQ", ClearInputString(Request["vipqq"], Request["vipqq"].Length));
        objinster.Parameters.AddWithValue("@YX_UserHttp", ClearInputString(Request["viphome"], Request["viphome"].Length));
        objinster.Parameters.AddWithValue("@YX_ProductPerson", ClearInputString(Request["vippname"], Request["vippname"].Length));
        objinster.Parameters.AddWithValue("@YX_ProductEmail", ClearInputString(Request["vippemail"], Request["vippemail"].Length));
        objinster.Parameters.AddWithValue("@YX_ProductTel", ClearInputString(Request["vipptel"], Request["vipptel"].Length));
        objinster.Parameters.AddWithValue("@YX_ProductCode", ClearInputString(Request["vipppost"], Request["vipppost"].Length));
        objinster.Parameters.AddWithValue("@YX_ProductAddr", ClearInputString(Request["vippaddr"], Request["vippaddr"].Length));
        // The IP goes through the same cleaning, which removes no characters from an ordinary
        // dotted or colon-separated address.
        objinster.Parameters.AddWithValue("@YX_LoginIP", ClearInputString(ipaddr, ipaddr.Length));

        //根据设置判断是否为校验用户，默认不校验
        objinster.Parameters.AddWithValue("@YX_SHE", adcheckinfo);
        try
        {
            // A failed insert writes the error and ends the request, so Reg never reaches its
            // redirect; Exsql stays open until Page_Load's finally.
            objinster.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Response.Write("用户注册时出错！<br>"+ex.Message);
            Response.End();
        }
        Exsql.Close();
    }
    /// <summary>
    /// 发送邮箱到客户的邮箱
    /// </summary>
    private void SendEmail()
    {
        
        try
        {
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br> "+ex.Message);
        }



        // Only the first row of YX_WebInfo is read, and it supplies both the SMTP settings and the
        // site name and URL used in the text.
        string strsql = "Select YX_Email,YX_Email_Server,YX_Email_User,YX_Email_Pwd,YX_Send,YX_WebName,YX_WebUrl from YX_WebInfo";
        SqlCommand cmd = new SqlCommand(strsql, Exsql.con);
        SqlDataReader dr = null;
        try
        {
            // CommandBehavior.CloseConnection ties Exsql's connection to the reader, so dr.Close
            // at the end also closes the connection.
            dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception ex)
        {
            Response.Write("发送email时数据库查询出错！<br>"+ex.Message);
            Exsql.Close();
            return;
        }
        // YX_Send is checked again here after Reg's check. An empty value, which is what DBNull
        // gives through ToString, makes Convert.ToInt32 throw FormatException.
        if (dr.Read() && Convert.ToInt32(dr["YX_Send"].ToString()) == 1)
        {
            SolsaLio_DB sysDb = new SolsaLio_DB();
            string fromName = dr["YX_Email"].ToString();
            string senderName = sysDb.System_Title();
            string toName = Request["vipemail"];
            string ToEmail = Request["vippemail"];
            string smtpserver = dr["YX_Email_Server"].ToString();
            string uname = dr["YX_Email_User"].ToString();
            string pwd = dr["YX_Email_Pwd"].ToString();
            // The subject and HTML body are built from YX_WebName and YX_WebUrl, and the URL is
            // placed unquoted in each href.
            string InfoCaption = "你已成功注册为" + dr["YX_WebName"].ToString() + "的会员！";
            string InfoContent = "欢迎你注册<a href=" + dr["YX_WebUrl"].ToString() + " target='_blank'>" + dr["YX_WebName"].ToString() +"</"+"a>!" + "你已成功注册为<a href=" + dr["YX_WebUrl"].ToString() + " target='_blank'>" + dr["YX_WebName"].ToString() + "</"+"a>的会员！" + "你可以在本商城购物享受会员的优惠价格等....." + "<br>";
            // The mail text is sent with the gb2312 code page name passed to DrabeTraSendMail.
            string codePage = "gb2312";
            try
            {
                SendEmail se= new SendEmail();
                // Any exception from sending is swallowed, so a mail failure never stops the
                // registration from redirecting to the success page.
                se.DrabeTraSendMail(fromName, senderName, codePage, toName, ToEmail, smtpserver, uname, pwd, InfoCaption, InfoContent);
            }
            catch{ }
        } 
        dr.Close();
        dr.Dispose();
    }

    #region 注册实现方法

    /// <summary>
    /// 处理注册信息
    /// </summary>
    protected void Reg()
    {
        // The duplicate check uses the same cleaned name that VipReg stores, so "bob ", "b ob" and
        // "bob" all collide as "bob".
        if (!IsAgain(ClearInputString(Request["vipname"], Request["vipname"].Length)))
        {
            string vstr = ClearInputString(Request["vipname"], Request["vipname"].Length);
            //将新添加的会员记录添加到会员表里
            VipReg();
            //取发送邮件的开关
            string send1 = "select YX_Send from YX_WebInfo";
            // Both switches are read as text and must each equal "1" exactly, so a value such as
            // "01" disables the mail.
            string send = SolsaLio_DB.Retint(send1);

            string sendEmail = "select YX_SenderEmail from YX_UserParameter";
            string sendSenderEmail = SolsaLio_DB.Retint(sendEmail);

            if (sendSenderEmail == "1" && send == "1")
            {

                SendEmail();
            }
            // The cleaned name goes into the success URL without URL encoding. Response.Redirect
            // ends the request, so Page_Load does not render the form after a successful
            // registration.
            Response.Redirect("../success.aspx?vipstr=" + vstr);
            return;

     }
    else
    {
    // On a duplicate name the message is shown, and Page_Load then renders the registration form
    // again.
    DrabeTra_fc.Show_Msg("提示：对不起！你所注册用户名已经被使用，请你换一个用户名!");
    }
}
   
    /// <summary>
    /// 过滤用户输入的非法字符
    /// </summary>
    /// <param name="inputstring">要过滤的字符</param>
    private string ClearInputString(string inputstring, int maxlength)
    {
        // Null or empty input gives an empty string. Otherwise the input is trimmed and cut to
        // maxlength, then spaces, double quotes, < and > are dropped, and single quotes are
        // removed at the end. Example: "  O'Neil <b> " trims to "O'Neil <b>", loses the space and
        // brackets to become "O'Neilb", then becomes "ONeilb".
        StringBuilder retval = new StringBuilder();

        // Validate the string
        if ((inputstring != null) && (inputstring != string.Empty))
        {
            inputstring = inputstring.Trim();

            // The limit is compared after Trim. A negative maxlength makes Substring throw
            // ArgumentOutOfRangeException for any non-empty input.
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

                    // The = and ! cases keep the character exactly as the default case does.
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

    /// <summary>
    /// 向社区的用户表中插入记录
    /// </summary>
    /// <returns>insertbbs为1则表示插入成功；反之为－1</returns>
    private int insert_bbs()
    {
        try
        {
            Exsql.Open();
            string lastip = Request.ServerVariables["REMOTE_ADDR"];
            // The password goes through the same cleaning, newstr and MD5 steps as VipReg, and is
            // stored in uppercase below.
            string mdpassword = FormsAuthentication.HashPasswordForStoringInConfigFile(DrabeTra_fc.newstr(ClearInputString(Request["vippassword"], Request["vippassword"].Length)), "md5");
            string strInsert = "insert into bbs_user (name,password,sex,email,face,roleid,power,experience,lastip,islock,money,lasttime,jointime,isactivated) values (@name,@password,@sex,@email,@face,@roleid,@power,@experience,@lastip,@islock,@money,@lasttime,@jointime,@isactivated)";
            SqlCommand objinster = new SqlCommand(strInsert, Exsql.con);
            //添加参数
            objinster.Parameters.Add(new SqlParameter("@name", SqlDbType.VarChar, 50));
            objinster.Parameters.Add(new SqlParameter("@password", SqlDbType.VarChar, 50));
            objinster.Parameters.Add(new SqlParameter("@sex", SqlDbType.Int));
            objinster.Parameters.Add(new SqlParameter("@email", SqlDbType.VarChar, 50));
            objinster.Parameters.Add(new SqlParameter("@face", SqlDbType.VarChar, 50));
            objinster.Parameters.Add(new SqlParameter("@roleid", SqlDbType.Int));
            objinster.Parameters.Add(new SqlParameter("@power", SqlDbType.Int));
            objinster.Parameters.Add(new SqlParameter("@experience", SqlDbType.Int));
            objinster.Parameters.Add(new SqlParameter("@lastip", SqlDbType.VarChar, 50));
            objinster.Parameters.Add(new SqlParameter("@islock", SqlDbType.Int));
            objinster.Parameters.Add(new SqlParameter("@money", SqlDbType.Int));
            objinster.Parameters.Add(new SqlParameter("@lasttime", SqlDbType.DateTime));
            objinster.Parameters.Add(new SqlParameter("@jointime", SqlDbType.DateTime));
            objinster.Parameters.Add(new SqlParameter("@isactivated", SqlDbType.Int));
            //指定参数的值
            objinster.Parameters[0].Value = Request["vipname"];
            objinster.Parameters[1].Value = mdpassword.ToUpper();
            // Convert.ToInt16 throws FormatException for non-numeric text in vipsex and gives 0
            // when the field is missing.
            objinster.Parameters[2].Value = Convert.ToInt16(Request["vipsex"]);
            objinster.Parameters[3].Value = Request["vippemail"];
            // A new forum user starts with a fixed face image, role 0, power 1, experience 10,
            // money 10, unlocked and activated. Both timestamps are set to the server's local
            // time.
            objinster.Parameters[4].Value = "userface/1.gif";
            objinster.Parameters[5].Value = 0;
            objinster.Parameters[6].Value = 1;
            objinster.Parameters[7].Value = 10;
            objinster.Parameters[8].Value = lastip;
            objinster.Parameters[9].Value = 0;
            objinster.Parameters[10].Value = 10;
            objinster.Parameters[11].Value = DateTime.Now;
            objinster.Parameters[12].Value = DateTime.Now;
            objinster.Parameters[13].Value = 1;
            objinster.ExecuteNonQuery();
            return 1;
        }
        catch (Exception ex)
        {
            // Any failure writes the message with "ss" appended and ends the request; the finally
            // closes Exsql on both paths.
            Response.Write(ex.Message + "ss");
            Response.End();
            return -1;
        }
        finally
        {
            Exsql.Close();
        }
    }
    #endregion

}
