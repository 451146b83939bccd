<%@ Page Language="C#" CodeFile="Yx_ModiPass.aspx.cs" Inherits="VipUser_Yx_ModiPass" %>
