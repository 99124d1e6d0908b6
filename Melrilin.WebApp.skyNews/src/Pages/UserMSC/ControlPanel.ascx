<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.ControlPanel" %>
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
<h3>控制面板</h3>
<p>欢迎您，<%= user.userID %>！请从左侧菜单选择要进行的操作。</p>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
