<%@ Page Language="C#" CodeFile="Yx_ProVipInfo.aspx.cs" Inherits="VipUser_Yx_ProVipInfo" %>
