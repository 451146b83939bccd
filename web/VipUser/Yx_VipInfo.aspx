<%@ Page Language="C#" CodeFile="Yx_VipInfo.aspx.cs" Inherits="VipUser_Yx_VipInfo" %>
