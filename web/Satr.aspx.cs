/*
 * Records a star rating for the product in the id query value. Page_Load shows the form panel;
 * Save_Click takes the first checked of Star1 to Star5 as 1 to 5, or 4 when none is checked,
 * writes it to YX_StarNum and then shows the second panel.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ChangeHope;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Security; 
public partial class Satr : System.Web.UI.Page
{
    YX_sql Exsql = new ChangeHope.YX_sql();
    public string id = System.Web.HttpContext.Current.Request.QueryString["id"];
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every load, including postbacks; Save_Click runs after Page_Load, so its panel
        // swap is the one shown.
        Panel1.Visible = true;
        Panel2.Visible = false;
    }
    protected void Save_Click(object sender, EventArgs e)
    {
        int i = 4;
        if (Star1.Checked == true)
        {
            i = 1;
        }
        else if (Star2.Checked == true)
        {
            i = 2;
        }
        else if (Star3.Checked == true)
        {
            i = 3;
        }
        else if (Star4.Checked == true)
        {
            i = 4;
        }
        else if (Star5.Checked == true)
        {
            i = 5;
        }

        try
        {
            Exsql.Open();
        }
        catch (Exception E)
        {
            Response.Write("数据库连接时出错!" + E.Message);
            // On a connection failure the form panel stays visible.
            return;
        }
        string sql;
        int productId;
        // A missing or non-numeric id leaves productId at 0, so the update targets YX_ID 0.
        int.TryParse(id, out productId);
        sql = "update YX_Product set YX_StarNum=" + i + " where YX_ID=" + productId;
        Exsql.YX_ExecSql(sql);
        Exsql.Close();


        Panel1.Visible = false;
        Panel2.Visible = true;
    }
}
