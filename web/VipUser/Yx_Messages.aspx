<%@ Page Language="C#" CodeFile="Yx_Messages.aspx.cs" Inherits="VipUser_Yx_Messages" %>
