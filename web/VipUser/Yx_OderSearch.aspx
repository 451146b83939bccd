<%@ Page Language="C#" CodeFile="Yx_OderSearch.aspx.cs" Inherits="VipUser_Yx_OderSearch" %>
