/*
 * Lists the products the signed-in member has saved. On a non-postback request with
 * Session["username"] set, Page_Load renders the "Yx_VipCollection" template and fills
 * {$Hope_UserVipCollection$} with the table from CollectionBind. Without a username, it shows an
 * alert and sends the client to the home page. CollectionBind joins YX_Collection to YX_Product
 * for the session's user name and writes one row per saved item, newest first, each with a link to
 * the product and a delete link.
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
using System.Text;
using DrabeTra;
public partial class VipUser_Yx_VipCollection : System.Web.UI.Page
{
    YX_sql Exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // The gate uses Session["username"], the same value CollectionBind filters on.
            if (Session["username"] != null)
            {
                string reHtml = "";
                StringBuilder strhtml = new StringBuilder();
                DrabeTra_CMS OBJ = new DrabeTra_CMS();
                reHtml = OBJ.GetMob("Yx_VipCollection", OBJ.TemplateID());
                reHtml = OBJ.GetUserTag(reHtml);
                reHtml = OBJ.ReplaceHtmlTag(reHtml);
                reHtml = OBJ.GetStaticTag(reHtml);

                reHtml = OBJ.GetStaticTag(reHtml);

                strhtml.Append(reHtml);
                strhtml.Replace("{$Hope_Skin$}", OBJ.SitSkinName());
                strhtml.Replace("{$Hope_UserVipCollection$}", CollectionBind());
                reHtml = OBJ.ReplaceHtmlTag(reHtml);
                Response.Write(strhtml.ToString());
            }
            else
            {
                Response.Write("<script>alert('请重新登陆！');location.href='../Default.aspx';</script>");
                Response.End();
            }


        }
    }

    /// <summary>
    /// 收藏夹信息绑定
    /// </summary>
    protected string CollectionBind()
    {
        StringBuilder ht = new StringBuilder();
        string reHtml = "";
        ht.Append("  <table width='100%' border='0' cellspacing='1' cellpadding='1' >");
        ht.Append("<tr height='25px' bgcolor='#E7E7E7'>\r\n");
        ht.Append("       <td align='Center'>商品编码</td>\r\n");
        ht.Append("       <td align='enter'>商品名称</td>\r\n");
        ht.Append("       <td align='center'>市场价格(￥)</td>\r\n");
        ht.Append("       <td align='center'>收藏时间</td>\r\n");
        ht.Append("       <td align='center'>删除</td>\r\n");
        ht.Append("       </tr>");
        try
        {
            Exsql.Open();
        }
        catch (Exception ex)
        {
            Response.Write("数据库连接失败！<br>"+ex.Message);
        }
        // The inner join matches YX_CollID to the product's YX_ID, so a saved item whose product
        // row no longer exists is not listed.
        string strsql = "SELECT YX_Product.YX_BMa,YX_Product.YX_ProductName,YX_Product.YX_ProCon,YX_Product.YX_ProPrice,YX_Collection.YX_CollTime,YX_Collection.YX_ID,YX_Collection.YX_CollID FROM YX_Product,YX_Collection  WHERE YX_Product.YX_ID=YX_Collection.YX_CollID AND YX_Collection.YX_CollUser=@YX_CollUser ORDER BY YX_CollTime DESC";
        
        try
        {
            SqlCommand cmd = new SqlCommand(strsql, Exsql.con);
            cmd.Parameters.AddWithValue("@YX_CollUser", Session["username"].ToString());
            // CloseConnection makes dr.Close after the loop also close Exsql's connection.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            while (dr.Read())
            {
                reHtml += "<tr height='25px' bgcolor='#F5F5F5' onMouseOver=this.style.backgroundColor='#EDEBEF' onMouseOut=this.style.backgroundColor='#F6F6F6' style=background-color:'#F6F6F6';height:'25px';cursor:'hand'>";

                reHtml += "<td align='center'  style='width:15%' >" + dr["YX_BMa"].ToString() + "</td>";
              
                reHtml += "<td align='center' style='width:40%'>";

                // The product link uses YX_CollID, the product's ID, while the delete link below
                // uses the collection row's own ID.
                reHtml += "<a href='../ShowProduct.aspx?YX_MID=" + dr["YX_CollID"] + "' target='_blank'>" + dr["YX_ProductName"].ToString() + "</a>";

                reHtml += "</td>";
                reHtml += "<td align='center'>" + dr["YX_ProPrice"].ToString() + "</td>";

                // Only the date part is shown, as year-month-day. A null YX_CollTime makes
                // Convert.ToDateTime throw, which the catch below handles.
                reHtml += " <td align='center' style='width:20%'>"+Convert.ToDateTime(dr["YX_CollTime"]).ToString("yyyy-MM-dd")+"</td>";
                
                reHtml += " <td align='center'> <a href='DelColl.aspx?id=" + dr["Yx_ID"].ToString() + "'>删除</a></td> </tr>";
            }
            dr.Close();
        }
        catch (Exception ex)
        {
            // On a query or conversion error, the message is written and the rows built before the
            // failure are still appended, so the table can be partial.
            Response.Write("查询收藏产品信息时出错！<br>"+ex.Message);
        }
        ht.Append(reHtml);
        ht.Append("</table>");
        return ht.ToString();
    }

}
