<%@ Page Language="C#" CodeFile="Yx_VipLogin.aspx.cs" Inherits="Yx_VipLogin" %>
<html>
<head><title>会员登录</title></head>
<body>
<h2>会员登录</h2>
<form action="Yx_VipLogin.aspx" method="post">
  用户名 <input type="text" name="username" />
  密码 <input type="password" name="password" />
  <input type="submit" value="登录" /> <a href="VipUser/VipReg.aspx">注册</a>
</form>
</body>
</html>
