<%@ Page Language="C#" Inherits="OrderSearch" %>
