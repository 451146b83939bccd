-- The page templates (template set 1): plain HTML with each page's placeholders and forms.
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('HelpCenter', 1, '<html><head><title>帮助中心 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>帮助中心</h2>
<p>购物流程：选择商品，放入购物车，提交订单。</p>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Map', 1, '<html><head><title>网站地图 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>网站地图</h2>
<p><a href="/Productlist_1.aspx">商品</a> <a href="/VipUser/Managevip_index.aspx">会员中心</a></p>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Messages', 1, '<html><head><title>留言 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>留言</h2>
<p>有问题请登录会员中心给我们留言。</p>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('OrderSearch', 1, '<html><head><title>订单查询 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>订单查询</h2>
<p>登录后可在会员中心查询订单：<a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Product_Comp', 1, '<html><head><title>商品比较 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>商品比较</h2>
<p>请在商品列表中选择要比较的商品。</p>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('HSearchResult', 1, '<html><head><title>搜索结果 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>搜索结果</h2>
<form action="/Productlist_1.aspx" method="get"><input name="SearchText" /><select name="SearchKind"><option value="1">名称</option><option value="2">关键字</option><option value="3">编号</option><option value="4">内容</option></select><input type="submit" value="搜索" /></form>
{$Hope_ProductList$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Productlist_1', 1, '<html><head><title>商品列表 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>商品列表</h2>
<form action="/Productlist_1.aspx" method="get"><input name="SearchText" /><select name="SearchKind"><option value="1">名称</option><option value="2">关键字</option><option value="3">编号</option><option value="4">内容</option></select><input type="submit" value="搜索" /></form>
{$Product_1_searchdisplay$}
{$Hope_ProductList$}
<h3>最新文章</h3>{$Hope_NewArticles$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('ShowProduct', 1, '<html><head><title>{$Hope_Show_ProName$} - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>{$Hope_Show_ProName$}</h2>
<table>
<tr><td>商品名称</td><td>{$Hope_Show_ProName$}</td></tr>
<tr><td>商品编码</td><td>{$Hope_Show_ProBianMa$}</td></tr>
<tr><td>分类</td><td><a href="/Productlist_1.aspx?ClassID={$Hope_Show_ClassID$}">{$Hope_Show_ClassName$}</a></td></tr>
<tr><td>品牌</td><td>{$Hope_Show_ProPinPai$}</td></tr>
<tr><td>单位</td><td>{$Hope_Show_ProDw$}</td></tr>
<tr><td>重量</td><td>{$Hope_Show_ProWht$}</td></tr>
<tr><td>库存</td><td>{$Hope_Show_Prokc$}</td></tr>
<tr><td>访问次数</td><td>{$Hope_Show_ProNum$}</td></tr>
<tr><td>星级</td><td>{$Hope_Show_star$} <a href="/Satr.aspx?id={$Hope_Show_ProID$}">评星</a></td></tr>
<tr><td>市场价</td><td>{$Hope_Show_ProPic$}</td></tr>
<tr><td>会员价</td><td>{$Hope_Show_ProDzPic$}</td></tr>
<tr><td>说明</td><td>{$Hope_Show_Procon$}</td></tr>
</table>
<img src="/{$Hope_Show_ProSPic$}" alt="" /> <img src="/{$Hope_Show_ProBPic$}" alt="" />
<p><a href="/Basket.aspx?YX_ID={$Hope_Show_ProID$}">放入购物车</a> <a href="/ShowProduct.aspx?YX_MID={$Hope_Show_ProID$}&amp;Flag=1&amp;Proname={$Hope_Show_ProName$}">收藏</a> <a href="/Pinglun.aspx?YX_MID={$Hope_Show_ProID$}&amp;YX_ProName={$Hope_Show_ProName$}">发表评论</a></p>
<div class="xx">{$Hope_Show_ProXXcon$}</div>
<h3>商品评论</h3>{$Hope_ProPinglun$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Show_ModeNews', 1, '<html><head><title>文章 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>文章</h2>
<h3>{$News_UrlName$}</h3>
{$Hope_NewsList$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Pinglun', 1, '<html><head><title>商品评论 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>商品评论</h2>
<h3>{$Hope_Show_ProName$}</h3>
{$Hope_ProPingLun$}
<form action="/Pinglun.aspx?YX_MID={$Hope_Show_ProID$}&amp;flag=Add" method="post">
<input type="hidden" name="YX_ProName" value="{$Hope_Show_ProName$}" />
姓名 <input name="pname" /> Email <input name="pemail" /> 评分 <select name="pnumber"><option>5</option><option>4</option><option>3</option><option>2</option><option>1</option></select><br />
<textarea name="pcontent" rows="5" cols="60"></textarea><br /><input type="submit" value="发表评论" />
</form>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Basket', 1, '<html><head><title>购物车 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>购物车</h2>
<form action="/Basket.aspx?flag=Update" method="post">
<table><tr><th>删除</th><th>编号</th><th>商品名称</th><th>市场价</th><th>折扣</th><th>会员价</th><th>数量</th><th>小计</th></tr>
{$Hope_ShopeCart$}
</table>
<p>{$Hope_ProSole$}</p>
<input type="submit" value="更新购物车" /> <a href="/Basket.aspx?flag=Clear">清空购物车</a> <a href="/Productlist_1.aspx">继续购物</a>
</form>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('VipReg', 1, '<html><head><title>会员注册 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>会员注册</h2>
<form action="/VipUser/VipReg.aspx?Action=Add" method="post"><table>
<tr><td>用户名</td><td><input name="vipname" /></td></tr>
<tr><td>密码</td><td><input name="vippassword" type="password" /></td></tr>
<tr><td>真实姓名</td><td><input name="viprealname" /></td></tr>
<tr><td>密码问题</td><td><input name="vipquestion" /></td></tr>
<tr><td>密码答案</td><td><input name="vipanswer" /></td></tr>
<tr><td>Email</td><td><input name="vipemail" /></td></tr>
<tr><td>电话</td><td><input name="viptel" /></td></tr>
<tr><td>手机</td><td><input name="vipmobile" /></td></tr>
<tr><td>地址</td><td><input name="vipaddr" /></td></tr>
<tr><td>邮编</td><td><input name="vippost" /></td></tr>
<tr><td>生日</td><td><input name="vipborn" /></td></tr>
<tr><td>MSN</td><td><input name="vipmsn" /></td></tr>
<tr><td>QQ</td><td><input name="vipqq" /></td></tr>
<tr><td>主页</td><td><input name="viphome" /></td></tr>
<tr><td>收货人</td><td><input name="vippname" /></td></tr>
<tr><td>收货人Email</td><td><input name="vippemail" /></td></tr>
<tr><td>收货人电话</td><td><input name="vipptel" /></td></tr>
<tr><td>收货人邮编</td><td><input name="vipppost" /></td></tr>
<tr><td>收货地址</td><td><input name="vippaddr" /></td></tr>
<tr><td>性别</td><td><input type="radio" name="vipsex" value="1" checked="checked" />男 <input type="radio" name="vipsex" value="0" />女</td></tr>
</table><input type="submit" value="注册" /></form>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Managevip_index', 1, '<html><head><title>会员中心 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>会员中心</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<p>欢迎来到会员中心。</p>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_VipInfo', 1, '<html><head><title>会员资料 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>会员资料</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<form action="/VipUser/Yx_VipInfo.aspx?Action=Update" method="post"><table>
<tr><td>真实姓名</td><td><input name="viprealname" value="{$Hope_UserTName$}" /></td></tr>
<tr><td>密码问题</td><td><input name="vipquestion" value="{$Hope_UserQuestion$}" /></td></tr>
<tr><td>密码答案</td><td><input name="vipanswer" value="{$Hope_UserAnswer$}" /></td></tr>
<tr><td>Email</td><td><input name="vipemail" value="{$Hope_UserEmail$}" /></td></tr>
<tr><td>电话</td><td><input name="viptel" value="{$Hope_UserTel$}" /></td></tr>
<tr><td>手机</td><td><input name="vipmobile" value="{$Hope_UserMovePhoto$}" /></td></tr>
<tr><td>地址</td><td><input name="vipaddr" value="{$Hope_UserAddr$}" /></td></tr>
<tr><td>邮编</td><td><input name="vippost" value="{$Hope_UserPost$}" /></td></tr>
<tr><td>生日</td><td><input name="vipborn" value="{$Hope_UserBirthday$}" /></td></tr>
<tr><td>MSN</td><td><input name="vipmsn" value="{$Hope_UserMSN$}" /></td></tr>
<tr><td>QQ</td><td><input name="vipqq" value="{$Hope_UserQQ$}" /></td></tr>
<tr><td>主页</td><td><input name="viphome" value="{$Hope_UserWebSit$}" /></td></tr>
<tr><td>性别</td><td>{$Hope_UserSex$}</td></tr>
</table><input type="submit" value="保存" /></form>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_ProVipInfo', 1, '<html><head><title>收货人信息 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>收货人信息</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<form action="/VipUser/Yx_ProVipInfo.aspx?Action=Update" method="post"><table>
<tr><td>收货人</td><td><input name="vippname" value="{$Hope_ProUserName$}" /></td></tr>
<tr><td>Email</td><td><input name="vippemail" value="{$Hope_ProUserEmail$}" /></td></tr>
<tr><td>地址</td><td><input name="vippaddr" value="{$Hope_ProUserAddr$}" /></td></tr>
<tr><td>邮编</td><td><input name="vipppost" value="{$Hope_ProUserPost$}" /></td></tr>
<tr><td>电话</td><td><input name="vipptel" value="{$Hope_ProUserTel$}" /></td></tr>
</table><input type="submit" value="保存" /></form>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_ModiPass', 1, '<html><head><title>修改密码 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>修改密码</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<form action="/VipUser/Yx_ModiPass.aspx?Action=Update" method="post">原密码 <input type="password" name="oldpassword" /> 新密码 <input type="password" name="newpassword" /> <input type="submit" value="修改" /></form>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_Messages', 1, '<html><head><title>我的留言 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>我的留言</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<script>function isdel(){return confirm(''确定删除吗？'');}</script>
{$Hope_MessagesBind$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_VipCollection', 1, '<html><head><title>我的收藏 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>我的收藏</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
{$Hope_UserVipCollection$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_VipOder', 1, '<html><head><title>我的订单 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>我的订单</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<table><tr><th>订单号</th><th>下单时间</th><th>状态</th><th>金额</th><th>查看</th></tr>
{$Hope_UserOrder$}
</table>
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
INSERT INTO YX_CMSModel (YX_CMSModelName, YX_TemplateType, YX_Content) VALUES ('Yx_OrderSearch', 1, '<html><head><title>订单详情 - {$Hope_SiteName$}</title><link rel="stylesheet" href="/Skin/{$Hope_Skin$}/style.css" /></head><body>
{$Hope_Menu$}
<h2>订单详情</h2>
<p><a href="/VipUser/Yx_VipInfo.aspx">会员资料</a> | <a href="/VipUser/Yx_ProVipInfo.aspx">收货人</a> | <a href="/VipUser/Yx_ModiPass.aspx">修改密码</a> | <a href="/VipUser/Yx_Messages.aspx">我的留言</a> | <a href="/VipUser/Yx_VipCollection.aspx">我的收藏</a> | <a href="/VipUser/Yx_VipOder.aspx">我的订单</a></p>
<table>
<tr><td>订单号</td><td>{$Hope_SiteUserOrderID$}</td><td>下单时间</td><td>{$Hope_SiteUserOrderIDTime$}</td></tr>
<tr><td>会员</td><td>{$Hope_SiteUser$}</td><td>收货人</td><td>{$Hope_SiteProSHR$}</td></tr>
<tr><td>Email</td><td>{$Hope_SiteProShrEmail$}</td><td>电话</td><td>{$Hope_SiteProShrTel$}</td></tr>
<tr><td>地址</td><td>{$Hope_SiteProAddr$}</td><td>邮编</td><td>{$Hope_SiteProCode$}</td></tr>
<tr><td>配送方式</td><td>{$Hope_SiteProVoit$}</td><td>金额</td><td>{$Hope_SiteProMany$}</td></tr>
</table>
{$Hope_SiteOrderPro$}
<p class="foot">{$Hope_SiteName$} {$Hope_SiteUrl$}</p></body></html>');
