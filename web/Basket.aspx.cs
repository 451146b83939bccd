/*
 * Renders the shopping basket from a cart DataTable kept in Session["myCartTable"], choosing the
 * operation from request values before drawing the template. With no flag, mode=view shows the
 * cart as it is, and a YX_ID adds one unit of that product, first building the table with
 * CreateCartTable when the session has none. flag=Update reads back the quantity and checkbox
 * fields that HtmlBind wrote, matched by row index, and flag=Clear empties the rows. Each path
 * yields table rows from HtmlBind and a total line from Caculator, and both are placed into the
 * "Basket" CMS template together with the skin name.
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
using CHP.Pages;
using System.Text;
public partial class Basket : System.Web.UI.Page
{
    /// <summary>
    /// Database helper that WriteShoppingCart opens and closes around its product lookup.
    /// </summary>
    YX_sql Exsql=new ChangeHope.YX_sql();
    /// <summary>
    /// Product id to add, read when the page object is built; it is null when the request has no
    /// YX_ID.
    /// </summary>
    string id = System.Web.HttpContext.Current.Request["YX_ID"];
    /// <summary>
    /// Price multiplier used as Price0 * dz * 0.1, so the default of 10 leaves a price unchanged;
    /// WriteShoppingCart overwrites it for logged-in users.
    /// </summary>
    double dz =10;  
    protected void Page_Load(object sender, EventArgs e)
    {
        string html = "";
        string shopCartTable = "";
        string proSole = "";
        // Runs only on the first request, so a postback writes no output.
        if (!IsPostBack)
        {
            string flag = Request["flag"];
            if (flag == null)
            {
                 // In view mode any error is swallowed, which leaves the table and the total
                 // empty.
                 if (Request.Params["mode"] == "view")
                {
                    try
                    {
                        shopCartTable = HtmlBind(this.ViewShoppingCart());
                        proSole = Caculator();
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (id != "" && Request.Params["YX_ID"] != null)
                {
                    id = Request["YX_ID"];
                    try
                    {
                        // Errors such as a non-numeric YX_ID or a product id with no matching row
                        // are written to the response instead of the cart.
                        shopCartTable = HtmlBind(this.UpdateShoppingCart());
                        proSole = Caculator();
                    }
                    catch (Exception E)
                    {
                        Response.Write(E.Message);
                    }
                }
            }//flag
            else if (flag == "Update")
            {
                // Update runs only when a cart exists; otherwise the table and the total stay
                // empty.
                if (Session["myCartTable"] != null)
                {
                    shopCartTable = HtmlBind(this.Update());
                    proSole = Caculator();
                }
            }
            else if (flag == "Clear")
            {
                // Clearing keeps the session table object and its columns but removes every row;
                // with no cart, the new table has no rows and renders nothing.
                DataTable dtCart2 = new DataTable("nowCartTable2");
                if (Session["myCartTable"] != null)
                {
                    dtCart2 = (DataTable)Session["myCartTable"];
                    dtCart2.Rows.Clear();
                    Session["myCartTable"] = dtCart2;
                }
                // A fixed zero total is used because Caculator returns an empty string for a table
                // with no rows.
                proSole = "总计: 0.00 元";
                shopCartTable = HtmlBind(dtCart2);
            }
            StringBuilder str_build=new StringBuilder();
            ChangeHope_CMS CMS_Str = new ChangeHope_CMS();
            ArticleCMS art = new ArticleCMS();
            // Article tags are replaced first, then user, HTML and static CMS tags; the page
            // placeholders are substituted after that.
            html = CMS_Str.GetMob("Basket",CMS_Str.TemplateID());
            html = art.GetUserTag(html);
            html = art.ReplaceHtmlTag(html);
            html = CMS_Str.GetUserTag(html);
            html = CMS_Str.ReplaceHtmlTag(html);
            html = CMS_Str.GetStaticTag(html);
            html = html.Replace("{$Hope_ShopeCart$}", shopCartTable);
            html = html.Replace("{$Hope_ProSole$}", proSole);
            str_build.Append(html);
            // The skin name is replaced last, so it also applies inside the cart HTML substituted
            // above.
            str_build.Replace("{$Hope_Skin$}", CMS_Str.SitSkinName());
            Response.Write(str_build.ToString());
        }
    }
    //显示表格
    public DataTable ViewShoppingCart()
    {
        // Returns the session table itself, or a new empty table when no cart exists.
        DataTable CartTable = new DataTable("nowCartTable");
        if (Session["myCartTable"] != null)
        {
            CartTable = (DataTable)Session["myCartTable"];
        }
        return CartTable;
    }

    //HTML输出HTML
    public string HtmlBind(DataTable dt)
    {
        // Writes one HTML row per cart row; j names the checkbox ShopCart_j and the quantity box
        // ShopCartNum_j, which Update reads back by the same index, so row order must not change
        // between rendering and posting. A checked box posts the value "00", which Update treats
        // as a request to remove the row.
        StringBuilder builder = new StringBuilder();
        string html = "";
        int j = 0;
        foreach (DataRow dr in dt.Rows)
        {
            html = html + "<tr><td style=\"background-color:#EBE9ED;\">\n<center>\n<input id=\"ShopCart_" + j.ToString() + "\" value=00 type=\"checkbox\" name=\"ShopCart_" + j.ToString() + "\" />\n";
            html = html + "</center></td>\n<td style=\"background-color:#EBE9ED;\">" + dr[0].ToString() + "</td><td style=\"background-color:#EBE9ED;\">" + dr["YX_ProName"].ToString() + "</td><td style=\"background-color:#EBE9ED;\">" + dr["YX_Price"].ToString() + "</td><td style=\"background-color:#EBE9ED;\">" + dr["ZK"].ToString() + "</td><td style=\"background-color:#EBE9ED;\">" + dr["YX_ShopPrice"].ToString() + "</td><td style=\"background-color:#EBE9ED;\">\n";
            html = html + "<input name=\"ShopCartNum_" + j.ToString() + "\" type=\"tex\" value=\"" + dr["YX_OrderProNum"].ToString() + "\" id=\"ShopCartNum_" + j.ToString() + "\" style=\"width:80px;\" />\n";
            html = html + "</td><td style=\"background-color:#EBE9ED;\">" + dr["TotalPrice"].ToString() + "</td></tr>\n";
            j++;
        }
        builder.Append(html);
        return builder.ToString();
    }
    /// <summary>
    /// Column positions matter because other methods index by number: 0 is YX_ProID, 1 is
    /// YX_OrderProNum and 4 is YX_ShopPrice. A new row starts with quantity 1 and IsDeleted 0 from
    /// the column defaults.
    /// </summary>
    public void CreateCartTable()
    {
        DataSet ds = new DataSet();
        DataTable dtCartTable = new DataTable("CartTable");
        ds.Tables.Add(dtCartTable);
        DataColumn column = new DataColumn("YX_ProID", Type.GetType("System.Int32"));
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("YX_OrderProNum", Type.GetType("System.Int32"));
        column.DefaultValue = 1;
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("YX_ProName", Type.GetType("System.String"));
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("YX_Price", Type.GetType("System.Double"));
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("YX_ShopPrice", Type.GetType("System.Double"));
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("ZK", Type.GetType("System.Double"));
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("TotalPrice", Type.GetType("System.Double"));
        ds.Tables["CartTable"].Columns.Add(column);
        column = new DataColumn("IsDeleted", Type.GetType("System.Int32"));
        column.DefaultValue = 0;
        ds.Tables["CartTable"].Columns.Add(column);
        // Only the table goes into the session, not the DataSet that holds it.
        Session["myCartTable"] = dtCartTable;
    }
   
    //添加商品
    private DataTable UpdateShoppingCart()
    {
        // Creates the cart on first use, then adds the requested product either way.
        if (Session["myCartTable"] == null)
        {
            CreateCartTable();
            WriteShoppingCart();
        }
        else
        {
            WriteShoppingCart();
        }
        return (DataTable)Session["myCartTable"];
    }

    public void WriteShoppingCart()
    {

        if (Request.Params["mode"] != "view")
        {
            DataTable dt = (DataTable)Session["myCartTable"];
            int rowCount = dt.Rows.Count;
            int i = 0;
            bool found = false;
            // Linear search on column 0 for the requested id; int.Parse throws on a non-numeric
            // id, and Page_Load catches that.
            while (i < rowCount && found != true)
            {
                int YX_ProID = int.Parse(dt.Rows[i][0].ToString());
                if (YX_ProID == int.Parse(id))
                {
                    found = true;
                }
                else
                {
                    i = i + 1;
                }
            }

            //找到id一样的商品
            if (found)
            {
                DataRow dr = dt.Rows[i];
                // A product already in the cart gains one unit, e.g. quantity 2 at shop price 45.5
                // becomes 3 with TotalPrice 136.5.
                dr["YX_OrderProNum"] = int.Parse(dr["YX_OrderProNum"].ToString()) + 1;
                dr["TotalPrice"] = int.Parse(dr["YX_OrderProNum"].ToString()) * double.Parse(dr["YX_ShopPrice"].ToString());
            }
            else //表中没有这个商品
            {
               
                Exsql.Open();
                try
                {
                    string sql2 = "select *  from YX_Product where YX_ID=" + Convert.ToInt32(id) + "";
                    SqlDataAdapter da = new SqlDataAdapter(sql2, Exsql.con);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "AddP");
                    DataRow dr = dt.NewRow();
                    dr[0] = Convert.ToInt32(id);
                    if (Session["username"] != null)
                    {
                          // For a logged-in user, YX_ProDZ is split on commas and the entry at
                          // position userrank − 1 becomes dz, e.g. "9,8,7" with userrank 2 gives
                          // 8; a rank of 0, a rank past the list or an empty YX_ProDZ throws.
                          string[] DZnum = this.GetTagID(ds.Tables["AddP"].Rows[0]["YX_ProDZ"].ToString());
                          dz = Convert.ToDouble(DZnum[Convert.ToInt32(Session["userrank"]) - 1]);
                        
                    }
                    dr["ZK"] = dz.ToString();
                    dr["YX_ProName"] = ds.Tables["Addp"].Rows[0]["YX_ProductName"].ToString();
                    // The list price is rounded to one decimal and the shop price is derived from
                    // it, e.g. 45.26 → 45.3, and with dz 8, 45.3 × 8 × 0.1 = 36.24 → 36.2.
                    double Price0 = this.C1Round(double.Parse(ds.Tables["AddP"].Rows[0]["YX_ProPrice"].ToString()), 1);
                    double Price1 = this.C1Round(Price0 * dz * 0.1, 1);
                    dr["YX_Price"] = Price0;
                    dr["YX_ShopPrice"] = Price1;
                    // For logged-in users the row total uses the shop price; for guests dz stays
                    // 10, so both prices are equal.
                    if (Session["username"] != null)
                    {
                        Price0 = Price1;
                    }
                    // The total covers the default quantity of 1 set by the column.
                    dr["TotalPrice"] = Price0;
                    dt.Rows.Add(dr);
                }
                finally
                {
                    // The connection is closed even when the lookup throws.
                    Exsql.Close();
                }
            }
            Session["myCartTable"] = dt;
        }
    
    }
    /// <summary>
    /// Adds up TotalPrice over all rows and rounds the sum to one decimal; returns an empty string
    /// when there is no cart or it has no rows.
    /// </summary>
    public string Caculator()
    {
        string buystr = "";
        if (Session["myCartTable"] != null)
        {
            double nowallprice = 0;
            DataTable dttemp = (DataTable)Session["myCartTable"];
            if (dttemp.Rows.Count > 0)
            {
                int i;
                for (i = 0; i <= dttemp.Rows.Count - 1; i++)
                {
                    nowallprice = nowallprice + Convert.ToDouble(dttemp.Rows[i]["TotalPrice"]);
                }
                // E.g. 36.2 + 136.5 gives 172.7; the number is formatted by double.ToString, so a
                // whole sum such as 100 prints without decimals.
                buystr = "总计: " + this.C1Round(nowallprice,1)+ " 元";
            }
        }
        return buystr;
    }
    //查询级别
    public string[] GetTagID(string stemp)
    { 
        // Splits on commas; an empty string gives null, and so does null input, because the
        // exception is swallowed.
        string[] strs = null; 
        try
        { 
            if (stemp != "")
            {
                strs = stemp.Split(',');
            }
        }
        catch { }
        return strs;
    }
    public double propic(double DZ, double Price)
    {
        // The same formula as the shop price in WriteShoppingCart but without rounding, e.g. DZ 8
        // and Price 50 give 40.
        return DZ * Price * 0.1;
    }
    public double DZ(string str)
    {
        // Returns the number before the first comma, e.g. "9,8" → 9; a string with no comma makes
        // Substring throw.
        int comma = str.IndexOf(",");
        return Convert.ToDouble(str.Substring(0, comma));
    }
      public double C1Round(double value, int digit)
    {
        // Rounds half up at the given number of decimals: floor(value × 10^digit + 0.5) /
        // 10^digit, e.g. 1.26 → 12.6 + 0.5 = 13.1 → 13 → 1.3, and -1.25 → -12 → -1.2.
        double sum = Math.Pow(10, digit);
        double temp = value * sum;
        temp = temp + 0.5;
        return Math.Floor(temp) / sum;

    }
    /// <summary>
    /// Applies the posted quantities and removal marks to the session cart row by row, then removes
    /// the marked rows.
    /// </summary>
    public DataTable Update()
    {
        int i;
        int hasdeleted = 0;
        DataTable dtCart2 = new DataTable("nowCartTable2");
        try
        {
            dtCart2 = (DataTable)Session["myCartTable"];
            string ProNum, isSelect;
            string ProNum1, isSelect2;
            for (i = 0; i <= dtCart2.Rows.Count - 1; i++)
            {
                ProNum = "ShopCartNum_" + i.ToString();
                isSelect = "ShopCart_" + i.ToString();

                ProNum1 = Request[ProNum];
                isSelect2 = Request[isSelect];
                // A quantity that fails RteNum writes an alert script and ends the response, so no
                // row is changed past that point.
                if (ChangeHope_fc.RteNum(ProNum1) != true)
                {
                    Response.Write("<script>alert('请输入有效数字，谢谢');history.back()</script>");
                    Response.End();
                }
                dtCart2.Rows[i][1] = int.Parse(ProNum1);
                // Column 1 is the quantity and column 4 the shop price, e.g. 2 × 36.2 = 72.4.
                dtCart2.Rows[i]["TotalPrice"] = int.Parse(dtCart2.Rows[i][1].ToString()) * double.Parse(dtCart2.Rows[i][4].ToString());
                // Only checked boxes post a value, so an unchecked row keeps IsDeleted at 0.
                if (isSelect2 == "00")
                {
                    dtCart2.Rows[i]["IsDeleted"] = 1;
                    hasdeleted++;
                }
            }
            string filterStrCart = "IsDeleted=1";//delete some
            // Rows are deleted only after the loop so that row indexes keep matching the posted
            // field names while they are read.
            DataRow[] dataRowCart = dtCart2.Select(filterStrCart);
            foreach (DataRow deleteCart in dataRowCart)
            {
                deleteCart.Delete();
            }
            Session["myCartTable"] = dtCart2;
        }
        catch (Exception yx)
        { 
            // On error the message is written and the table is returned in whatever state it
            // reached.
            Response.Write(yx.Message); 
        }
        return dtCart2;
    }
}
