<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.LinkAdd" %>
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
<h3>添加/修改链接</h3>
<asp:Label id="label1" runat="server" /><br>
<input type="hidden" id="id" runat="server">
<table>
<tr><td>网站名称：</td><td><asp:TextBox id="linkName" runat="server" /></td></tr>
<tr><td>网址：</td><td><asp:TextBox id="linkUrl" runat="server" Columns="50" /></td></tr>
<tr><td>Logo 地址：</td><td><asp:TextBox id="linkLogo" runat="server" Columns="50" /></td></tr>
<tr><td>说明：</td><td><asp:TextBox id="linkRemark" runat="server" Columns="50" /></td></tr>
<tr><td>链接分类：</td><td><asp:DropDownList id="linkSort" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox id="linkInIndex" runat="server" Text="首页显示" /></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" OnClick="Button1_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
