<%@ Page Language="C#" CodeFile="addziduan.aspx.cs" Inherits="Admin_YX_Product_addziduan" %>
<html>
<head><title>自定义字段</title></head>
<body>
<form id="form1" runat="server">
<table>
  <tr><th>编号</th><th>类型名称</th><th>字段</th><th>操作</th></tr>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
      <tr><td><%# Eval("YX_ID") %></td><td><%# Eval("zdname") %></td>
        <td><%# Eval("zd1") %> <%# Eval("zd2") %> <%# Eval("zd3") %> <%# Eval("zd4") %> <%# Eval("zd5") %> <%# Eval("zd6") %> <%# Eval("zd7") %> <%# Eval("zd8") %> <%# Eval("zd9") %> <%# Eval("zd10") %></td>
        <td><a href="addziduan.aspx?Flag=Del&amp;YX_ID=<%# Eval("YX_ID") %>">删除</a></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
类型名称 <input type="text" id="zdname" runat="server" /><br />
字段 <input type="text" id="zd1" runat="server" /><input type="text" id="zd2" runat="server" /><input type="text" id="zd3" runat="server" /><input type="text" id="zd4" runat="server" /><input type="text" id="zd5" runat="server" /><br />
<input type="text" id="zd6" runat="server" /><input type="text" id="zd7" runat="server" /><input type="text" id="zd8" runat="server" /><input type="text" id="zd9" runat="server" /><input type="text" id="zd10" runat="server" /><br />
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
</form>
</body>
</html>
