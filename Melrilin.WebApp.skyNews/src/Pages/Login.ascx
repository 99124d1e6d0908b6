<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.QuickLogin" %>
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
<h3>用户登录</h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox id="UserID" runat="server" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox id="UserPwd" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button id="LoginButton" runat="server" Text="登录" /> <a href="/skyNews/Index/Register.aspx">注册新用户</a></td></tr>
</table>
<asp:Label id="label1" runat="server" />
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
