<%@ Page Language="C#" CodeFile="DelColl.aspx.cs" Inherits="VipUser_DelColl" %>
