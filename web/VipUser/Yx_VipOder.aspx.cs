/*
 * Lists the logged-in member's orders whose YX_Ok flag is 1, newest first, inside the "Yx_VipOder"
 * CMS template. Page_Load checks the session username, renders the template and substitutes the
 * rows that OderBind builds. OderBind fills a DataSet from YX_OrderForm and emits one table row
 * per order. Each row uses IsR for the status text and links the order id to Yx_OderSearch.aspx
 * with type=1. IsPay builds an online-payment link when the YX_Onlinepayment switch is on.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using ChangeHope;
using System.Text;

public partial class VipUser_Yx_VipOder : System.Web.UI.Page
{

    ////定义变量；
    YX_sql Exsql = new YX_sql();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["username"] == null)  //判断用户是否登陆
        {
            // Here the alert sends the visitor to the login page instead of the home page.
            Response.Write("<script>alert('请重新登陆！');location.href='../Yx_VipLogin.aspx';</script>");
            Response.End();
        }

        if (Session["username"] != null)
        {
            string strResult = "";	//取得模版	
            StringBuilder sbHtml = new StringBuilder();	//存储最终输出结果	
            ChangeHope.ChangeHope_CMS YX = new ChangeHope.ChangeHope_CMS();
            strResult = YX.GetMob("Yx_VipOder", YX.TemplateID());	//取得Mob模板

            strResult = YX.GetUserTag(strResult);		//取得自定义标签内容
            strResult = YX.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
            strResult = YX.GetStaticTag(strResult);		//取得静态标签内容
            strResult = YX.GetStaticTag(strResult);
            sbHtml.Append(strResult);
            sbHtml.Replace("{$Hope_UserOrder$}", OderBind(Session["username"].ToString()));
            sbHtml.Replace("{$Hope_Skin$}", YX.SitSkinName());

            Response.Write(sbHtml.ToString());
        }
    }

    protected string OderBind(string userName)  //订单绑定根据用户名
    {

        string ProHtml = "";
        try
        {
            Exsql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败!" + e.Message);
        }


        string Esql = "SELECT * FROM YX_OrderForm WHERE YX_OrderUser=@YX_OrderUser and YX_Ok=1 ORDER BY YX_OrderDate DESC";
        try
        {
            // Fill leaves an already open connection open, so the finally block is what closes it.
            SqlDataAdapter Eda = new SqlDataAdapter(Esql, Exsql.con);
            Eda.SelectCommand.Parameters.AddWithValue("@YX_OrderUser", userName);
            DataSet Eds = new DataSet();//创建DataSet() 
            Eda.Fill(Eds, "TempHtml");//填充DataSet，表名为TempHtml 
            DataTable NodeTable = Eds.Tables["TempHtml"];
            for (int i = 0; i < NodeTable.Rows.Count; i++)
            {
                DataRow Par = NodeTable.Rows[i];

                // The order id appears both as text and in the detail link, where type=1 is what
                // makes Yx_OderSearch render the order. The total is written as stored, without
                // the two-decimal formatting used on the detail page.
                ProHtml = ProHtml + "<tr height=\"25px\"> <td align='Center'>" + Par["YX_OrderFormID"].ToString() + "</td> <td align='center'>" + Par["YX_OrderDate"].ToString() + "</td><td align='center'>" + IsR(Convert.ToInt32(Par["YX_OrderStart"])) + "</td>  <td align='center'>" + Par["YX_SumPrice"] + "</td><td align='center'><a href='Yx_OderSearch.aspx?type=1&id=" + Par["YX_OrderFormID"].ToString() + "'>查看</a>&nbsp;";

                ProHtml += "</td> </tr>";


            }
        }
        catch (Exception e)
        {
            Response.Write("数据绑定定单信息时出错！" + e.Message);

        }
        finally
        {
            Exsql.Close();
        }
        // When the member has no confirmed orders or the query fails, the result is an empty
        // string and the placeholder stays blank.
        return ProHtml;
    }

    /// <summary>
    /// A status of 1 is shown in red as processed, and any other value as unprocessed.
    /// </summary>
    public string IsR(int num)  //判断是否发货
    {
        string u = "";
        if (num == 1)
        {
            u = "<font color=red>已处理</font>";
        }
        else
        {
            u = "未处理";
        }
        return u;
    }


    /// <summary>
    /// Maps the Post code to a carrier name: 1 is EMS, 2 is POST, 3 is EXPRESS, and any other code
    /// leaves it empty. It then reads the YX_HankOk value from the first row. It returns a
    /// StandardPay link carrying name, price and carrier only when that value is 1 and num is not
    /// 1; otherwise it returns "". Example: num 0 and Post 3 with the switch on give a link with
    /// proPost=EXPRESS.
    /// </summary>
    public string IsPay(int num, string pname, string pprice, string pfee, int Post)//判断是否在线支付
    {
        string u = "";
        switch (Post.ToString())
        {
            case "1":       //1EMS 2平邮 3快递
                u = "EMS";
                break;
            case "2":
                u = "POST";
                break;
            case "3":
                u = "EXPRESS";
                break;
        }

        string result = "";
        Exsql.Open();
        string EsqlPay = "select YX_HankOk from YX_Onlinepayment";	//定义查询语句	
        SqlDataReader Epdr = Exsql.Re_dr(EsqlPay);
        int isOk = 0;
        if (Epdr.Read() == true)	//判断是否返回记录
        {
            isOk = Convert.ToInt16(Epdr[0]);
        }
        Epdr.Close();

        //** 在线支付
        if (isOk == 1)
        {
            if (num == 1)
            {
                result = "";
            }
            else
            {
                result = "<a href='../StandardPay.aspx?proName=" + pname + "&proPrice=" + pprice + "&proPost=" + u + "' target='_blank'>在线支付</a>";
            }
        }
        else
        {
            result = "";
        }
        return result;
    }

    /// <summary>
    /// Trims the input, cuts it to maxlength, drops spaces, double quotes and angle brackets, then
    /// removes single quotes. Example: "&lt;b&gt;hi&lt;/b&gt;" becomes "bhi/b".
    /// </summary>
    private string ClearInputString(string inputstring, int maxlength)  //文本框检测是否危险字符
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
