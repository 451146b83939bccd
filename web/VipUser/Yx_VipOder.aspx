<%@ Page Language="C#" CodeFile="Yx_VipOder.aspx.cs" Inherits="VipUser_Yx_VipOder" %>
