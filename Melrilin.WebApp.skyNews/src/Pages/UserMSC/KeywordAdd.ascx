<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.KeywordAdd" %>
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
<h3>添加/修改关键字</h3>
<asp:Label id="label1" runat="server" /><br>
<input type="hidden" id="id" runat="server">
<table>
<tr><td>关键字：</td><td><asp:TextBox id="name" runat="server" /></td></tr>
<tr><td>链接地址：</td><td><asp:TextBox id="url" runat="server" Columns="50" /></td></tr>
<tr><td>说明：</td><td><asp:TextBox id="alt" runat="server" Columns="50" /></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" OnClick="Button1_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
