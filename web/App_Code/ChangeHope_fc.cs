/*
 * Helpers for request pages: a digit-only check on query values, alert scripts written straight
 * into the response, and HTML encoding of text for saving and display. Check_num builds on RteNum,
 * and the two-argument newstr trims before handing off to the one-argument form, so both encode
 * the same way.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace ChangeHope
{
    /// <summary>
    /// 公共函数：数字检查、提示信息、字符处理。
    /// </summary>
    public class ChangeHope_fc
    {
        /// <summary>
        /// 是否为整数，null 返回 false
        /// </summary>
        public static bool RteNum(string str)
        {
            // An empty string fails because + needs at least one digit, and a sign or decimal
            // point also fails.
            return str != null && Regex.IsMatch(str, @"^\d+$");
        }

        /// <summary>
        /// 参数存在而不是数字时提示并结束输出
        /// </summary>
        public static void Check_num(string str)
        {
            // A missing parameter (null) passes, so callers must handle null themselves; any other
            // value that fails RteNum stops the page after the alert.
            if (str != null && !RteNum(str))
            {
                HttpContext.Current.Response.Write("<script>alert('参数错误！');history.back();</script>");
                // Ending the response keeps any later page code from running with the bad value.
                HttpContext.Current.Response.End();
            }
        }

        public static void Show_Msg(string msg)
        {
            // The message is JavaScript-string-encoded so quotes or line breaks in it cannot end
            // the alert literal; unlike Check_num, the response is not ended, so the page keeps
            // running.
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');history.back();</script>");
        }

        public static void Show_Msg(string msg, string url)
        {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
        }

        /// <summary>
        /// 处理字符，使其可以安全保存和显示
        /// </summary>
        public static string newstr(string str)
        {
            if (str == null)
                return "";
            return HttpUtility.HtmlEncode(str);
        }

        /// <summary>
        /// 截取前 n 个字符再处理
        /// </summary>
        public static string newstr(string str, int n)
        {
            // The cut comes before encoding, so n counts raw characters: "a<b" with n 2 gives
            // "a&lt;", and the encoded result can be longer than n.
            if (str != null && str.Length > n)
                str = str.Substring(0, n);
            return newstr(str);
        }
    }
}
