<%@ Page Language="C#" CodeFile="Pinglun.aspx.cs" Inherits="Pinglun" %>
