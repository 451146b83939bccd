/*
 * Shows and stores visitor comments for the product given by YX_MID. On a first request with
 * flag=Add, InsertPingLun saves the posted form fields and writes a script that reloads the page.
 * Whenever YX_MID is present, it is checked as a number, the product name and comment list are
 * read, and the comments fill the "Pinglun" template; without it the visitor is redirected to the
 * product list. Each database method opens and closes the shared Exsql connection itself, so they
 * must run one after another.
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

public partial class Pinglun : System.Web.UI.Page
{
    YX_sql Exsql = new ChangeHope.YX_sql();
    /// <summary>
    /// Product id from the query string, read when the page object is built; null when absent.
    /// </summary>
    public string id = System.Web.HttpContext.Current.Request.QueryString["YX_MID"];
    /// <summary>
    /// Filled by BindProName; the page output takes the shown name from the YX_ProName query value
    /// instead.
    /// </summary>
    public string proname = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The insert runs before the numeric check on YX_MID further down.
            if (Request.QueryString["flag"] == "Add")
            {
                InsertPingLun(id);
            }
            // The flag value is HTML-encoded before being echoed.
            Response.Write(HttpUtility.HtmlEncode(Request.QueryString["flag"]));
        }
        
        if (Request.QueryString["YX_MID"] != null)
        {
            // The id is checked as a number before any query uses it.
            ChangeHope_fc.Check_num(Request.QueryString["YX_MID"]);
            BindPingLun(Request.QueryString["YX_MID"]);
            BindProName(Request.QueryString["YX_MID"]);
            string html = "";
            ChangeHope_CMS CMS_Str = new ChangeHope_CMS();
            StringBuilder str_build = new StringBuilder();
            html = CMS_Str.GetMob("Pinglun",CMS_Str.TemplateID());
            html = CMS_Str.GetUserTag(html);
            html = CMS_Str.ReplaceHtmlTag(html);
            html = CMS_Str.GetStaticTag(html);
            html = html.Replace("{$Hope_Show_ProName$}", HttpUtility.HtmlEncode(HttpContext.Current.Request.QueryString["YX_ProName"]));
            // The comment list is substituted here, and the id is HTML-encoded on the next line.
            html = html.Replace("{$Hope_ProPingLun$}", BindPingLun(id));
            html = html.Replace("{$Hope_Show_ProID$}", HttpUtility.HtmlEncode(id));
            str_build.Append(html);
            str_build.Replace("{$Hope_Skin$}", CMS_Str.SitSkinName());
            Response.Write(str_build.ToString());
        }
        else
        {
            Response.Redirect("Productlist_1.aspx");
        }
        
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        
    }

    /// <summary>
    /// Connection and query errors are written to the response and execution continues; proname
    /// stays empty when no row matches.
    /// </summary>
    private void BindProName(string id)
    {
        try
        {
            Exsql.Open();
        }
        catch (Exception E)
        {
            Response.Write("数据库连接时出错!" + E.Message);
        }

        string sql;
        sql = "select YX_ProductName from YX_Product where YX_ID=@YX_ID";
        SqlCommand Exsqlcom;
        Exsqlcom = new SqlCommand(sql, Exsql.con);
        Exsqlcom.Parameters.Add(new SqlParameter("@YX_ID", SqlDbType.VarChar, 50));
        // A null id is sent as DBNull, so the query matches no rows.
        Exsqlcom.Parameters[0].Value = (object)id ?? DBNull.Value;
        SqlDataReader Dr = null;
        try
        {
            Dr = Exsqlcom.ExecuteReader();
        }
        catch (Exception E)
        {
            Response.Write("查询产品时出错!" + E.Message);
        }
        if (Dr != null && Dr.Read() == true)
        {
            proname = Dr[0].ToString();
        }
        if (Dr != null)
        {
            Dr.Close();
        }
        Exsql.Close();
    }
    //绑定商品评论
    private string BindPingLun(string id)
    {
        // Builds one small HTML table per comment, numbered from 1, with the time, content, email
        // and score HTML-encoded.
        string Str_PingLun = "";
        try
        {
            Exsql.Open();
        }
        catch (Exception E)
        {
            Response.Write("数据库连接时出错！" + E.Message);
        }
        string sql;
        sql = "SELECT * FROM Yx_PingLun WHERE YX_MID=@YX_MID";
         SqlDataReader Dr = null;
        SqlCommand Exsqlcom;
        Exsqlcom = new SqlCommand(sql, Exsql.con);
        Exsqlcom.Parameters.Add(new SqlParameter("@YX_MID", SqlDbType.VarChar, 50));
        Exsqlcom.Parameters[0].Value = (object)id ?? DBNull.Value;
        try
        {
            Dr = Exsqlcom.ExecuteReader();
            int j = 1;
            while (Dr.Read())
            {
                Str_PingLun = Str_PingLun + "<table border=0 width=100% cellpadding=0 cellspacing=0 ><tr><td width=80 align=right height=25 style='word-break:break-all'><font color=#6699cc>" + j + ".网友评论：</font></td><td align=left style='word-break:break-all'>" + HttpUtility.HtmlEncode(Dr["Yx_Time"].ToString()) + "&nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(Dr["Yx_Content"].ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;Email：" + HttpUtility.HtmlEncode(Dr["Yx_Email"].ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;评分：" + HttpUtility.HtmlEncode(Dr["Yx_Number"].ToString()) + "分</td></tr><tr><td align=right bgcolor=WhiteSmoke height=25><font color=#6699cc>店主回复：</font></td><td style='word-break:break-all' align=left bgcolor=WhiteSmoke><font color=#999999>" + Dr["Yx_Reply"].ToString() + "</font></td></tr></table>";
                j++;
            } 
            // If j is still 1, no row was read, so a no-comments message replaces the empty
            // string; if the query throws, an empty string is returned after the error text.
            if (j == 1)
            {
                Str_PingLun = "<font color=#6699cc>暂无任何评论！</font>";
            }
        }
        catch (Exception E)
        {
            Response.Write("查询商品评论时出错！" + E.Message);
        }
        if (Dr != null)
        {
            Dr.Close();
        }
        Exsql.Close();
        return Str_PingLun;
    }
    //添加评论
    private void InsertPingLun(string id)
    {
        try
        {
            Exsql.Open();
        }
        catch (Exception E)
        {
            Response.Write("数据库连接失败！" + E.Message);
        }
        string sql;
        // Stores the posted fields pname, pemail, pnumber and pcontent, together with YX_MID and
        // YX_ProName, as one comment row.
        sql = "INSERT INTO Yx_PingLun(Yx_UserName,Yx_Email,Yx_Number,Yx_Content,YX_MID,Yx_ProName) VALUES(@Yx_UserName,@Yx_Email,@Yx_Number,@Yx_Content,@YX_MID,@Yx_ProName)";
        SqlCommand Exsqlcom;
        Exsqlcom = new SqlCommand(sql, Exsql.con);
        Exsqlcom.Parameters.Add(new SqlParameter("@Yx_UserName", SqlDbType.VarChar, 50));
        Exsqlcom.Parameters.Add(new SqlParameter("@Yx_Email", SqlDbType.VarChar, 50));
        Exsqlcom.Parameters.Add(new SqlParameter("@Yx_Number", SqlDbType.VarChar, 10));
        Exsqlcom.Parameters.Add(new SqlParameter("@Yx_Content", SqlDbType.VarChar, 500));
        Exsqlcom.Parameters.Add(new SqlParameter("@YX_MID", SqlDbType.VarChar, 10));
        Exsqlcom.Parameters.Add(new SqlParameter("@Yx_ProName", SqlDbType.VarChar, 50));
        // Parameters are set by position, so this order must match the Add calls above.
        Exsqlcom.Parameters[0].Value = Request["pname"];
        Exsqlcom.Parameters[1].Value = Request["pemail"];
        Exsqlcom.Parameters[2].Value = Request["pnumber"];
        Exsqlcom.Parameters[3].Value = Request["pcontent"];
        Exsqlcom.Parameters[4].Value = Request["YX_MID"];
        Exsqlcom.Parameters[5].Value = Request["YX_ProName"];
        
        try
        {
            Exsqlcom.ExecuteNonQuery();
            // On success an alert is shown and the browser reloads the page for the same product,
            // with the id URL-encoded.
            Response.Write("<script>alert('商品评论发表成功！谢谢你发表的评论！');location.href='Pinglun.aspx?YX_MID=" + HttpUtility.UrlEncode(Request.QueryString["YX_MID"].ToString()) + "';</script>");
        }
        catch (Exception E)
        {
            Response.Write("添加商品评论是出错！" + E.Message);
        }
        Exsql.Close();
    }
    //表单验证
    private string ClearInputString(string inputstring, int maxlength)
    {
        // Trims the input, cuts it to maxlength, then drops double quotes, angle brackets, spaces
        // and single quotes, so the result can be shorter than maxlength; null or empty input
        // gives "". E.g. ' a<b> "c" ' → 'abc'.
        StringBuilder retstr = new StringBuilder();
        if (inputstring != null && inputstring != String.Empty)
        {
            inputstring = inputstring.Trim();
            if (inputstring.Length > maxlength)
                inputstring = inputstring.Substring(0, maxlength);
            for (int i = 0; i < inputstring.Length; i++)
            {
                switch (inputstring[i])
                {
                    case '"':
                        retstr.Append("");
                        break;
                    case '>':
                        retstr.Append("");
                        break;
                    case '<':
                        retstr.Append("");
                        break;
                    case ' ':
                        retstr.Append("");
                        break;
                    default:
                        retstr.Append(inputstring[i]);
                        break;
                }
            }
            retstr.Replace("'", "");
        }
        return retstr.ToString();
    }
}
