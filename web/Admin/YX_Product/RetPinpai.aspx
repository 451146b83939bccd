<%@ Page Language="C#" CodeFile="RetPinpai.aspx.cs" Inherits="Admin_YX_Product_RetPinpai" %>
