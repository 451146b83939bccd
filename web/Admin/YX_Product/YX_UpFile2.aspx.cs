/*
 * Saves an uploaded image under YX_UpFile\Big with a name built from the current time in
 * yyyyMMddHHmmssfff form. It then writes a script that puts the relative path into the parent
 * page's imgUrl2 field.
 */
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
            string path = "YX_UpFile"+"/" + "Big" + "/";
            string fileName = FileUpload1.FileName;
            string extension, newName;
            // The extension is taken after the first dot, so "a.b.jpg" yields "b.jpg" and is
            // rejected. A name with no dot gives -1, Substring(0) returns the whole name, and that
            // fails the check too.
            int i = fileName.IndexOf(".");
            extension = fileName.Substring(i + 1).ToLower();
            if ((extension != "gif") && (extension != "jpg") && (extension != "jpeg") && (extension != "bmp"))
            {
                Response.Write("<script>alert('图片只支持－－－gif|jpg|jpeg|bmp');location.href='YX_Upfile2.aspx';</script>");
                Response.End();
            }

            // The name is unique only to the millisecond.
            newName = sjname() + "." + extension;

            String picName = Server.MapPath("~") + "\\YX_UpFile\\Big\\" + newName;


            FileUpload1.PostedFile.SaveAs(picName);

            Response.Write("<script>parent.document.form1.imgUrl2.value='" + path + newName + "';</script>");

        }
    }
    public string sjname()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmssfff");
    }
}
