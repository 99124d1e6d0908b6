<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.ChangePwd" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/UserMSC_Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Menu" Src="CUserControls/custom.ascx" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<uc:Header runat="server" />
<form id="Form1" method="post" runat="server">
<table width="100%"><tr>
<td width="160" valign="top"><uc:Menu runat="server" /></td>
<td valign="top">
<h3>修改密码</h3>
<asp:Label id="label1" runat="server" /><br>
<table>
<tr><td>用户名：</td><td><asp:TextBox id="UserID" runat="server" ReadOnly="true" /></td></tr>
<tr><td>旧密码：</td><td><asp:TextBox id="OldPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码：</td><td><asp:TextBox id="NewPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" Text=" 修 改 " OnClick="Button1_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
