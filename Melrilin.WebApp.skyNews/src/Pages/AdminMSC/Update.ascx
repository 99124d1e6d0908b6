<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.Update" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>在线升级</h3>
<asp:Label id="label" runat="server" Visible="false" />
<asp:Panel id="Panel1" runat="server">
<p>升级服务器地址：http://<asp:TextBox id="updateServer" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="updateServer" Text="请填写升级服务器地址" EnableClientScript="false" /></p>
<p><asp:Button id="Submit1" runat="server" Text="检查新版本" OnClick="Submit_OnClick" /></p>
</asp:Panel>
<asp:Panel id="Panel2" runat="server">
<table>
<tr><td>当前版本</td><td><asp:Label id="Label1" runat="server" /></td></tr>
<tr><td>最新版本</td><td><asp:Label id="Label2" runat="server" /></td></tr>
<tr><td>升级包大小</td><td><asp:Label id="Label3" runat="server" /></td></tr>
<tr><td>升级说明</td><td><asp:Label id="Label4" runat="server" /></td></tr>
</table>
<p><asp:Button id="BeginUpdate" runat="server" Text="开始升级" OnClick="BeginUpdate_OnClick" /></p>
</asp:Panel>
</form>
<%= footCode %>
</body>
</html>
