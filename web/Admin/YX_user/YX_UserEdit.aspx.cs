/*
 * Shows one member's YX_UserInfo record, chosen by the YX_MID query value, in editable fields and
 * writes the edited values back. On first load, UserShowBind fills the fields and keeps the stored
 * password hash in passwd; Page_Load then reopens the connection to list the member ranks.
 * modiinfo_Click1 strips characters from each text field with ClearInputString, hashes a new
 * password if one was typed, and runs a parameterized UPDATE keyed by YX_MID. All of these share
 * the Exsql connection, opening and closing it around each use.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

using System.Data.SqlClient;
using ChangeHope;
public partial class Admin_YX_user_YX_UserEdit : System.Web.UI.Page
{
    /// <summary>
    /// Set only by UserShowBind on first load; on postback the new page instance starts it at ""
    /// again.
    /// </summary>
    string passwd = "";
    private YX_sql Exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // UserShowBind's reader closes the connection when it is closed, which is why the rank
            // query below opens it again.
            UserShowBind(Request.QueryString["YX_MID"]);
            //会员等级
            Exsql.Open();
            try
            {
                string sql = "select * from YX_UserRank";
                SqlCommand dbcmd = new SqlCommand(sql, Exsql.con);
                SqlDataAdapter adpt = new SqlDataAdapter();
                adpt.SelectCommand = dbcmd;
                DataSet ds = new DataSet();
                adpt.Fill(ds, "ListTab");
                DropDownList1.DataSource = ds;
                DropDownList1.DataTextField = "YX_Rankname";
                DropDownList1.DataValueField = "YX_ID";

                // Takes rank rows to come back in YX_ID order starting at 1, so YX_Rank=3 selects
                // index 2. A missing YX_Rank converts to 0, which gives -1.
                DropDownList1.SelectedIndex = Convert.ToInt16(Request.QueryString["YX_Rank"]) - 1;

                DropDownList1.DataBind();
            }
            finally
            {
                Exsql.Close();
            }
        }
    }

    /// <summary>
    /// Fills the form from the row whose YX_UserID equals userId; an id with no row redirects to
    /// the site's default page.
    /// </summary>
    protected void UserShowBind(string userId)
    {
        //连接到数据库并打开
        try
        {
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br>" + ex.Message);
        }

        string sql0 = "SELECT * FROM YX_UserInfo WHERE YX_UserID=@YX_UserID";
        SqlCommand dbcmd0 = new SqlCommand(sql0, Exsql.con);
        dbcmd0.Parameters.AddWithValue("@YX_UserID", userId);
        SqlDataReader dbrd0 = null;
        try
        {
            // CommandBehavior.CloseConnection ties the connection to the reader, so dbrd0.Close at
            // the end also closes Exsql's connection.
            dbrd0 = dbcmd0.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception ex)
        {
            Response.Write("读取用户信息时出错！<br>" + ex.Message);
            Exsql.Close();
            // Response.End stops the page here, so the Read below never runs with a null reader.
            Response.End();
        }

        if (dbrd0.Read())
        {
            Label1.Text = dbrd0["YX_User"].ToString();

            passwd = dbrd0["YX_UserPassWd"].ToString();
 
            vipaddr.Text = dbrd0["YX_UserAddr"].ToString();
            vipanswer.Text = dbrd0["YX_UserAnswer"].ToString();
            vipborn.Text = dbrd0["YX_UserBrithday"].ToString();
            vipemail.Text = dbrd0["YX_UserEmail"].ToString();
            viphome.Text = dbrd0["YX_UserHttp"].ToString();
            vipmobile.Text = dbrd0["YX_Mobel"].ToString();
            vipmsn.Text = dbrd0["YX_UserMSN"].ToString();
            vippost.Text = dbrd0["YX_UserCode"].ToString();
            JF.Text = dbrd0["YX_JF"].ToString();
            vipqq.Text = dbrd0["YX_UserQQ"].ToString();
            vipquestion.Text = dbrd0["YX_UserPwdQuestion"].ToString();
            // The stored sex value is used as the list index: 0 selects the first item and 1 the
            // second.
            vipsex.SelectedIndex = Convert.ToInt32(dbrd0["YX_UserSex"].ToString());
            viptel.Text = dbrd0["YX_UserTel"].ToString();
            viprealname.Text = dbrd0["YX_UserTname"].ToString();
            TextBox1.Text = dbrd0["YX_Contract"].ToString();
            Label2.Text = "";
        }
        else
        {
            Response.Redirect("~/Default.aspx");
        }
        dbrd0.Close();
    }
    #region 过虑特殊符号
    /// <summary>
    /// Trims the input, cuts it to maxlength, then drops spaces, double quotes, angle brackets and
    /// single quotes; every other character, including ! and =, passes through. Example: " a
    /// b&lt;c&gt;'d " gives "abcd". Null or empty input returns "".
    /// </summary>
    private string ClearInputString(string inputstring, int maxlength)
    {
        StringBuilder retVal = new StringBuilder();

        //如果不为空进行过虑
        if (inputstring != null && inputstring != String.Empty)
        {
            inputstring = inputstring.Trim();

            //如果长度大于允许的最大长度就截取之
            if (inputstring.Length > maxlength)
                inputstring = inputstring.Substring(0, maxlength);

            //逐个检查构成字符是否合法，组合成新的字符串
            for (int i = 0; i < inputstring.Length; i++)
            {
                switch (inputstring[i])
                {
                    case ' ': retVal.Append(""); break;
                    case '\"': retVal.Append(""); break;
                    case '>': retVal.Append(""); break;
                    case '<': retVal.Append(""); break;
                    case '!': retVal.Append(inputstring[i]); break;
                    case '=': retVal.Append(inputstring[i]); break;
                    default: retVal.Append(inputstring[i]); break;
                }
            }

            //特殊的关键字过虑
            retVal.Replace("'", "");
        }

        return retVal.ToString();
    }
    #endregion

    protected void modiinfo_Click1(object sender, EventArgs e)//完成数据采集修改
    {
        string md = "";

        // Passing the untrimmed length as maxlength means the trimmed text is never cut. On this
        // postback passwd is "", so a blank or all-space entry leaves md empty and the password
        // column is left out of the UPDATE below.
        if (ClearInputString(this.vippassword.Text.ToString(), this.vippassword.Text.ToString().Length) != "")
        {
            // The cleaned text is hashed to an MD5 hex string; any spaces removed by
            // ClearInputString are not part of the hash.
            md = FormsAuthentication.HashPasswordForStoringInConfigFile(ClearInputString(this.vippassword.Text.ToString(), this.vippassword.Text.ToString().Length), "md5");
        }
        else
        {
            md = passwd;
        }
        String YX_ID = "";
        if (Request.QueryString["YX_MID"] != null)
        {
            YX_ID = Request.QueryString["YX_MID"];
        }

        //连接到数据库并打开
        try
        {
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！" + ex.Message);
        }
        String sql = "UPDATE YX_UserInfo SET YX_UserAddr=@YX_UserAddr";
        // The SET clause and its parameter are added under the same test, so they stay in step:
        // when md is empty, neither appears.
        if (md != "")
        {
            sql = sql + ",YX_UserPassWd=@YX_UserPassWd";
        }
        sql = sql + ",YX_UserRank=@YX_UserRank" +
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
                               ",YX_JF=@YX_JF" +
                               ",YX_Contract=@YX_Contract" +
                               "  where YX_UserID=@YX_UserID";
        SqlCommand dbcmd = new SqlCommand(sql, Exsql.con);
        dbcmd.Parameters.AddWithValue("@YX_UserAddr", ClearInputString(vipaddr.Text.ToString(), vipaddr.Text.Length));
        if (md != "")
        {
            dbcmd.Parameters.AddWithValue("@YX_UserPassWd", md);
        }
        // The rank value is the YX_ID of the row chosen in the rank list.
        dbcmd.Parameters.AddWithValue("@YX_UserRank", DropDownList1.SelectedValue.ToString());
        dbcmd.Parameters.AddWithValue("@YX_UserAnswer", ClearInputString(vipanswer.Text.ToString(), vipanswer.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserBrithday", ClearInputString(vipborn.Text.ToString(), vipborn.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserEmail", ClearInputString(vipemail.Text.ToString(), vipemail.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserHttp", ClearInputString(viphome.Text.ToString(), viphome.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_Mobel", ClearInputString(vipmobile.Text.ToString(), vipmobile.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserMSN", ClearInputString(vipmsn.Text.ToString(), vipmsn.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserCode", ClearInputString(vippost.Text.ToString(), vippost.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserQQ", ClearInputString(vipqq.Text.ToString(), vipqq.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserPwdQuestion", ClearInputString(vipquestion.Text.ToString(), vipquestion.Text.Length));
        // For a list control, Text returns the selected value.
        dbcmd.Parameters.AddWithValue("@YX_UserSex", ClearInputString(vipsex.Text.ToString(), vipsex.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserTel", ClearInputString(viptel.Text.ToString(), viptel.Text.Length));
        dbcmd.Parameters.AddWithValue("@YX_UserTname", ClearInputString(viprealname.Text.ToString(), viprealname.Text.Length));
        // JF must be a whole number within Int16 range (-32768 to 32767); otherwise Convert throws
        // here, before the UPDATE runs.
        dbcmd.Parameters.AddWithValue("@YX_JF", Convert.ToInt16(JF.Text));
        // The contract text goes through ChangeHope_fc.newstr instead of ClearInputString.
        dbcmd.Parameters.AddWithValue("@YX_Contract", ChangeHope_fc.newstr(TextBox1.Text));
        // The row key is the raw YX_MID value, the same one UserShowBind used to load the form.
        dbcmd.Parameters.AddWithValue("@YX_UserID", Request.QueryString["YX_MID"]);
        try
        {
            // On failure the error is written to the page, the connection is closed, and the
            // success message is not shown.
            dbcmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            Response.Write("修改用户信息时出错！<br>" + ex.Message);
            Exsql.Close();
            return;
        }
        Exsql.Close();
        Label2.Text = "<b><font color=red>修改信息成功!</font></b>";
    }
}
