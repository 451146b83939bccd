<%@ Page Language="C#" Inherits="Messages" %>
