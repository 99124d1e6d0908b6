<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.AdminLogin" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>管理员登录</h3>
<table>
<tr id="loginType" runat="server" visible="false"><td runat="server">登录方式</td><td runat="server"><asp:DropDownList id="ssUserID" runat="server" /></td></tr>
<tr><td>用户名</td><td><asp:TextBox id="Username" runat="server" /></td></tr>
<tr><td>密　码</td><td><asp:TextBox id="Password" runat="server" TextMode="Password" /></td></tr>
<tr><td>验证码</td><td><asp:TextBox id="VertifyCode" runat="server" Columns="6" /> <img src="<%= basePath %>SignCode.ashx" alt="验证码" onclick="this.src='<%= basePath %>SignCode.ashx?'+new Date().getTime()"></td></tr>
<tr><td></td><td><asp:Button id="LoginButton" runat="server" Text="登 录" OnClick="Submit_Click" /></td></tr>
</table>
<asp:Label id="label1" runat="server" />
</form>
<%= footCode %>
</body>
</html>
