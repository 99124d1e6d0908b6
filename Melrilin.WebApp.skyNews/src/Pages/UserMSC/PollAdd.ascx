<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.PollAdd" %>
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
<h3>添加/修改调查</h3>
<asp:Label id="label1" runat="server" /><br>
<input type="hidden" id="id" runat="server">
<table>
<tr><td>调查标题：</td><td><asp:TextBox id="title" runat="server" Columns="50" /></td></tr>
<tr><td>调查选项：<br>(每行一项)</td><td><asp:TextBox id="items" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /></td></tr>
<tr><td>选择方式：</td><td><asp:RadioButtonList id="multiple" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="0" Selected="true">单选</asp:ListItem>
<asp:ListItem Value="1">多选</asp:ListItem>
</asp:RadioButtonList></td></tr>
<tr><td>首页显示：</td><td><asp:RadioButtonList id="inIndex" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1" Selected="true">是</asp:ListItem>
<asp:ListItem Value="0">否</asp:ListItem>
</asp:RadioButtonList></td></tr>
<tr><td>计数方式：</td><td><asp:DropDownList id="votetype" runat="server">
<asp:ListItem Value="0">无限制</asp:ListItem>
<asp:ListItem Value="1">记Cookie</asp:ListItem>
<asp:ListItem Value="2">记IP地址</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" OnClick="Button1_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
