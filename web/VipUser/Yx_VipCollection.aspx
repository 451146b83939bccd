<%@ Page Language="C#" CodeFile="Yx_VipCollection.aspx.cs" Inherits="VipUser_Yx_VipCollection" %>
