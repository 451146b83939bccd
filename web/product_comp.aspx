<%@ Page Language="C#" Inherits="product_comp" %>
