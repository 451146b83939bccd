using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_YX_Product_YX_UpFile2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (FileUpload1.PostedFile != null)
        {
            string pass = "YX_UpFile"+"/" + "Big" + "/";
            string MatchEx = FileUpload1.FileName;
            string oldExc, newExc;
            int i = MatchEx.IndexOf(".");
            oldExc = MatchEx.Substring(i + 1).ToLower();
            if ((oldExc != "gif") && (oldExc != "jpg") && (oldExc != "jpeg") && (oldExc != "bmp"))
            {
                Response.Write("<script>alert('图片只支持－－－gif|jpg|jpeg|bmp');location.href='YX_Upfile2.aspx';</script>");
                Response.End();
            }

            newExc = sjname() + "." + oldExc;

            String picName = Server.MapPath("~") + "\\YX_UpFile\\Big\\" + newExc;
            string MatchNa = FileUpload1.FileContent.Length.ToString();


            FileUpload1.PostedFile.SaveAs(picName);

            Response.Write("<script>parent.document.form1.imgUrl2.value='" + pass + newExc + "';</script>");

        }
    }
    public string sjname()
    {
        string name = null;
        name = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        return name;
    }
}
