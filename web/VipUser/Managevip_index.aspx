<%@ Page Language="C#" CodeFile="Managevip_index.aspx.cs" Inherits="VipUser_Managevip_index" %>
<%@ Register Src="Uc_admin_left.ascx" TagName="Left" TagPrefix="uc1" %>
<form id="form1" runat="server">
  <uc1:Left ID="Left1" runat="server" />
</form>
