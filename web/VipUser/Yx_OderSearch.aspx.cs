/*
 * Shows the detail page for one of the logged-in member's orders, chosen by the id query value
 * when type is 1. Page_Load builds the "Yx_OrderSearch" CMS template. BindOrder then fills the
 * public order fields from YX_OrderForm, and OderShowBind builds an HTML table of the order's
 * goods from YX_Shoping. Both methods open and close the same YX_sql connection, so they must run
 * one after the other. Finally the template placeholders are replaced with those fields and the
 * table, and the page is written directly to the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ChangeHope;
using System.Data.SqlClient;
using System.Text;

public partial class VipUser_Yx_OderSearch : System.Web.UI.Page
{
    /// <summary>
    /// Shared connection helper. BindOrder and OderShowBind each open and close it, so neither may
    /// leave it open when the other starts.
    /// </summary>
    YX_sql Exc_sql = new YX_sql();

    /// <summary>
    /// BindOrder fills these order fields, which are then substituted into the template. They stay
    /// empty when no matching order is found.
    /// </summary>
    public string orderFormId = "";
    public string orderDate = "";
    public string orderUser = "";
    public string consigneeEmail = "";
    public string consigneeTel = "";
    public string consignee = "";
    public string consigneeAddr = "";
    public string consigneePost = "";
    public string delivery = "";
    public string sumPrice = "";
    public string sumWB = "";
    protected void Page_Load(object sender, EventArgs e)
    {




        // With no username, the script alert sends the browser home and Response.End stops the
        // page. Later reads of Session["username"] can therefore rely on it being set.
        if (Session["username"] == null)
        {
            Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
            Response.End();
        }


        if (this.Page.IsPostBack == false)
        {
            // Any other query, such as a missing id or a different type, writes nothing and leaves
            // an empty response.
            if (Request.QueryString["type"] == "1" && Request.QueryString["id"] != null)
            {

                string strResult = "";	//取得模版	
                StringBuilder sbHtml = new StringBuilder();	//存储最终输出结果	
                ChangeHope.ChangeHope_CMS xs = new ChangeHope.ChangeHope_CMS();
                strResult = xs.GetMob("Yx_OrderSearch", xs.TemplateID());	//取得Mob模板

                strResult = xs.GetUserTag(strResult);		//取得自定义标签内容
                strResult = xs.ReplaceHtmlTag(strResult);	//检查是否有没替换的标签(包括HTML标签)
                strResult = xs.GetStaticTag(strResult);		//取得静态标签内容
                strResult = xs.GetStaticTag(strResult);     //各标签内容 绑定会员信息模板
                sbHtml.Append(strResult);



                // This call must come before the replacements below, because they read the fields
                // it sets.
                BindOrder(Session["username"].ToString(), Request.QueryString["id"]);  //绑定会员信息


                sbHtml.Replace("{$Hope_SiteUserOrderID$}", orderFormId);  //订单号
                sbHtml.Replace("{$Hope_SiteUserOrderIDTime$}", orderDate);   //下单时间
                sbHtml.Replace("{$Hope_SiteUser$}", orderUser); //会员号
                sbHtml.Replace("{$Hope_SiteProSHR$}", consignee); //收货人
                sbHtml.Replace("{$Hope_SiteProShrEmail$}", consigneeEmail); //收货人E-Mail
                sbHtml.Replace("{$Hope_SiteProShrTel$}", consigneeTel);//收货人电话
                sbHtml.Replace("{$Hope_SiteProAddr$}", consigneeAddr); //快递地址
                sbHtml.Replace("{$Hope_SiteProCode$}", consigneePost); //邮政编码
                sbHtml.Replace("{$Hope_SiteProVoit$}", delivery);//配送方式
                // This placeholder receives sumPrice, the order total that BindOrder formats with
                // two decimals.
                sbHtml.Replace("{$Hope_SiteProMany$}", sumPrice); //支付方式
                sbHtml.Replace("{$Hope_SiteOrderPro$}", OderShowBind(Request.QueryString["id"])); //绑定购物车

                sbHtml.Replace("{$Hope_Skin$}", xs.SitSkinName());

                Response.Write(sbHtml.ToString());
            }
        }
    }

    /// <summary>
    /// Looks up the order by both owner and order id. An id that belongs to another member finds no
    /// row, so the not-found message is shown instead of the details.
    /// </summary>
    private void BindOrder(string userName, string orderId)  //绑定会员的基本信息
    {

        try
        {
            Exc_sql.Open();
        }
        catch (Exception e)
        {
            Response.Write("打开数据库是出错！" + e.Message);
            Response.End();
        }

        SqlDataReader OrderFormSearch_dr = null;
        string OrderFormSearchSql = "Select * From YX_OrderForm where YX_OrderUser=@YX_OrderUser and YX_OrderFormID=@YX_OrderFormID";

        SqlCommand OrderFormSearch_cmd = new SqlCommand(OrderFormSearchSql, Exc_sql.con);
        OrderFormSearch_cmd.Parameters.AddWithValue("@YX_OrderUser", userName);
        OrderFormSearch_cmd.Parameters.AddWithValue("@YX_OrderFormID", orderId);
        OrderFormSearch_dr = OrderFormSearch_cmd.ExecuteReader();

        try
        {
            // Only the first returned row is read.
            if (OrderFormSearch_dr.Read() == true)
            {
                orderFormId = OrderFormSearch_dr["YX_OrderFormID"].ToString();
                orderDate = OrderFormSearch_dr["YX_OrderDate"].ToString();
                orderUser = OrderFormSearch_dr["YX_OrderUser"].ToString();
                consigneeEmail = OrderFormSearch_dr["YX_RGoodsEmail"].ToString();
                consigneeTel = OrderFormSearch_dr["YX_RGoodsTel"].ToString();
                consignee = OrderFormSearch_dr["YX_RGoodsUser"].ToString();
                consigneeAddr = OrderFormSearch_dr["YX_RGoodsAddr"].ToString();
                consigneePost = OrderFormSearch_dr["YX_RGoodsCode"].ToString();
                delivery = OrderFormSearch_dr["YX_RGoodsFY"].ToString();
                sumPrice = Convert.ToDouble(OrderFormSearch_dr["YX_SumPrice"]).ToString("0.00");
                sumWB = Convert.ToDouble(OrderFormSearch_dr["YX_SumWB"]).ToString("0.00");
            }
            else
            {
                ChangeHope_fc.Show_Msg("无此订单号，可能以被删除");
            }
        }
        catch (Exception e)
        {
            Response.Write("查询具体的订单信息(按照订单号)数据读取时出错！" + e.Message);
        }
        finally
        {
            // The finally block closes the reader and the connection whether the read succeeded,
            // failed or found no row.
            OrderFormSearch_dr.Close();
            Exc_sql.Close();
        }
    }

    /// <summary>
    /// Builds a table with a fixed header row, then one row per goods line of the given order. The
    /// columns are code, name, quantity, market price and shop price.
    /// </summary>
    protected string OderShowBind(string orderId)  //订单号传递绑定商品信息
    {
        string proHtml = "";

        string ShowShopHtml = "<table width='100%'> <tr><td height='25' align='center' bgcolor='#6699FF'><span style='color:#ffffff'>商品编码</span></td><td align='center' bgcolor='#6699FF'><span  style='color:#ffffff'>商品名称</span></td><td align='center' bgcolor='#6699FF'><span  style='color:#ffffff'>订购数量</span></td><td align='center' bgcolor='#6699FF'><span  style='color:#ffffff'>市场单价</span></td><td align='center' bgcolor='#6699FF'><span  style='color:#ffffff'>商城单价</span></td></tr>";


        try
        {
            Exc_sql.Open();
        }
        catch (Exception e)
        {
            Response.Write("数据库连接失败！" + e.Message);
        }
        string Esql = "SELECT * FROM YX_Shoping WHERE YX_OrderID=@YX_OrderID";

        try
        {
            SqlCommand Ecmd = new SqlCommand(Esql, Exc_sql.con);
            Ecmd.Parameters.AddWithValue("@YX_OrderID", orderId);
            // CloseConnection makes closing the reader also close the connection. The finally
            // block closes it through Exc_sql as well.
            SqlDataReader Edr = Ecmd.ExecuteReader(CommandBehavior.CloseConnection);

            while (Edr.Read())
            {

                proHtml = proHtml + "<tr bg><td height='25' align='center' bgcolor='#D9E6FF'>" + Edr["YX_ProBianMa"].ToString() + "</td><td height='25' align='center' bgcolor='#D9E6FF'>" + Edr["YX_ProName"].ToString() + "</td><td height='25' align='center' bgcolor='#D9E6FF'>" + Edr["YX_OrderProNum"].ToString() + "</td><td height='25' align='center' bgcolor='#D9E6FF'>" + Edr["YX_Price"].ToString() + "</td><td height='25' align='center' bgcolor='#D9E6FF'>" + Edr["YX_ShopPrice"].ToString() + "</td></tr>";
            }
        }
        catch (Exception e)
        {
            Response.Write("查询具体的订单信息(按照订单号）数据绑定购物信息时出错！<br>" + e.Message);
        }
        finally
        {
            Exc_sql.Close();
        }

        // If the query fails, the table still gets its closing tag with only the header row, so
        // the template receives complete markup.
        ShowShopHtml = ShowShopHtml + proHtml;
        ShowShopHtml += "</table>";
        return ShowShopHtml;
    }


}
