<%@ Page Language="C#" Inherits="Help" %>
