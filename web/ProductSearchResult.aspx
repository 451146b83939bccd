<%@ Page Language="C#" CodeFile="ProductSearchResult.aspx.cs" Inherits="HSearchResult" %>
