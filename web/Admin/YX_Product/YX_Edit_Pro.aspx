<%@ Page Language="C#" CodeFile="YX_Edit_Pro.aspx.cs" Inherits="Admin_YX_Product_YX_Edit_Pro" EnableEventValidation="false" %>
<%@ Register Assembly="WebHtmlEditor" Namespace="WebHtmlEditor" TagPrefix="yx" %>
<html>
<head><title>修改商品</title>
<script type="text/javascript">
// 按所选分类从 RetPinpai.aspx 取品牌，重填品牌列表
function load(classId) {
    var xhr = new XMLHttpRequest();
    xhr.open("GET", "RetPinpai.aspx?state=" + encodeURIComponent(classId), true);
    xhr.onreadystatechange = function () {
        if (xhr.readyState != 4 || xhr.status != 200) return;
        var doc = new DOMParser().parseFromString(xhr.responseText.replace(/^\uFEFF/, ""), "text/xml");
        var list = document.getElementById("DropDownList2");
        list.options.length = 0;
        var rows = doc.getElementsByTagName("Table");
        for (var i = 0; i < rows.length; i++) {
            var id = rows[i].getElementsByTagName("YX_ID")[0].textContent;
            var name = rows[i].getElementsByTagName("YX_PinPaiName")[0].textContent;
            list.options.add(new Option(name, id));
        }
    };
    xhr.send(null);
}
</script>
</head>
<body>
<form id="form1" runat="server">
<table>
  <tr><td>商品名称</td><td><asp:TextBox ID="CH2" runat="server" /></td></tr>
  <tr><td>商品编码</td><td><asp:TextBox ID="CH1" runat="server" /></td></tr>
  <tr><td>关键字</td><td><asp:TextBox ID="CH3" runat="server" /></td></tr>
  <tr><td>分类</td><td><%= ClassSelect() %></td></tr>
  <tr><td>品牌</td><td><asp:DropDownList ID="DropDownList2" runat="server" /></td></tr>
  <tr><td>小图片</td><td><input type="text" id="imgUrl" runat="server" /></td></tr>
  <tr><td>大图片</td><td><input type="text" id="imgUrl2" runat="server" />
    <iframe src="YX_UpFile2.aspx" width="400" height="40" frameborder="0" scrolling="no"></iframe></td></tr>
  <tr><td>说明</td><td><asp:TextBox ID="CH6" runat="server" TextMode="MultiLine" /></td></tr>
  <tr><td>详细介绍</td><td><yx:HtmlEditor ID="WebHtmlEditor1" runat="server" /></td></tr>
  <tr><td>重量</td><td><asp:TextBox ID="CH8" runat="server" /></td></tr>
  <tr><td>单位</td><td><asp:TextBox ID="CH9" runat="server" /></td></tr>
  <tr><td>订购数量</td><td><asp:TextBox ID="CH10" runat="server" /></td></tr>
  <tr><td>星级</td><td><input type="text" id="CH11" runat="server" /></td></tr>
  <tr><td>库存</td><td><asp:TextBox ID="CH12" runat="server" /></td></tr>
  <tr><td>价格</td><td><asp:TextBox ID="CH13" runat="server" /></td></tr>
  <tr><td>积分</td><td><asp:TextBox ID="JF" runat="server" /></td></tr>
  <tr><td>会员折扣</td><td><asp:Panel ID="Panel3" runat="server" /></td></tr>
  <tr><td>可以订购</td><td><asp:RadioButton ID="Tr" runat="server" GroupName="YnDs" Text="是" /><asp:RadioButton ID="Fr" runat="server" GroupName="YnDs" Text="否" /></td></tr>
  <tr><td>属性</td><td><asp:CheckBox ID="CH16" runat="server" Text="特价" /><asp:CheckBox ID="CH15" runat="server" Text="推荐" /><asp:CheckBox ID="CH14" runat="server" Text="热卖" /><asp:CheckBox ID="CH17" runat="server" Text="显示" /></td></tr>
  <tr><td>自定义字段</td><td>
    <asp:TextBox ID="zdname1" runat="server" /><asp:TextBox ID="zdvalue1" runat="server" /><br />
    <asp:TextBox ID="zdname2" runat="server" /><asp:TextBox ID="zdvalue2" runat="server" /><br />
    <asp:TextBox ID="zdname3" runat="server" /><asp:TextBox ID="zdvalue3" runat="server" /><br />
    <asp:TextBox ID="zdname4" runat="server" /><asp:TextBox ID="zdvalue4" runat="server" /><br />
    <asp:TextBox ID="zdname5" runat="server" /><asp:TextBox ID="zdvalue5" runat="server" /><br />
    <asp:TextBox ID="zdname6" runat="server" /><asp:TextBox ID="zdvalue6" runat="server" /><br />
    <asp:TextBox ID="zdname7" runat="server" /><asp:TextBox ID="zdvalue7" runat="server" /><br />
    <asp:TextBox ID="zdname8" runat="server" /><asp:TextBox ID="zdvalue8" runat="server" /><br />
    <asp:TextBox ID="zdname9" runat="server" /><asp:TextBox ID="zdvalue9" runat="server" /><br />
    <asp:TextBox ID="zdname10" runat="server" /><asp:TextBox ID="zdvalue10" runat="server" /></td></tr>
</table>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form>
</body>
</html>
