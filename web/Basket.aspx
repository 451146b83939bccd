<%@ Page Language="C#" CodeFile="Basket.aspx.cs" Inherits="Basket" %>
