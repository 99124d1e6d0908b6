<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.DataBackup" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>数据备份</h3>
<asp:Label id="label" runat="server" />
<asp:Panel id="Panel1" runat="server">
<table>
<tr><td>数据库文件</td><td><asp:Label id="sourcePath" runat="server" /></td></tr>
<tr><td>备份到</td><td><asp:TextBox id="directPath" runat="server" Columns="50" /></td></tr>
<tr><td></td><td><asp:CheckBox id="overWrite" runat="server" Text="覆盖已存在的文件" /></td></tr>
<tr><td></td><td><asp:Button id="Submit" runat="server" Text="开始备份" OnClick="Submit_OnClick" /></td></tr>
</table>
</asp:Panel>
</form>
<%= footCode %>
</body>
</html>
