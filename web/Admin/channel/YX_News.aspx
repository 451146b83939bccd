<%@ Page Language="C#" CodeFile="YX_News.aspx.cs" Inherits="Admin_channel_YX_News" %>
<%@ Register Src="NewsClass.ascx" TagName="NewsClass" TagPrefix="uc1" %>
<%@ Register Assembly="WebHtmlEditor" Namespace="WebHtmlEditor" TagPrefix="yx" %>
<html>
<head><title>文章管理</title></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><a href="YX_News.aspx?ChannelID=<%= Request["ChannelID"] %>">添加文章</a> |
  <a href="YX_News.aspx?YX_FS=Admin&amp;ChannelID=<%= Request["ChannelID"] %>">所有文章</a> |
  <a href="YX_News.aspx?YX_FS=Admin&amp;YX_fla=1&amp;ChannelID=<%= Request["ChannelID"] %>">未审核</a> |
  <a href="YX_News.aspx?YX_FS=Admin&amp;YX_fla=2&amp;ChannelID=<%= Request["ChannelID"] %>">已审核</a> |
  <a href="YX_AddArticleClass.aspx?YX_SF=Manage&amp;ChannelID=<%= Request["ChannelID"] %>">分类管理</a></p>
<asp:Panel ID="Panel1" runat="server">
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
  <asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">
  <uc1:NewsClass ID="listClass" runat="server" />
  <asp:Button ID="Button3" runat="server" Text="按分类查看" OnClick="Button3_Click" />
  <asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="false" OnItemDataBound="dg1_ItemDataBound">
    <Columns>
      <asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="YX_CH" value="<%# Eval("YX_ID") %>" /></ItemTemplate></asp:TemplateColumn>
      <asp:BoundColumn DataField="YX_ID" HeaderText="编号" />
      <asp:BoundColumn DataField="YX_NewsTitle" HeaderText="标题" />
      <asp:TemplateColumn HeaderText="分类"><ItemTemplate><%# Ret_name(Convert.ToInt32(Eval("YX_NewsClass"))) %></ItemTemplate></asp:TemplateColumn>
      <asp:TemplateColumn HeaderText="属性"><ItemTemplate><%# Ret_stat(Convert.ToInt32(Eval("YX_SH")), "审") %><%# Ret_stat(Convert.ToInt32(Eval("YX_Stat1")), "荐") %><%# Ret_stat(Convert.ToInt32(Eval("YX_Stat2")), "热") %><%# Ret_stat(Convert.ToInt32(Eval("YX_Stat3")), "顶") %></ItemTemplate></asp:TemplateColumn>
      <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="YX_EditNews.aspx?YX_MID=<%# Eval("YX_ID") %>&amp;ChannelID=<%# Eval("YX_ChannelID") %>">修改</a> <a href="YX_News.aspx?YX_FS=Del&amp;YX_MID=<%# Eval("YX_ID") %>&amp;ChannelID=<%# Eval("YX_ChannelID") %>">删除</a></ItemTemplate></asp:TemplateColumn>
    </Columns>
  </asp:DataGrid>
  <asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
  <asp:HyperLink ID="start" runat="server" Text="首页" /> <asp:HyperLink ID="prev" runat="server" Text="上一页" />
  <asp:HyperLink ID="next" runat="server" Text="下一页" /> <asp:HyperLink ID="max" runat="server" Text="尾页" />
  <asp:DropDownList ID="iPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="sic" />
  <br />
  <asp:DropDownList ID="DropDownList1" runat="server">
    <asp:ListItem Value="0">审核通过</asp:ListItem>
    <asp:ListItem Value="10">审批打回</asp:ListItem>
    <asp:ListItem Value="1">删除</asp:ListItem>
    <asp:ListItem Value="2">设为热点</asp:ListItem>
    <asp:ListItem Value="3">取消热点</asp:ListItem>
    <asp:ListItem Value="4">固顶</asp:ListItem>
    <asp:ListItem Value="5">取消固顶</asp:ListItem>
    <asp:ListItem Value="6">推荐</asp:ListItem>
    <asp:ListItem Value="7">取消推荐</asp:ListItem>
    <asp:ListItem Value="8">清空本频道</asp:ListItem>
    <asp:ListItem Value="9">本频道全部审核</asp:ListItem>
  </asp:DropDownList>
  <asp:Button ID="Button2" runat="server" Text="执行" OnClick="Button2_Click" />
</asp:Panel>
</form>
</body>
</html>
