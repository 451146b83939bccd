<%@ Page Language="C#" CodeFile="Satr.aspx.cs" Inherits="Satr" EnableEventValidation="false" %>
<html>
<head><title>商品评星</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="Panel1" runat="server">
  请为商品评星：
  <asp:RadioButton ID="Star1" runat="server" GroupName="Star" Text="1星" />
  <asp:RadioButton ID="Star2" runat="server" GroupName="Star" Text="2星" />
  <asp:RadioButton ID="Star3" runat="server" GroupName="Star" Text="3星" />
  <asp:RadioButton ID="Star4" runat="server" GroupName="Star" Text="4星" />
  <asp:RadioButton ID="Star5" runat="server" GroupName="Star" Text="5星" />
  <asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">评星成功，谢谢！</asp:Panel>
</form>
</body>
</html>
