<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        // 网站地址，后台页面以它作标题
        Application["http"] = ChangeHope.ChangHope_DB.Retint("select YX_WebUrl from YX_WebInfo");
    }

    void Application_BeginRequest(object sender, EventArgs e)
    {
        // Mono names no charset unless it is set; the pages are UTF-8
        Response.Charset = "utf-8";
    }
</script>
