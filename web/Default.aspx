<%@ Page Language="C#" %>
<html>
<head><title>网上商城</title></head>
<body>
<h1>网上商城</h1>
<ul>
  <li><a href="/Productlist_1.aspx">商品列表</a></li>
  <li><a href="/Basket.aspx?mode=view">购物车</a></li>
  <li><a href="/Help.aspx">帮助中心</a> | <a href="/Map.aspx">网站地图</a> | <a href="/Messages.aspx">留言</a> | <a href="/OrderSearch.aspx">订单查询</a></li>
  <li><a href="/Yx_VipLogin.aspx">会员登录</a> | <a href="/VipUser/VipReg.aspx">会员注册</a> | <a href="/VipUser/Managevip_index.aspx">会员中心</a></li>
</ul>
<form action="/Productlist_1.aspx" method="get">
  <input type="text" name="SearchText" />
  <select name="SearchKind"><option value="1">商品名称</option><option value="2">关键字</option><option value="3">商品编号</option><option value="4">商品内容</option></select>
  <input type="submit" value="搜索" />
</form>
</body>
</html>
