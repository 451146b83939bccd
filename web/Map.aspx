<%@ Page Language="C#" Inherits="Map" %>
