<%@ Page Language="C#" CodeFile="Productlist_1.aspx.cs" Inherits="Productlist_1" %>
