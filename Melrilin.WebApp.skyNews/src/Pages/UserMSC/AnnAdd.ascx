<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.AnnAdd" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/UserMSC_Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Menu" Src="CUserControls/custom.ascx" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="CUserControls/HtmlEditor.ascx" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<uc:Header runat="server" />
<form id="Form1" method="post" runat="server">
<table width="100%"><tr>
<td width="160" valign="top"><uc:Menu runat="server" /></td>
<td valign="top">
<h3>添加/修改公告</h3>
<asp:Label id="label1" runat="server" /><br>
<input type="hidden" id="id" runat="server">
<table>
<tr><td>公告标题：</td><td><asp:TextBox id="title" runat="server" Columns="50" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="title" ErrorMessage="请填写公告标题" Display="Dynamic" /></td></tr>
<tr><td>开始日期：</td><td><asp:TextBox id="beginDate" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="beginDate" ErrorMessage="请填写开始日期" Display="Dynamic" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" runat="server" ControlToValidate="beginDate" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}" ErrorMessage="日期格式为 yyyy-MM-dd" Display="Dynamic" /></td></tr>
<tr><td>结束日期：</td><td><asp:TextBox id="endDate" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator4" runat="server" ControlToValidate="endDate" ErrorMessage="请填写结束日期" Display="Dynamic" /></td></tr>
<tr><td>公告内容：</td><td><uc:HtmlEditor id="HtmlEditor1" runat="server" MenuStatus="StandardHtml" /></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" OnClick="Button1_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
