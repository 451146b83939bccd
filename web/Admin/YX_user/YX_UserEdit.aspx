<%@ Page Language="C#" CodeFile="YX_UserEdit.aspx.cs" Inherits="Admin_YX_user_YX_UserEdit" %>
<html>
<head><title>修改会员</title></head>
<body>
<form id="form1" runat="server">
<table>
  <tr><td>用户名</td><td><asp:Label ID="Label1" runat="server" /></td></tr>
  <tr><td>新密码</td><td><asp:TextBox ID="vippassword" runat="server" />（不改请留空）</td></tr>
  <tr><td>会员等级</td><td><asp:DropDownList ID="DropDownList1" runat="server" /></td></tr>
  <tr><td>积分</td><td><asp:TextBox ID="JF" runat="server" /></td></tr>
  <tr><td>真实姓名</td><td><asp:TextBox ID="viprealname" runat="server" /></td></tr>
  <tr><td>性别</td><td><asp:RadioButtonList ID="vipsex" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="0">女</asp:ListItem><asp:ListItem Value="1">男</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>密码问题</td><td><asp:TextBox ID="vipquestion" runat="server" /></td></tr>
  <tr><td>密码答案</td><td><asp:TextBox ID="vipanswer" runat="server" /></td></tr>
  <tr><td>Email</td><td><asp:TextBox ID="vipemail" runat="server" /></td></tr>
  <tr><td>电话</td><td><asp:TextBox ID="viptel" runat="server" /></td></tr>
  <tr><td>手机</td><td><asp:TextBox ID="vipmobile" runat="server" /></td></tr>
  <tr><td>地址</td><td><asp:TextBox ID="vipaddr" runat="server" /></td></tr>
  <tr><td>邮编</td><td><asp:TextBox ID="vippost" runat="server" /></td></tr>
  <tr><td>生日</td><td><asp:TextBox ID="vipborn" runat="server" /></td></tr>
  <tr><td>MSN</td><td><asp:TextBox ID="vipmsn" runat="server" /></td></tr>
  <tr><td>QQ</td><td><asp:TextBox ID="vipqq" runat="server" /></td></tr>
  <tr><td>主页</td><td><asp:TextBox ID="viphome" runat="server" /></td></tr>
  <tr><td>合同</td><td><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Button ID="modiinfo" runat="server" Text="保存" OnClick="modiinfo_Click1" /> <asp:Label ID="Label2" runat="server" />
</form>
</body>
</html>
