// Stand-in for the rich text editor control of the admin pages, which no registry serves: a
// textarea whose posted text is the control's Html.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebHtmlEditor
{
    public class HtmlEditor : WebControl, IPostBackDataHandler
    {
        public string Html
        {
            get { return (string)ViewState["Html"] ?? ""; }
            set { ViewState["Html"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "\" rows=\"12\" cols=\"80\">"
                + HttpUtility.HtmlEncode(Html) + "</textarea>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Html = postCollection[postDataKey];
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
