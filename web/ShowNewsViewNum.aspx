<%@ Page Language="C#" CodeFile="ShowNewsViewNum.aspx.cs" Inherits="showNewsViewnum" %>
