<%@ Control Language="C#" CodeFile="NewsClass.ascx.cs" Inherits="Admin_channel_NewsClass" %>
