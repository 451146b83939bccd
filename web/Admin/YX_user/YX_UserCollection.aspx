<%@ Page Language="C#" CodeFile="YX_UserCollection.aspx.cs" Inherits="Admin_YX_user_YX_UserCollection" %>
<html>
<head><title>会员收藏</title></head>
<body>
<form id="form1" runat="server">
  <asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="false" OnItemDataBound="dg1_ItemDataBound">
    <Columns>
      <asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="YX_CH" value="<%# Eval("YX_ID") %>" /></ItemTemplate></asp:TemplateColumn>
      <asp:BoundColumn DataField="YX_ID" HeaderText="编号" />
      <asp:BoundColumn DataField="YX_CollUser" HeaderText="会员" />
      <asp:BoundColumn DataField="YX_CollName" HeaderText="商品名称" />
      <asp:BoundColumn DataField="YX_CollTime" HeaderText="收藏时间" />
      <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="YX_UserCollection.aspx?YX_FS=Del&amp;YX_MID=<%# Eval("YX_ID") %>">删除</a></ItemTemplate></asp:TemplateColumn>
    </Columns>
  </asp:DataGrid>
  <asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
  <asp:HyperLink ID="start" runat="server" Text="首页" /> <asp:HyperLink ID="prev" runat="server" Text="上一页" />
  <asp:HyperLink ID="next" runat="server" Text="下一页" /> <asp:HyperLink ID="max" runat="server" Text="尾页" />
  <asp:DropDownList ID="iPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="sic" />
  <asp:Button ID="Button2" runat="server" Text="删除所选" OnClick="Button2_Click" />
</form>
</body>
</html>
