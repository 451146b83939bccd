/*
 * Renders a product detail page for the id in the YX_MID query string. On a first request it
 * either stores a favourite for the logged-in user and ends the response, or takes a different
 * path. On that path it loads the product through ChangHope_Product, looks up its class name,
 * raises its view count, fills the ShowProduct template's placeholders and writes the page.
 * BindPingLun closes exsql before returning, and Page_Load opens it again before its own queries.
 * DZ, propic and C1Round turn the discount string and sale price into the member price.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Text;
using ChangeHope;

public class ShowProduct : System.Web.UI.Page 
{
  /// <summary>
  /// Read when the page object is built; it is null when YX_MID is absent and stays a raw string,
  /// so later uses convert it.
  /// </summary>
  public string id = System.Web.HttpContext.Current.Request.QueryString["YX_MID"];
  public string proname1;
  public string probm;
  public string prodw;
  public string prowht;
  public string procon;
  public string YX_Bpic;
  public string YX_Spic;
  public string kcnum;
  public string StarNum;
  public string prospric;
  public string proxxcon;
  public string prodzpric;
  public string PinPai;
  public string Dzstr;
  /// <summary>
  /// Stays 0 if loading the product throws, so the class lookup then runs with YX_ID=0.
  /// </summary>
  public int classid=0;
  public string classname;
  public string Prokc;
  public string ProNum;
  YX_sql exsql = new YX_sql();
  /// <summary>
  /// The same cookie object is added to the response, given the request's showpro value and then
  /// extended with this product id.
  /// </summary>
  HttpCookie Cooki = new HttpCookie("showpro");
  protected void Page_Load(object sender, EventArgs e)
  {
      {
          ChangeHope_fc.Check_num(Request["YX_MID"]);
          // Runs on every request carrying YX_MID, postbacks included; the comment HTML placed in
          // the page comes from the later call during placeholder filling.
          if (id != null) BindPingLun(id);//调用评论方法

          if (!IsPostBack)
          {
              exsql.Open();
              ChangeHope_fc.Check_num(id);//是否数字

              //以下是收藏商品列表的判断，如果是收藏的话就写入，下次直接调用           

              //获得产品名称，判断是否为空，判断是否是收藏处理
              string Proname = "";
              if (Request.QueryString["Proname"] != null)
                  Proname = Request.QueryString["Proname"];
              // A missing Flag is null, which is not equal to the empty string, so a non-empty
              // Proname alone is enough to enter the favourite branch.
              if ((Request.QueryString["Flag"]) != "" && Proname != "")
              {
                  //先查询会员是否登陆，如果没有登录，提示“你还没有登录” 

                  if (Session["username"] == null)
                  {
                      ChangeHope_fc.Show_Msg("你还没有登陆，请登陆！", "Default.aspx");
                      // Ends the request here, so no product page is rendered after the message.
                      Response.End();
                  }
                  else
                  {
                      //如果登陆，执行收藏操作。

                      string sql1 = "insert into YX_Collection (YX_CollUser,YX_CollName,YX_CollID,YX_CollTime)" +
                          " values (@YX_CollUser,@YX_CollName,@YX_CollID,@YX_CollTime)";
                      // Uses the connection opened just above; the row records the session user,
                      // product name, numeric id and the current server time.
                      SqlCommand com = new SqlCommand(sql1, exsql.con);
                      com.Parameters.Add(new SqlParameter("@YX_CollUser", SqlDbType.VarChar, 50));
                      com.Parameters["@YX_CollUser"].Value = Session["username"].ToString();
                      com.Parameters.Add(new SqlParameter("@YX_CollName", SqlDbType.VarChar, 50));
                      com.Parameters["@YX_CollName"].Value = Proname;
                      com.Parameters.Add(new SqlParameter("@YX_CollID", SqlDbType.Int));
                      // Convert.ToInt32 returns 0 for a null id and throws for text that is not an
                      // integer.
                      com.Parameters["@YX_CollID"].Value = Convert.ToInt32(id);
                      com.Parameters.Add(new SqlParameter("@YX_CollTime", SqlDbType.DateTime));
                      com.Parameters["@YX_CollTime"].Value = DateTime.Now;
                      com.ExecuteNonQuery();
                      ChangeHope_fc.Show_Msg("成功收藏！", "Default.aspx");
                      Response.End();
                  }
              }


              //将.cookie全部删除，只保留10分钟           

              Cooki.Value = "0";
              Response.Cookies.Add(Cooki);
              Cooki.Value = (Request.Cookies["showpro"] ?? Cooki).Value;
              Response.Cookies.Add(Cooki);
              // This returns the Cooki object added above. With no showpro cookie in the request,
              // id 7 gives "0,7"; with a request value of "0,5" it gives "0,5,7".
              HttpCookie shown = Response.Cookies["showpro"];
              shown.Value = shown.Value + "," + id;
              // Setting Expires on Cooki also affects shown, which is the same object, so the list
              // lasts ten minutes.
              Cooki.Expires = DateTime.Now.Add(TimeSpan.FromMinutes(10));
              int i = Convert.ToInt32(id);
              ChangHope_Product Prod = new ChangHope_Product();
              Prod.SelectPro(i);
              // If any property read throws, the remaining fields keep their defaults: strings
              // stay null and classid stays 0.
              try
              {
                  proname1 = Prod.YXProductName;
                  probm = Prod.YBMa;
                  prodw = Prod.YXProDw;
                  prowht = Prod.YXProWeight.ToString();
                  procon = Prod.YXProCon;
                  proxxcon = Prod.YXProXXCon;
                  prospric = Prod.YXProPrice.ToString();
                  Dzstr = Prod.YXProDZ;
                  classid = Prod.YXClass;
                  YX_Bpic = Prod.YXBpic;
                  YX_Spic = Prod.YXSpic;
                  PinPai = Prod.YXPinPai;
                  Prokc = Prod.YXKcNum.ToString();
                  ProNum = Prod.YXViewNums.ToString();
                  StarNum = Prod.YXStarNum.ToString();
              }
              catch (Exception) { }
              // classname stays null when no class row matches.
              string sql2 = "select YX_ClassName from YX_ProductClass where YX_ID=" + classid;
              SqlDataReader dr = exsql.Re_dr(sql2);
              if (dr.Read())
                  classname = dr[0].ToString();
              dr.Close();
              dr.Dispose();
              // The product was read before this update, so the visit count shown excludes the
              // current view.
              string sql3 = "update YX_Product set YX_ViewNum=YX_ViewNum+1 where YX_ID=" + Convert.ToInt32(id);
              exsql.YX_ExecSql(sql3);
              string templatestr = "";
              StringBuilder temp = new StringBuilder();
              ChangeHope_CMS s = new ChangeHope_CMS();
              // A null PinPai converts to 0.
              string pinpai = s.Hope_pinpainame(Convert.ToInt32(PinPai));
              templatestr = s.GetMob("ShowProduct", s.TemplateID());
              templatestr = s.GetUserTag(templatestr);
              templatestr = s.ReplaceHtmlTag(templatestr);
              templatestr = s.GetStaticTag(templatestr);
              temp.Append(templatestr);

              // Placeholders whose value is null are replaced with nothing, so the token simply
              // disappears.
              temp.Replace("{$Hope_Show_Prokc$}", Prokc);//库存
              temp.Replace("{$Hope_Show_ProID$}", id);//商品编号
              temp.Replace("{$Hope_Show_ClassName$}", classname); //类型名称
              temp.Replace("{$Hope_Show_ClassID$}", classid.ToString());//类型编号
              temp.Replace("{$Hope_Show_ProSPic$}", YX_Spic);//小图片
              temp.Replace("{$Hope_Show_ProBPic$}", YX_Bpic);//大图片
              temp.Replace("{$Hope_Show_ProName$}", proname1);//产品名称
              temp.Replace("{$Hope_Show_ProBianMa$}", probm); //商品编码
              temp.Replace("{$Hope_Show_ProDw$}", prodw); //产品单位
              temp.Replace("{$Hope_Show_ProWht$}", prowht);//产品重量
              temp.Replace("{$Hope_Show_ProNum$}", ProNum);//访问次数
              temp.Replace("{$Hope_Show_star$}", StarNum);//星级评比
              temp.Replace("{$Hope_Show_ProPinPai$}", pinpai); //品牌
              temp.Replace("{$Hope_Show_Procon$}", ChangeHope_fc.newstr(ChangeHope_CMS.DealHtml(procon), 50)); //说明
              temp.Replace("{$Hope_Show_ProXXcon$}", proxxcon);//详细介绍
              // The sale price is rounded to one decimal place, for example 3.26 becomes 3.3.
              temp.Replace("{$Hope_Show_ProPic$}", (C1Round(Convert.ToDouble(prospric), 1)).ToString());//销售价
              // Example: with Dzstr "9,…" and a price of 12.35, propic gives 11.115, and C1Round
              // turns that into 11.1.
              temp.Replace("{$Hope_Show_ProDzPic$}", (C1Round(propic(DZ(Dzstr), Convert.ToDouble(prospric)), 1)).ToString());//会员价            
              temp.Replace("{$Hope_ProPinglun$}", BindPingLun(id)); //显示评论
              temp.Replace("{$Hope_Skin$}", s.SitSkinName());
              Response.Write(temp.ToString());
          }
      }
  }
  /// <summary>
  /// Builds HTML for up to ten comments on product id. Each comment is numbered from 1 and shows
  /// its time, content, email and score, with the shop reply in a shaded second row.
  /// </summary>
  private string BindPingLun(string id)
  {
      string returnstr = "";
      try
      {
          exsql.Open();
      }
      catch (Exception ex)
      {
          Response.Write("数据库连接时出错！" + ex.Message);
      }
      string strSql1 = "SELECT TOP 10 * FROM Yx_PingLun WHERE YX_MID=@YX_MID";
      SqlDataReader dr1 = null;
      SqlCommand sqlCmd = new SqlCommand(strSql1, exsql.con);
      // A null id is sent as an empty string.
      sqlCmd.Parameters.AddWithValue("@YX_MID", id ?? "");
      try
      {
          dr1 = sqlCmd.ExecuteReader();
          int i = 1;
          while (dr1.Read())
          {
              returnstr = returnstr + "<table border=0 width=100% cellpadding=0 cellspacing=0 " + "><tr><td width=80 align=right height=25 style='word-break:break-all'><font color=#6699cc>" + i + ".网友评论：</font></td>" + "<td align=left style='word-break:break-all'>" + HttpUtility.HtmlEncode(dr1["Yx_Time"].ToString()) + "&nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(dr1["Yx_Content"].ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;Email：" + HttpUtility.HtmlEncode(dr1["Yx_Email"].ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;评分：" + HttpUtility.HtmlEncode(dr1["Yx_Number"].ToString()) + "分</td></tr><tr><td align=right bgcolor=WhiteSmoke height=25><font color=#6699cc>" + "店主回复：</font></td>" + "<td style='word-break:break-all' align=left bgcolor=WhiteSmoke><font color=#999999>" + dr1["Yx_Reply"].ToString() + "</font></td></tr></table>";
              i++;
          }
          // If i is still 1, no row was read, so the "no comments" text is returned instead.
          if (i == 1)
          {
              returnstr = "<font color=#6699cc>暂无任何评论！</font>";
          }
      }
      catch (Exception ex)
      {
          // On a query error the message is written to the response, and any rows already built
          // are still returned.
          Response.Write("查询商品评论时出错！" + ex.Message);
      }
      // The reader is closed only if ExecuteReader succeeded, but exsql is always closed.
      if (dr1 != null) dr1.Close();
      exsql.Close();
      return returnstr;
  }
  /// <summary>
  /// Parses the text before the first comma, so "8.5,x" gives 8.5; a string without a comma makes
  /// Substring throw.
  /// </summary>
  private double DZ(string str)
  {
      int comma = str.IndexOf(",");
      return Convert.ToDouble(str.Substring(0, comma));
  }
  private double C1Round(double value, int digit)
  {
      // Scales the value, adds 0.5 and floors it, so halves round upward. For example, -1.25
      // becomes -12 after scaling and adding, giving -1.2.
      double vt = Math.Pow(10, digit);
      double vd = value * vt;
      vd += 0.5;
      return Math.Floor(vd) / vt;
  }
  private double propic(double DZ, double Price)
  {
      // DZ is counted in tenths, so a DZ of 8 on a price of 50 gives 40.
      return DZ * Price * 0.1;
  }
}
