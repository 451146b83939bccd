<%@ Page Language="C#" CodeFile="VipReg.aspx.cs" Inherits="VipUser_VipReg" %>
