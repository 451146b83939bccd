/*
 * When a state value is in the request, this selects every YX_PinPai row whose comma-separated
 * yx_classid list contains that value and streams the rows to the response as indented XML.
 * Response.End then stops the request, and the finally block still closes the connection opened at
 * load.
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
using System.Xml;

public partial class Admin_YX_Product_RetPinpai : System.Web.UI.Page
{
    YX_sql Exsql = new YX_sql();
    protected void Page_Load(object sender, EventArgs e)
    {
       
        Exsql.Open();
        try
        {
            if (Request["state"] != null)
            {
                string state = Request["state"];
                // Commas are added around both the column and the parameter, so only whole list
                // items match. For example, state "3" matches "1,3,5" but not "13,4".
                SqlDataAdapter sda=new SqlDataAdapter("select * from YX_PinPai where ','+yx_classid+',' like '%,'+@state+',%'",Exsql.con);
                sda.SelectCommand.Parameters.AddWithValue("@state", state);
                DataSet ds = new DataSet("PinPai");
                sda.Fill(ds);
                XmlTextWriter xt = new XmlTextWriter(Response.OutputStream,Response.ContentEncoding );
                xt.Formatting = Formatting.Indented;
                xt.Indentation = 4;
                xt.IndentChar = ' ';
                ds.WriteXml(xt);
                xt.Flush();
                Response.End();
                xt.Close();
            }
        }
        finally
        {
            Exsql.Close();
        }
    }
}
