/*
 * Lists the YX_Collection rows for the admin in pages of 20, newest YX_ID first, and deletes rows
 * either one at a time through a YX_FS=Del link or in bulk from posted checkboxes. On first load
 * Page_Load either deletes and redirects, or calls bind. bind reads the table and hands it to
 * datalistbind, which builds the PagedDataSource, sets the page labels and links, and fills the
 * page drop-down. sic does the same paging again when the drop-down posts back. Both delete paths
 * open the shared Exc_sql connection, close it in finally, then redirect to the bare page so the
 * list is shown fresh.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient; 

using ChangeHope;
public partial class Admin_YX_user_YX_UserCollection : System.Web.UI.Page
{
    YX_sql Exc_sql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
       // YX_FS chooses the action and YX_MID the row to delete; both come from the query string.
       String FS = Request.QueryString["YX_FS"];
       String MID = Request.QueryString["YX_MID"];
       String Sql = "";
       if (!IsPostBack) 
       {
          //删除选中信息
          if(FS == "Del")
          {
             Exc_sql.Open();
             try
             {
               // Convert.ToInt32 keeps MID a number: a missing YX_MID becomes 0, and non-numeric
               // text throws before any SQL runs.
               Sql = "delete from YX_Collection where YX_ID=" + Convert.ToInt32(MID);
               Exc_sql.YX_ExecSql(Sql);
             }
             finally
             {
               Exc_sql.Close();
             }
             // The redirect drops YX_FS and YX_MID, so reloading the page shows the list instead
             // of deleting again.
             Response.Redirect("YX_UserCollection.aspx");
          }
          else
          {
            bind();

          }
       }
    }
    void bind()
    {
        try
        {
            Exc_sql.Open();
            string strsql = "select * from YX_Collection order by YX_ID desc";
            ChangHope_DB db = new ChangHope_DB();
            // The DataSet table name does not matter here, because datalistbind always reads
            // Tables[0].
            DataSet ds = db.Db_ds(strsql, "YX_Prodect");
            
            dg1.DataSource = datalistbind(ds);
            dg1.DataBind();
        }
        catch (Exception ex)
        {
            // Errors are written into the page instead of being thrown, so the page still renders.
            Response.Write(ex.Message);
        }
        finally
        {
            Exc_sql.Close();
        }
    }

    /// <summary>
    /// Wraps the first table in a 20-row PagedDataSource at the page given by iPage (default 1) and
    /// sets the labels and navigation links. Example: 45 rows and iPage=2 give PageCount 3,
    /// CurrentPageIndex 1, rows 21-40 and the label 第2/3页.
    /// </summary>
    PagedDataSource datalistbind(DataSet dst)
    {
        PagedDataSource pgds = new PagedDataSource();
        pgds.DataSource = dst.Tables[0].DefaultView;
        pgds.AllowPaging = true;
        pgds.PageSize =20;

        int currentpage;                 //声明当前页变量。
        if (Request["iPage"] != null)      //判断传过来的页数是否为空。
        {
            currentpage = Convert.ToInt32(Request["iPage"]);
        }
        else
        {
            currentpage = 1;
        }
        // Page numbers in the URL start at 1, while CurrentPageIndex starts at 0.
        pgds.CurrentPageIndex = currentpage - 1;
        Label1.Text = "当前页：第" + currentpage.ToString() + "/" + pgds.PageCount + "页";

        Label2.Text = "共有" + pgds.DataSourceCount + "条记录　" + pgds.PageSize + "/页";
        if (!pgds.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (currentpage - 1);//上一页
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=1";//第一页
        if (!pgds.IsLastPage)//下一页，判断当前页是否为最后一页。    
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (currentpage + 1);
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + pgds.PageCount;//最后一页
        // The drop-down is filled only on first load; on postback its items come back from view
        // state, so adding them again would list every page twice.
        if (!IsPostBack)
        {
            for (int i = 1; i < pgds.PageCount + 1; i++)     //给DropDownList添加pgds.pageCount个页
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        return pgds;
    }

    /// <summary>
    /// Runs on the postback caused by the drop-down, so the IsPostBack check below is false and the
    /// page list is not rebuilt. Otherwise it repeats datalistbind, taking the page from the
    /// selected item instead of the query string.
    /// </summary>
    protected void sic(object sender, EventArgs e) //下拉页码的事件，单击时转到所选页数
    {
        string strsql = "select * from YX_Collection order by YX_ID desc";
        ChangHope_DB db = new ChangHope_DB();
        DataSet ds = db.Db_ds(strsql, "loginfo");

        PagedDataSource pgds = new PagedDataSource();
        pgds.DataSource = ds.Tables[0].DefaultView;
        pgds.AllowPaging = true;
       pgds.PageSize = 20;

        int currentpage;                 //声明当前页变量。
        if (iPage.SelectedValue != null)      //判断传过来的页数是否为空。
        {
            currentpage = Convert.ToInt32(iPage.SelectedValue);
        }
        else
        {
            currentpage = 1;
        }
        pgds.CurrentPageIndex = currentpage - 1;

        Label1.Text = "当前页：第" + currentpage.ToString() + "/" + pgds.PageCount + "页";

        Label2.Text = "共有" + pgds.DataSourceCount + "条记录　" + pgds.PageSize + "/页";
        if (!pgds.IsFirstPage)
        {
            prev.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + (currentpage - 1);//上一页
        }
        start.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=1";//第一页
        if (!pgds.IsLastPage)//下一页，判断当前页是否为最后一页。    
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?ipage=" + (currentpage + 1);
        }
        max.NavigateUrl = Request.CurrentExecutionFilePath + "?iPage=" + pgds.PageCount;//最后一页
        if (!IsPostBack)
        {
            for (int i = 1; i < pgds.PageCount + 1; i++)     //给DropDownList添加pgds.pageCount个页
            {
                iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        dg1.DataSource = pgds;
        dg1.DataBind();
    }

    protected void dg1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // ItemIndex is -1 for header, footer and pager rows, which keep their own look.
        if (e.Item.ItemIndex == -1) return;
        e.Item.Attributes.Add("bgcolor", "#EFFFDA");
        e.Item.Attributes.Add("style", "cursor:hand");
        // The key carries the script: the pair renders as
        // onMouseOver=this.style.backgroundColor="#EDEBEF", so hovering changes the row colour.
        e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#EDEBEF");
        e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");
    }
    /// <summary>
    /// Returns a red tick when bs is 1 and a grey cross for any other value.
    /// </summary>
    public string Ret_stat(int bs,string str)
    {
       string reStr="";
       if(bs==1)
       {
          reStr="<span style='color:red'>√</span>";
           
       }
       else
       {
          reStr="<span style='color:#cccccc'>×</span>";
           
       }
       return reStr;
    }
    protected void Button2_Click(object sender, EventArgs e)//完成批量操作的函数
    {
        Exc_sql.Open();
        try
        {
            // Checkboxes that share the name YX_CH post their checked values as one
            // comma-separated string; null means none were checked.
            string YX_CH = Request.Form["YX_CH"];
            string ids = "";
            if (YX_CH != null)
            {
                // Only parts that parse as integers are kept, so " 3, 7,x,12" yields "3,7,12" and
                // the IN list holds numbers only.
                foreach (string part in YX_CH.Split(','))
                {
                    int id;
                    if (int.TryParse(part.Trim(), out id))
                    {
                        ids += (ids == "" ? "" : ",") + id.ToString();
                    }
                }
            }
            string sql = "";
            // When no valid id is found, no delete runs and the page just reloads.
            if (ids != "")
            {
                sql = "delete from YX_Collection where YX_ID in (" + ids + ")";
                Exc_sql.YX_ExecSql(sql);
            }
        }
        finally
        {
            Exc_sql.Close();
        }
        Response.Redirect("YX_UserCollection.aspx");
    }
}
