<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.Register" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="CUserControls/Footer.ascx" %>
<html>
<head>
<title><%= baseTitle %></title>
<%= headCode %>
</head>
<body>
<%= pageCode %>
<uc:Header id="Header1" runat="server" />
<form id="Form1" method="post" runat="server">
<asp:Panel id="AgreePanel" runat="server">
<h3>注册协议</h3>
<p>请遵守国家有关法律法规，不得发表违法、违规的内容。点击“我同意”即表示您接受本站的服务条款。</p>
<asp:Button id="btAgree" runat="server" Text="我同意" CausesValidation="false" OnClick="btAgree_Onclick" />
</asp:Panel>
<asp:Panel id="RegPanel" runat="server">
<h3>填写注册信息</h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox id="UserID" runat="server" MaxLength="20" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="UserID" ErrorMessage="请输入用户名" Display="Dynamic" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator2" runat="server" ControlToValidate="UserID" ValidationExpression="\S{2,20}" ErrorMessage="用户名为2-20个字符，不能有空格" Display="Dynamic" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox id="UserPwd" runat="server" TextMode="Password" MaxLength="20" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="UserPwd" ErrorMessage="请输入密码" Display="Dynamic" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator5" runat="server" ControlToValidate="UserPwd" ValidationExpression="\S{4,20}" ErrorMessage="密码为4-20个字符，不能有空格" Display="Dynamic" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox id="UserRPwd" runat="server" TextMode="Password" MaxLength="20" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="UserRPwd" ErrorMessage="请再次输入密码" Display="Dynamic" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator4" runat="server" ControlToValidate="UserRPwd" ValidationExpression="\S{4,20}" ErrorMessage="密码为4-20个字符，不能有空格" Display="Dynamic" />
<asp:CompareValidator id="Comparevalidator1" runat="server" ControlToValidate="UserRPwd" ControlToCompare="UserPwd" ErrorMessage="两次输入的密码不一致" Display="Dynamic" /></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox id="UserMail" runat="server" MaxLength="100" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator4" runat="server" ControlToValidate="UserMail" ErrorMessage="请输入电子邮件" Display="Dynamic" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" runat="server" ControlToValidate="UserMail" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="请输入正确的邮件地址" Display="Dynamic" /></td></tr>
<tr><td></td><td><asp:Button id="btReg" runat="server" Text="注册" OnClick="btReg_Onclick" /></td></tr>
</table>
</asp:Panel>
<asp:Label id="label1" runat="server" />
<asp:Panel id="SuccessPanel" runat="server">
<h3>注册成功</h3>
<% if (regInfo != null) { %>
<p>用户名：<%= regInfo["UserID"] %><br>电子邮件：<%= regInfo["UserMail"] %></p>
<% } %>
<asp:Button id="Button1" runat="server" Text="立即登录" CausesValidation="false" />
</asp:Panel>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
