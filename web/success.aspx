<%@ Page Language="C#" %>
<html>
<head><title>注册成功</title></head>
<body>
<h2>注册成功</h2>
<p>你已成功注册为本站会员。<a href="Yx_VipLogin.aspx">会员登录</a> | <a href="Default.aspx">返回首页</a></p>
</body>
</html>
