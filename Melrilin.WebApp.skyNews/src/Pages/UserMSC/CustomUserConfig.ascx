<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.CustomUserConfig" %>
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
<h3>个性设置</h3>
<asp:Label id="label1" runat="server" /><br>
<table>
<tr><td>显示语言：</td><td><asp:DropDownList id="Language" runat="server">
<asp:ListItem Value="gb2312">简体中文</asp:ListItem>
<asp:ListItem Value="big5">繁體中文</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>功能菜单：</td><td><asp:DropDownList id="CustomMenu" runat="server">
<asp:ListItem Value="false">展开</asp:ListItem>
<asp:ListItem Value="true">收起</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" Text=" 保 存 " OnClick="Button1_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
