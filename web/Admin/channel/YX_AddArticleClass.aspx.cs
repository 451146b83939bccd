/*
 * Adds article categories to a channel and, in manage mode, lists and deletes them. Page_Load
 * copies ChannelID into HiddenField1 so that Button1_Click can still read it after a postback. The
 * YX_SF query value selects the add form or the grid, and the value "Del" runs del. Button1_Click
 * inserts a category only after check_name finds the name unused. del keeps the category tree
 * consistent by updating the parent's child count, relinking the sibling chain, renumbering
 * YX_OrderID and removing the category's YX_Product rows. Str_Class and ShowPage return display
 * text for one category row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using DrabeTra;

public partial class Admin_channel_YX_AddArticleClass : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {

        // Query values are read only on the first request; on postbacks the hidden field still
        // carries ChannelID.
        if (!IsPostBack)
        {
            HiddenField1.Value = Request["ChannelID"];
            Page.Title = Application["http"].ToString();
            // A missing YX_MID gives 0, and a value outside the Int16 range throws
            // OverflowException.
            int YX_ID = Convert.ToInt16(Request.QueryString["YX_MID"]);
            string YX_SF = Request.QueryString["YX_SF"];



            // Only "Manage" shows Panel2 and binds the grid, and any other or missing value shows
            // the add form.
            if (YX_SF != null && YX_SF == "Manage")
            {
                this.Panel1.Visible = false;
                this.Panel2.Visible = true;
                bind();
            }
            else
            {
                this.Panel2.Visible = false;
                this.Panel1.Visible = true;
            }

            // This check runs after the panels are chosen, so del either ends the response or
            // redirects before the add form is sent.
            if (YX_SF == "Del")
            {
                del(YX_ID);
            }

        }



    }

    protected void Button1_Click(object sender, EventArgs e)
    {

        SolsaLio_DB db = new SolsaLio_DB();

        SolsaLio_List chl = new SolsaLio_List();

        // The parent id comes from the posted "classroot" field; Str_Class treats a parent id of 0
        // as a top-level category.
        int parentID = Convert.ToInt16(Request.Form["classroot"]);
        string classname = ClassName.Text;
        string keywords = Keys_Words.Text;


        string firstContent = Request.Form["content1"];
        //-------------------------
        //加入两个模式:单页,分类
        //---------------------
        int Channel = Convert.ToInt16(HiddenField1.Value);
        // A checked CheckBox1 stores type 1, which ShowPage shows as 单页, and an unchecked box
        // stores 0, shown as 分类型.
        int pagetype = 0;
        if (CheckBox1.Checked)
        {
            pagetype = 1;
        }
        else
        {
            pagetype = 0;
        }

        //检查名称是否含有重复
        if (check_name(classname))
        {
            chl.Add_ArticleClass(parentID, classname, keywords, firstContent, Channel, pagetype);
            DrabeTra_fc.Show_Msg("操作成功！", "YX_AddArticleClass.aspx?ChannelID=" + Request["ChannelID"]);
        }
        else
        {
            // The alert goes back to the form, and Response.End stops any further page output.
            Response.Write("<script>alert('该分类名称已经存在！返回请从新填写！');history.back()</script>");
            Response.End();
        }



    }


    private void bind()
    {
        YX_sql db = new YX_sql();

        string sql = "select * from YX_Article_CMSClass  where YX_ChannelClass="
            + Convert.ToInt16(Request["ChannelID"]) + " order by YX_OrderID,YX_RootID";
        SqlCommand cmd = new SqlCommand(sql, db.con);
        SqlDataAdapter myda = new SqlDataAdapter();
        myda.SelectCommand = cmd;
        DataSet myds = new DataSet();
        // Fill opens the connection itself when it is closed, so bind does not call Open.
        myda.Fill(myds, "tab2");

        dg1.DataSource = myds.Tables["tab2"].DefaultView;
        dg1.DataBind();

        db.Close();
    }

    /// <summary>
    /// A top-level row (parent 0) gives its name in bold. Other rows get three &amp;nbsp; per
    /// YX_DePath level, then three more and ├. For example, depth 2 gives nine &amp;nbsp; followed
    /// by ├Name.
    /// </summary>
    public string Str_Class(int YX_ID)
    {

        YX_sql db = new YX_sql();
        db.Open();

        string strsel = "select * from YX_Article_CMSClass where YX_ID=" + YX_ID;
        SqlDataAdapter dc = new SqlDataAdapter(strsel, db.con);
        DataSet dd = new DataSet();
        dc.Fill(dd, "NewClass");
        db.Close();
        DataTable dt = dd.Tables["NewClass"];
        DataRow dr = dt.Rows[0];
        string S_Class = "";

        string Strkong = "";

        if (dt.Rows.Count > 0)
        {
            if (Convert.ToInt16(dr["YX_ParentID"]) == 0)
            {
                S_Class += "&nbsp;<b>" + dr["YX_ClassName"].ToString() + "</b>";
            }
            else
            {
                for (int i = Convert.ToInt16(dr["YX_DePath"]), j = 0; j < i; j++)
                {
                    Strkong += "&nbsp;&nbsp;&nbsp;";
                }

                S_Class += Strkong + "&nbsp;&nbsp;&nbsp;├" + dr["YX_ClassName"].ToString();

            }

            return S_Class;
        }
        return S_Class;

    }



    private void del(int YX_ID)
    {

        YX_sql db = new YX_sql();
        db.Open();

        string YX_SQL = "select * from YX_Article_CMSClass where YX_ID=" + YX_ID;
        SolsaLio_DB cdb = new SolsaLio_DB();
        DataSet ds = cdb.Db_ds(YX_SQL, "isdel");


        // The fields of the deleted row are read before any change, because the later updates need
        // its old links and order number.
        int YX_Child = Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_Child"]);
        int YX_PrevID = Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_PrevID"]);
        int YX_NextID = Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_NextID"]);
        int YX_Parent = Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_ParentID"]);
        int YX_OrderID = Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_OrderID"]);


        // A category that still has children is refused, and Response.End stops before anything is
        // changed.
        if (YX_Child != 0)
        {
            Response.Write("<script>alert(\"不能删除该栏目,要删除改栏目请删除该栏目下的自栏目！\");history.back();</script>");
            db.Close();
            Response.End();
        }
        else
        {
            //删除父结点的计数
            if (YX_Parent != 0)
            {
                YX_SQL = "update YX_Article_CMSClass set YX_Child=YX_Child-1 where YX_ID=" + YX_Parent;
                SqlCommand cmd0 = new SqlCommand(YX_SQL, db.con);
                cmd0.ExecuteNonQuery();

            }


            //修改前后结点表
            if (YX_PrevID != 0)
            {


                // This closes the gap in the sibling chain. For A(1)↔B(2)↔C(3), deleting B sets
                // A.NextID to 3 and then C.PrevID to 1.
                YX_SQL = "update YX_Article_CMSClass set YX_NextID=" + YX_NextID + " where YX_ID=" + YX_PrevID;
                SqlCommand cmd1 = new SqlCommand(YX_SQL, db.con);
                cmd1.ExecuteNonQuery();



                YX_SQL = "update YX_Article_CMSClass set YX_PrevID=" + YX_PrevID + " where YX_ID=" + YX_NextID;
                SqlCommand cmd2 = new SqlCommand(YX_SQL, db.con);
                cmd2.ExecuteNonQuery();


            }
            else //就是说YX_PrevID为0，修改后一条的表
            {
                // The deleted row was the first sibling, so its next sibling becomes first with
                // PrevID 0.
                if (YX_NextID != 0)
                {
                    YX_SQL = "update YX_Article_CMSClass set YX_PrevID=0 where YX_ID=" + YX_NextID;
                    SqlCommand cmd1 = new SqlCommand(YX_SQL, db.con);
                    cmd1.ExecuteNonQuery();

                }
            }



            //删除自身记录
            YX_SQL = "delete from YX_Article_CMSClass where YX_ID=" + YX_ID;
            SqlCommand cmd = new SqlCommand(YX_SQL, db.con);
            cmd.ExecuteNonQuery();

            //修改同层栏目的排序号
            YX_SQL = "update YX_Article_CMSClass set YX_OrderID=YX_OrderID-1 where YX_OrderID>" + YX_OrderID;
            SqlCommand cmd3 = new SqlCommand(YX_SQL, db.con);
            cmd3.ExecuteNonQuery();


            // Product rows filed under the deleted category are also removed, through
            // db.YX_ExecSql.
            YX_SQL = "delete from YX_Product where YX_Class=" + YX_ID;
            db.YX_ExecSql(YX_SQL);



            db.Close();
            // Request lookups ignore case, so "ChannelId" reads the same value as ChannelID.
            Response.Redirect("YX_AddArticleClass.aspx?YX_SF=Manage&ChannelID=" + Request["ChannelId"]);
        }

        db.Close();

    }

    /// <summary>
    /// 检查是否是栏目名称重复
    /// </summary>
    /// <param name="classname"></param>
    /// <returns></returns>
    public bool check_name(string classname)
    {
        // Returns true only when no category with this name exists. The query has no channel
        // filter, so names must be unique across all channels. On any error it writes the message
        // and returns false, and the caller then shows the duplicate alert.
        YX_sql db = new YX_sql();
        db.Open();

        try
        {
            string sql = "select count(*) from YX_Article_CMSClass where YX_ClassName=@ClassName";
            SqlCommand return_Num = new SqlCommand(sql, db.con);
            return_Num.Parameters.AddWithValue("@ClassName", (object)classname ?? DBNull.Value);
            int CountNum = 0;

            //赋值
            CountNum = Convert.ToInt16(return_Num.ExecuteScalar());
            //返回大于0，栏目名称重复

            if (CountNum == 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
            return false;
        }
        finally
        {
            db.Close();
        }
    }
    /// <summary>
    /// Values other than 0 and 1 give an empty string.
    /// </summary>
    public string ShowPage(int PageType)
    {
        string typeStr = "";
        switch (PageType)
        {
            case 1:
                typeStr = "单页";
                break;
            case 0:
                typeStr = "分类型";
                break;
        }
        return typeStr;
    }
}
