<%@ Page Language="C#" CodeFile="YX_AddArticleClass.aspx.cs" Inherits="Admin_channel_YX_AddArticleClass" %>
<%@ Register Src="NewsClass.ascx" TagName="NewsClass" TagPrefix="uc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><a href="YX_AddArticleClass.aspx?ChannelID=<%= Request["ChannelID"] %>">添加分类</a> |
  <a href="YX_AddArticleClass.aspx?YX_SF=Manage&amp;ChannelID=<%= Request["ChannelID"] %>">分类管理</a></p>
<asp:Panel ID="Panel1" runat="server">
  <table>
    <tr><td>上级分类</td><td><uc1:NewsClass ID="parentClass" runat="server" />（不选为一级分类）</td></tr>
    <tr><td>分类名称</td><td><asp:TextBox ID="ClassName" runat="server" /></td></tr>
    <tr><td>关键字</td><td><asp:TextBox ID="Keys_Words" runat="server" /></td></tr>
    <tr><td>说明</td><td><textarea name="content1" rows="5" cols="60"></textarea></td></tr>
    <tr><td>类型</td><td><asp:CheckBox ID="CheckBox1" runat="server" Text="单页" /></td></tr>
  </table>
  <asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">
  <asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="false">
    <Columns>
      <asp:TemplateColumn HeaderText="分类"><ItemTemplate><%# Str_Class(Convert.ToInt32(Eval("YX_ID"))) %></ItemTemplate></asp:TemplateColumn>
      <asp:TemplateColumn HeaderText="类型"><ItemTemplate><%# ShowPage(Convert.ToInt32(Eval("YX_ArticleType"))) %></ItemTemplate></asp:TemplateColumn>
      <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="YX_AddArticleClass.aspx?YX_SF=Del&amp;YX_MID=<%# Eval("YX_ID") %>&amp;ChannelID=<%# Eval("YX_ChannelClass") %>" onclick="return confirm('确定删除吗？')">删除</a></ItemTemplate></asp:TemplateColumn>
    </Columns>
  </asp:DataGrid>
</asp:Panel>
</form>
</body>
</html>
