<%@ Page Language="C#" CodeFile="YX_EditNews.aspx.cs" Inherits="Admin_channel_YX_EditNews" %>
<%@ Register Src="NewsClass.ascx" TagName="NewsClass" TagPrefix="uc1" %>
<%@ Register Assembly="WebHtmlEditor" Namespace="WebHtmlEditor" TagPrefix="yx" %>
<html>
<head><title>修改文章</title></head>
<body>
<form id="form1" runat="server">
  <table>
    <tr><td>标题</td><td><asp:TextBox ID="CH2" runat="server" Width="400" /></td></tr>
    <tr><td>分类</td><td><uc1:NewsClass ID="news" runat="server" /></td></tr>
    <tr><td>内容</td><td><yx:HtmlEditor ID="WebHtmlEditor1" runat="server" /></td></tr>
    <tr><td>属性</td><td>
      <asp:CheckBox ID="CH14" runat="server" Text="推荐" />
      <asp:CheckBox ID="CH16" runat="server" Text="热点" />
      <asp:CheckBox ID="CH15" runat="server" Text="固顶" />
      <asp:CheckBox ID="CheckBox1" runat="server" Text="审核通过" /></td></tr>
    <tr><td>图片</td><td><input type="text" id="imgUrl" runat="server" /> <asp:CheckBox ID="Checkbox2" runat="server" Text="显示图片" /></td></tr>
  </table>
  <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
