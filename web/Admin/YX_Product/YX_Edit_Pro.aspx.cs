/*
 * Loads the product named by the YX_MID query value into an edit form and saves the edited form
 * back through Edit_Pro. On first load one text box is built per YX_UserRank row, filled in order
 * from the comma-separated YXProDZ list. On submit, Button1_Click reads those boxes back by the
 * same generated names and in the same YX_ID order, then rejoins them. ClassSelect emits the
 * classroot select that the submit reads. Ret_PinPai supplies the brand name for the single
 * drop-down entry. Every method that uses Exc_sql opens and closes it itself, so their uses never
 * overlap.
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

public partial class Admin_YX_Product_YX_Edit_Pro : System.Web.UI.Page
{
    /// <summary>
    /// This one connection wrapper is shared by Page_Load, Button1_Click, ClassSelect and
    /// Ret_PinPai.
    /// </summary>
    private YX_sql Exc_sql = new YX_sql();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string YX_MID = Request.QueryString["YX_MID"];

            SolsaLio_Product ChpPro = new SolsaLio_Product();
            DrabeTra_fc.Check_num(YX_MID);
            ChpPro.Open();
            // Convert.ToInt32 throws on non-numeric text and gives 0 for a missing YX_MID.
            ChpPro.SelectPro(System.Convert.ToInt32(YX_MID));
            // Each entry belongs to one rank row in YX_ID order. For example, "10,20,30" fills the
            // first three rank boxes.
            string[] dz = ChpPro.YXProDZ.Split(new Char[] { ',' });
            int I = dz.Length;
            // j counts the boxes added, starting at 1. From the sixth box on, each box is preceded
            // by a line break, so the first five share one line and every later box starts a new
            // line.
            int j = 1;
            Exc_sql.Open();

            System.Data.SqlClient.SqlDataReader sdr;
            sdr = Exc_sql.Re_dr("select * from YX_UserRank order by YX_ID Asc");
            int i = 1;
            int k = 0;
            while (sdr.Read())
            {

                TextBox CH_XX = new TextBox();
                Label lab = new Label();
                Label space = new Label();
                Label lineBreak = new Label();
                lineBreak.Text = "<br>";
                lab.Text = sdr["YX_Rankname"].ToString() + "：";
                space.Text = " ";
                // The "CH_X" + YX_ID name must match the one Button1_Click builds when it reads
                // the submitted values.
                CH_XX.ID = "CH_X" + sdr["YX_ID"].ToString();
                CH_XX.Width = 50;
                if (k < I)
                {
                    CH_XX.Text = dz[k];
                }
                lab.ID = "lab" + sdr["YX_ID"].ToString();
                if (j > 5)
                {
                    Panel3.Controls.Add(lineBreak);
                }
                Panel3.Controls.Add(lab);
                Panel3.Controls.Add(CH_XX);
                Panel3.Controls.Add(space);
                j = j + 1;
                k = k + 1;
            }
            sdr.Close();
            Exc_sql.Close();



            if (!IsPostBack)
            {
                
                try
                {
                    // The product fields are copied into the form only when RteNum accepts YX_MID.
                    // Otherwise an alert script sends the browser back.
                    if (DrabeTra_fc.RteNum(YX_MID))
                    { 
                        CH2.Text = ChpPro.YXProductName;
                        CH1.Text = ChpPro.YBMa;
                        CH3.Text = ChpPro.YXKeysWords;

                        imgUrl.Value = ChpPro.YXSpic;
                        imgUrl2.Value = ChpPro.YXBpic;
                        
                        CH6.Text = ChpPro.YXProCon;
                        WebHtmlEditor1.Html = ChpPro.YXProXXCon;

                        CH8.Text = ChpPro.YXProWeight.ToString();
                        CH9.Text = ChpPro.YXProDw;
                        CH10.Text = ChpPro.YXYnNum.ToString();
                        CH12.Text = ChpPro.YXKcNum.ToString();
                        CH13.Text = ChpPro.YXProPrice.ToString();
                        CH11.Value = ChpPro.YXStarNum.ToString();
                        JF.Text = ChpPro.YXJF.ToString();
     

                        #region -自定义字段-

                        zdname1.Text = ChpPro.zdname1;
                        zdname2.Text = ChpPro.zdname2;
                        zdname3.Text = ChpPro.zdname3;
                        zdname4.Text = ChpPro.zdname4;
                        zdname5.Text = ChpPro.zdname5;
                        zdname6.Text = ChpPro.zdname6;
                        zdname7.Text = ChpPro.zdname7;
                        zdname8.Text = ChpPro.zdname8;
                        zdname9.Text = ChpPro.zdname9;
                        zdname10.Text = ChpPro.zdname10;

                        zdvalue1.Text = ChpPro.zdvalue1;
                        zdvalue2.Text = ChpPro.zdvalue2;
                        zdvalue3.Text = ChpPro.zdvalue3;
                        zdvalue4.Text = ChpPro.zdvalue4;
                        zdvalue5.Text = ChpPro.zdvalue5;
                        zdvalue6.Text = ChpPro.zdvalue6;
                        zdvalue7.Text = ChpPro.zdvalue7;
                        zdvalue8.Text = ChpPro.zdvalue8;
                        zdvalue9.Text = ChpPro.zdvalue9;
                        zdvalue10.Text = ChpPro.zdvalue10;

                        #endregion

                        // A flag of 1 selects the Tr radio button, and any other value selects Fr.
                        if (ChpPro.YXYnDs == 1)
                        {
                            Tr.Checked = true;
                        }
                        else
                        {
                            Fr.Checked = true;
                        }


                        // These check boxes are only ever set when their flag equals 1; otherwise
                        // they keep their default state.
                        if (ChpPro.YXTPrice == 1)
                        {

                            CH16.Checked = true;
                        }
                        if (ChpPro.YXTj == 1)
                        {

                            CH15.Checked = true;
                        }
                        if (ChpPro.YXSm == 1)
                        {
                            CH14.Checked = true;
                        }
                        if (ChpPro.YXDisplay == 1)
                        {
                            CH17.Checked = true;
                        }

                        // The drop-down gets just the product's current brand as its only item.
                        // Convert.ToInt16 throws if YXPinPai is not a number within the short
                        // range.
                        ListItem li = new ListItem();
                        li.Text = Ret_PinPai(Convert.ToInt16(ChpPro.YXPinPai));
                        li.Value = ChpPro.YXPinPai;
                        DropDownList2.Items.Add(li);
                    }
                    else
                    {
                        Response.Write("<script>alert(\"含有非法参数！\");history.back();</script>");
                    }
                }
                catch (Exception ex)
                {
                    // The exception is rethrown with the same message and the original kept as
                    // inner exception. The finally block still closes ChpPro.
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    ChpPro.Close();
                }
            }
        }
    }
    /// <summary>
    /// Validates the category and every rank value, then overwrites the product named by YX_MID
    /// with the posted form. Any failed check ends the response before anything is saved.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        SolsaLio_Product Insert_Pro = new SolsaLio_Product();
        Insert_Pro.Open();

        if (Tr.Checked == true)
        {
            Insert_Pro.YXYnDs = 1;
        }
        else
        {
            Insert_Pro.YXYnDs = 0;
        }
        //取分类大类ID
        int classId = Convert.ToInt32(Request.Form["classroot"]);
        // A missing classroot field also converts to 0, so both cases show the alert. Response.End
        // stops execution here.
        if (classId == 0)
        {
            Response.Write("<script>alert('请重新选择分类！');history.back()</script>");
            Insert_Pro.Close();
            Response.End();
        }
        // The product is saved only when Check_Class accepts the category; otherwise the method
        // just closes Insert_Pro.
        if (Check_Class(classId))
        {
            Exc_sql.Open();
            System.Data.SqlClient.SqlDataReader sdr;
            sdr = Exc_sql.Re_dr("select * from YX_UserRank order by YX_ID Asc");
            String Dz = "";
            // Each rank's posted value must pass RteNum and is appended with a trailing comma. For
            // example, values 10, 20 and 30 give "10,20,30,", which cutstr later trims to
            // "10,20,30".
            while (sdr.Read())
            {
                string MyControlName = "CH_X" + sdr["YX_ID"].ToString();

                string textValue = Request[MyControlName];
                if (!DrabeTra_fc.RteNum(textValue))
                {
                    DrabeTra_fc.Show_Msg("不是数字，返回请认真填写");
                    Response.End();
                }

                Dz = Dz + textValue + ",";
            }
            sdr.Close();
            Exc_sql.Close();

            Insert_Pro.Open();
            Insert_Pro.YXProductName = CH2.Text;
            Insert_Pro.YXClass = Convert.ToInt32(Request.Form["classroot"]);
            Insert_Pro.YBMa = CH1.Text;
            Insert_Pro.YXKeysWords = CH3.Text;

            if (CH16.Checked)
            {
                 
                Insert_Pro.YXTPrice = 1;
            }
            else
            {
                Insert_Pro.YXTPrice = 0;
            }
            if (CH15.Checked)
            {
                
                Insert_Pro.YXTj = 1;
            }
            else
            {
                Insert_Pro.YXTj = 0;
            }
            if (CH14.Checked)
            {
                Insert_Pro.YXSm = 1;
            }
            else
            {
                Insert_Pro.YXSm = 0;
            }
            if (CH17.Checked)
            {
                Insert_Pro.YXDisplay = 1;
            }
            else
            {
                Insert_Pro.YXDisplay = 0;
            }

            #region -自定义插入-

            

            Insert_Pro.zdname1 = DrabeTra_fc.newstr(zdname1.Text);
            Insert_Pro.zdname2 = DrabeTra_fc.newstr(zdname2.Text);
            Insert_Pro.zdname3 = DrabeTra_fc.newstr(zdname3.Text);
            Insert_Pro.zdname4 = DrabeTra_fc.newstr(zdname4.Text);
            Insert_Pro.zdname5 = DrabeTra_fc.newstr(zdname5.Text);
            Insert_Pro.zdname6 = DrabeTra_fc.newstr(zdname6.Text);
            Insert_Pro.zdname7 = DrabeTra_fc.newstr(zdname7.Text);
            Insert_Pro.zdname8 = DrabeTra_fc.newstr(zdname8.Text);
            Insert_Pro.zdname9 = DrabeTra_fc.newstr(zdname9.Text);
            Insert_Pro.zdname10 = DrabeTra_fc.newstr(zdname10.Text);

            Insert_Pro.zdvalue1 = DrabeTra_fc.newstr(zdvalue1.Text);
            Insert_Pro.zdvalue2 = DrabeTra_fc.newstr(zdvalue2.Text);
            Insert_Pro.zdvalue3 = DrabeTra_fc.newstr(zdvalue3.Text);
            Insert_Pro.zdvalue4 = DrabeTra_fc.newstr(zdvalue4.Text);
            Insert_Pro.zdvalue5 = DrabeTra_fc.newstr(zdvalue5.Text);
            Insert_Pro.zdvalue6 = DrabeTra_fc.newstr(zdvalue6.Text);
            Insert_Pro.zdvalue7 = DrabeTra_fc.newstr(zdvalue7.Text);
            Insert_Pro.zdvalue8 = DrabeTra_fc.newstr(zdvalue8.Text);
            Insert_Pro.zdvalue9 = DrabeTra_fc.newstr(zdvalue9.Text);
            Insert_Pro.zdvalue10 = DrabeTra_fc.newstr(zdvalue10.Text);

            #endregion
                    
            // These are read as raw form fields; YX_UpFile2 writes the uploaded picture path into
            // the imgUrl2 field.
            Insert_Pro.YXSpic = Request.Form["imgUrl"];
            Insert_Pro.YXBpic = Request.Form["imgUrl2"];
            Insert_Pro.YXProCon = CH6.Text;
            Insert_Pro.YXProXXCon = WebHtmlEditor1.Html;
            // Convert.ToInt16 throws on empty or non-numeric text and on values above 32767, and
            // nothing here checks these boxes first.
            Insert_Pro.YXProWeight = Convert.ToInt16(CH8.Text);
            Insert_Pro.YXProDw = CH9.Text;
            Insert_Pro.YXYnNum = Convert.ToInt16(CH10.Text);
            // CH11 is read from the raw form. A missing field converts to 0.
            Insert_Pro.YXStarNum = Convert.ToInt16(Request.Form["CH11"]);
            Insert_Pro.YXKcNum = Convert.ToInt16(CH12.Text);
            Insert_Pro.YXProPrice = Convert.ToDouble(CH13.Text);
            // If there are no rank rows, Dz is empty and cutstr throws.
            Insert_Pro.YXProDZ = cutstr(Dz);
            Insert_Pro.YXJF = Convert.ToDouble(JF.Text);

            Insert_Pro.YXPinPai = Request["DropDownList2"];
            // The product id comes from the query string again rather than from the loaded form.
            Insert_Pro.Edit_Pro(Convert.ToInt32(Request.QueryString["YX_MID"]));
            Insert_Pro.Close();
            Response.Write("<script>alert('操作成功！');location.href='AddProduct.aspx?YX_FS=Admin';</script>");
            Response.End();
        }
        Insert_Pro.Close();




    }
    /// <summary>
    /// Drops the last character. For example, "10,20," becomes "10,20". An empty string gives a
    /// length of -1, and Substring throws ArgumentOutOfRangeException.
    /// </summary>
    public string cutstr(string str)
    {
        return str.Substring(0, str.Length - 1);
    }
    /// <summary>
    /// Returns true only when the category row's YX_Child value is 0. If no row has that YX_ID,
    /// Rows[0] throws.
    /// </summary>
    private bool Check_Class(int YX_ID)
    {
        string strSql = "select * from YX_ProductClass where YX_ID=" + YX_ID;
        SolsaLio_DB ChpDB = new SolsaLio_DB();
        DataSet ds = ChpDB.Db_ds(strSql, "isdel");

        int YX_Child = System.Convert.ToInt16(ds.Tables["isdel"].Rows[0]["YX_Child"]);
        if (YX_Child != 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Builds the category select as raw HTML, ordered by YX_RootID then YX_OrderID, and preselects
    /// the option matching the YX_ID request value (0 when absent). A root row gets one &amp;nbsp;
    /// before its name. Any other row gets two &amp;nbsp; per YX_DePath level plus "├"; for
    /// example, depth 2 gives four &amp;nbsp; before "├".
    /// </summary>
    public string ClassSelect()
    {
        Exc_sql.Open();
        string strSqlCmd = "select * from YX_productClass order by YX_RootID,YX_OrderID ";
        SqlCommand myCom = new SqlCommand(strSqlCmd, Exc_sql.con);
        SqlDataReader myReader = myCom.ExecuteReader();

        string selectString = "";
        int selectedId = 0;
        if (Request["YX_ID"] == null)
        {
            selectedId = 0;
        }
        else
        {
            selectedId = System.Convert.ToInt32(Request["YX_ID"]);
        }
        // The name classroot is what Button1_Click reads from Request.Form.
        selectString = "<select id=classroot name=classroot runat=server onchange=load(this.options[this.selectedIndex].value)>";
        while (myReader.Read())
        {
            // tabx is reset to null for each row, so indentation never carries over to the next
            // option.
            string tabx = null;
            if (selectedId == Convert.ToInt32(myReader["YX_ID"]))
            {
                selectString = selectString + "<option value=" + myReader["YX_ID"] + " selected=selected>";
            }
            else
            {
                selectString = selectString + "<option value=" + myReader["YX_ID"] + ">";
            }
            if (Convert.ToInt32(myReader["YX_ParentID"]) == 0)
            {
                selectString = selectString + "&nbsp;" + myReader["YX_ClassName"].ToString();
            }
            else
            {
                int tablen = Convert.ToInt16(myReader["YX_DePath"]);
                for (int tabi = 0; tabi < tablen; tabi++)
                {
                    tabx = tabx + "&nbsp;&nbsp;";
                }
                selectString = selectString + tabx + "├" + myReader["YX_ClassName"].ToString();
            }
            selectString += "</option>";
        }
        myReader.Close();
        Exc_sql.Close();
        selectString += "</select>";
        return selectString;
    }

    /// <summary>
    /// Returns the brand name for YX_ID, or an empty string when no row matches. Any error is
    /// written to the response and swallowed, so callers also get an empty string then.
    /// </summary>
    public string Ret_PinPai(int YX_ID)
    {
        String strPP = "";
        try
        {
            Exc_sql.Open();
            SqlDataReader sdr = Exc_sql.Re_dr("select * from YX_PinPai where YX_ID=" + YX_ID);
            if (sdr.Read())
            {
                strPP = sdr["YX_PinPaiName"].ToString();
            }
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
        finally
        {
            Exc_sql.Close();
        }
        return strPP;
    }
}
