<%@ Control Language="C#" CodeFile="Uc_admin_left.ascx.cs" Inherits="VipUser_Left_vip" %>
<div class="left">
  欢迎你，<asp:Label ID="username" runat="server" /><br />
  <asp:Label ID="MyCar" runat="server" /><br />
  <asp:Button ID="vipcenter" runat="server" Text="会员中心" OnClick="vipcenter_Click" />
  <asp:Button ID="vipout" runat="server" Text="注销" OnClick="vipout_Click" />
  <asp:Button ID="goout" runat="server" Text="退出" OnClick="goout_Click" />
</div>
