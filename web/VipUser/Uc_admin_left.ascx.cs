/*
 * Left-hand menu control for member pages. It redirects visitors with no userid in session and
 * shows the logged-in username in red. It also adds up the quantities in the session cart table
 * and shows the total as a link to the basket. The click handlers either open the member center or
 * end the session and return to the home page.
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

public partial class VipUser_Left_vip : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["userid"] == null)
        {
            Response.Redirect("~/Default.aspx");
        }

        if (Session["username"] != null)
        {
            username.Text = "<font color=red>" + Session["username"].ToString() + "</font>";
        }

        if (Session["myCartTable"] != null)
        {
            // The cart is a DataTable kept in session under myCartTable, and column 1 holds each
            // line's quantity. For example, rows with 2 and 3 produce "共有 5件商品".
            DataTable tempCartTable = (DataTable)Session["myCartTable"];
            int pno;
            int tNum = 0;
            if (tempCartTable.Rows.Count > 0)
            {
                for (pno = 0; pno <= tempCartTable.Rows.Count - 1; pno++)
                {
                    tNum += Convert.ToInt32(tempCartTable.Rows[pno][1]);
                }
                // The label is set only when the cart has at least one row, so an empty or missing
                // cart leaves MyCar unchanged.
                MyCar.Text = "<a href=\"../Basket.aspx?mode=view\" title=\"查看我的购物车\">共有 " + tNum + "件商品</a>";
            }
        }
    }
    protected void vipcenter_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/VipUser/Managevip_index.aspx");
    }
    protected void vipout_Click(object sender, EventArgs e)
    {

        //注销会员并退出

        Session["userid"] = "";
        Session["username"] = "";
        Session["userrank"] = "";
        // Clearing the keys first means that any code reading this session later in the same
        // request sees empty strings instead of the old login. Abandon then discards the session.
        Session.Abandon();
        Response.Redirect("../Default.aspx");


    }
    protected void goout_Click(object sender, EventArgs e)
    {
        Session["userid"] = "";
        Session["username"] = "";
        Session["userrank"] = "";
        Session.Abandon();


        Response.Redirect("../Default.aspx");


    }
}
