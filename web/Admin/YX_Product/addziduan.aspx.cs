/*
 * Lists, inserts and deletes YX_Product_ziduan rows, each holding a name plus ten field values.
 * The Flag query value picks the action: Edit returns at once, Del deletes one row by YX_ID, and
 * anything else binds the repeater.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DrabeTra;
using System.Data.SqlClient;

public partial class Admin_YX_Product_addziduan : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        YX_sql ChpSql = new YX_sql();
        string sql = "";
        if (!IsPostBack)
        {
            // This branch returns before bind runs, so the repeater is left unbound.
            if (Request["Flag"] == "Edit")
            {
                 sql = "select * from ";
                 return;
            }
            else if (Request["Flag"] == "Del")
            {
                // The row whose YX_ID is "1" is refused before any delete runs.
                if (Request["YX_ID"] == "1")
                { 
                    DrabeTra_fc.Show_Msg("该商品类型是默认的类型不能删除");
                    return;
                }
                
                // Convert.ToInt32 throws on non-numeric input, so only an integer is placed in the
                // SQL text.
                sql = "delete From YX_Product_ziduan where YX_ID=" + Convert.ToInt32(Request["YX_ID"]);
                ChpSql.YX_ExecSql(sql);
                DrabeTra_fc.Show_Msg("操作成功", "addziduan.aspx?YX_FS=Admin");
                return;
            }

            bind();
           
        }
        
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        YX_sql YXsql = new YX_sql();
        string sql;

        sql = "insert into YX_Product_ziduan (zdname,zd1,zd2,zd3,zd4,zd5,zd6,zd7,zd8,zd9,zd10) ";
        sql += " values (@zdname,@zd1,@zd2,@zd3,@zd4,@zd5,@zd6,@zd7,@zd8,@zd9,@zd10)";
        // The command is bound to YXsql.con before that connection is opened; Open is called just
        // before execution.
        SqlCommand myCom = new SqlCommand(sql, YXsql.con);

        myCom.Parameters.Add(new SqlParameter("@zdname", SqlDbType.VarChar,200));
        myCom.Parameters.Add(new SqlParameter("@zd1", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd2", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd3", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd4", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd5", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd6", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd7", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd8", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd9", SqlDbType.VarChar, 200));
        myCom.Parameters.Add(new SqlParameter("@zd10", SqlDbType.VarChar, 200));

        // Values are assigned by index, so they depend on the parameters having been added in
        // exactly this order.
        myCom.Parameters[0].Value = zdname.Value;
        myCom.Parameters[1].Value = zd1.Value;
        myCom.Parameters[2].Value = zd2.Value;
        myCom.Parameters[3].Value = zd3.Value;
        myCom.Parameters[4].Value = zd4.Value;
        myCom.Parameters[5].Value = zd5.Value;
        myCom.Parameters[6].Value = zd6.Value;
        myCom.Parameters[7].Value = zd7.Value;
        myCom.Parameters[8].Value = zd8.Value;
        myCom.Parameters[9].Value = zd9.Value;
        myCom.Parameters[10].Value = zd10.Value;
         

        //最后将SqlCommand的ExecuteNonQuery方法将数据插入数据库中
        YXsql.Open();
        myCom.ExecuteNonQuery();
        YXsql.Close();
        DrabeTra_fc.Show_Msg("操作成功", "addziduan.aspx");
    }
    /// <summary>
    /// Fill opens the closed connection itself and closes it again afterwards, which is why no Open
    /// call is made here.
    /// </summary>
    private void bind()
    {
        YX_sql ChpSql = new YX_sql();
        string sql;
        sql = "Select * from YX_Product_ziduan order by YX_ID";
        SqlCommand ChpSqlcom = new SqlCommand(sql, ChpSql.con);
        SqlDataAdapter ChpAdp = new SqlDataAdapter(ChpSqlcom);
        DataSet ds = new DataSet();
        ChpAdp.Fill(ds, "zd");
        this.Repeater1.DataSource = ds.Tables["zd"].DefaultView;
        Repeater1.DataBind();
    }
}
