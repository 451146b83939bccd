/*
 * Lets a logged-in member view and edit the default consignee details stored on their YX_UserInfo
 * row: name, address, email, postcode and phone. On a POST with Action=Update, Update writes the
 * form fields to that row before anything is read. ProInfoShowBind then loads the row into the
 * public fields. Those fields are HTML-encoded into the "Yx_ProVipInfo" template, which is written
 * to the response. Each method opens and closes the shared YX_sql connection on its own.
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

public partial class VipUser_Yx_ProVipInfo : System.Web.UI.Page
{
    ////定义变量；
    YX_sql Exsql = new YX_sql();
    /// <summary>
    /// ProInfoShowBind overwrites these starting values when the user's row is found.
    /// </summary>
    public string consignee = "1";
    public string consigneeAddr = "1";
    public string consigneeEmail = "1";
    public string consigneePost = "";
    public string consigneeTel = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["userid"] == null)  //判断用户是否登陆
        {
            Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
            Response.End();
        }

        if (this.Page.IsPostBack == false)
        {
            // The update runs only when both the Action value and the POST method match, so a
            // plain link carrying Action=Update changes nothing.
            if (Request["Action"] == "Update" && Request.HttpMethod == "POST")
            {
                Update();
            }
            // This runs after Update, so the form shows the values that were just saved.
            ProInfoShowBind(Session["userid"].ToString()); //绑定收货人的信息

            string strResult = "";	//取得模版	
            StringBuilder sbHtml = new StringBuilder();	//存储最终输出结果	
            ChangeHope.ChangeHope_CMS YX = new ChangeHope.ChangeHope_CMS();
            strResult = YX.GetMob("Yx_ProVipInfo", YX.TemplateID());	//取得Mob模板

            strResult = YX.GetUserTag(strResult);		//取得自定义标签内容
            strResult = YX.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
            strResult = YX.GetStaticTag(strResult);		//取得静态标签内容
            strResult = YX.GetStaticTag(strResult);
            sbHtml.Append(strResult);
            // Each value is HTML-encoded before substitution, so characters such as < or & in
            // stored details display as text.
            sbHtml.Replace("{$Hope_ProUserName$}", HttpUtility.HtmlEncode(consignee));
            sbHtml.Replace("{$Hope_ProUserEmail$}", HttpUtility.HtmlEncode(consigneeEmail));
            sbHtml.Replace("{$Hope_ProUserAddr$}", HttpUtility.HtmlEncode(consigneeAddr));
            sbHtml.Replace("{$Hope_ProUserPost$}", HttpUtility.HtmlEncode(consigneePost));
            sbHtml.Replace("{$Hope_ProUserTel$}", HttpUtility.HtmlEncode(consigneeTel));
            sbHtml.Replace("{$Hope_Skin$}", YX.SitSkinName());
            Response.Write(sbHtml.ToString());
        }
    }

    protected void Update()
    {

        // The user id comes from the session rather than the form, which ties the update to the
        // logged-in member. Convert.ToInt32 also means the value concatenated into the WHERE
        // clause is a number.
        int userId = Convert.ToInt32(Session["userid"]);

        try
        {
            Exsql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败！<br>" + e.Message);
        }
        string usql = "UPDATE YX_UserInfo SET YX_ProductAddr=@YX_ProductAddr,YX_ProductEmail=@YX_ProductEmail,YX_ProductCode=@YX_ProductCode,YX_ProductTel=@YX_ProductTel,YX_ProductPerson=@YX_ProductPerson where YX_UserID=" + userId + "";
        SqlCommand ucmd = new SqlCommand(usql, Exsql.con);
        ucmd.Parameters.Add(new SqlParameter("@YX_ProductAddr", SqlDbType.VarChar, 50));
        ucmd.Parameters.Add(new SqlParameter("@YX_ProductEmail", SqlDbType.VarChar, 50));
        ucmd.Parameters.Add(new SqlParameter("@YX_ProductCode", SqlDbType.VarChar, 50));
        ucmd.Parameters.Add(new SqlParameter("@YX_ProductTel", SqlDbType.VarChar, 50));
        ucmd.Parameters.Add(new SqlParameter("YX_ProductPerson", SqlDbType.VarChar, 50));

        // Values are assigned by position, so their order must match the five Add calls above:
        // address, email, postcode, phone, person. Each parameter is VarChar of size 50, so longer
        // strings are cut to 50 characters when sent.
        ucmd.Parameters[0].Value = Request["vippaddr"];
        ucmd.Parameters[1].Value = Request["vippemail"];
        ucmd.Parameters[2].Value = Request["vipppost"];
        ucmd.Parameters[3].Value = Request["vipptel"];
        ucmd.Parameters[4].Value = Request["vippname"];
        ucmd.ExecuteNonQuery();
        Exsql.Close();

        ChangeHope.ChangeHope_fc.Show_Msg("操作成功", "Yx_ProVipInfo.aspx");

    }

    /// <summary>
    /// Reads the consignee columns for the given user id and redirects home when no row exists. The
    /// reader is opened with CloseConnection, so closing it also releases the connection.
    /// </summary>
    protected void ProInfoShowBind(string userId)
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
        Ecmd.Parameters.AddWithValue("@YX_UserID", userId);
        SqlDataReader Edr = null;

        try
        {
            Edr = Ecmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception e)
        {
            Response.Write("查询用户信息时出错！<br>" + e.Message);
            Exsql.Close();
            // Response.End stops the request after a failed query, so the null reader below is
            // never reached.
            Response.End();
        }

        if (Edr.Read())
        {
            consignee = Edr["YX_ProductPerson"].ToString();
            consigneeAddr = Edr["YX_ProductAddr"].ToString();
            consigneeEmail = Edr["YX_ProductEmail"].ToString();
            consigneePost = Edr["YX_ProductCode"].ToString();
            consigneeTel = Edr["YX_ProductTel"].ToString();
        }
        else
        {
            Edr.Close();
            Response.Redirect("~/Default.aspx");
        }
        Edr.Close();
    }

    /// <summary>
    /// Trims the input and cuts it to maxlength. It then drops spaces, double quotes and angle
    /// brackets, and finally removes single quotes; null or empty input returns "". Example: "
    /// O'Neil &lt;a&gt; " is trimmed to "O'Neil &lt;a&gt;", loses the space and brackets to give
    /// "O'Neila", then loses the quote to give "ONeila".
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
            result = result.Replace("'", "");
        }
        return result.ToString();
    }
}
