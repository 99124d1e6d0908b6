<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.EncryptSQLString" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>连接字符串加密</h3>
<table>
<tr><td>数据库类型</td><td><asp:DropDownList id="dbtype" runat="server">
<asp:ListItem Value="ODBC">ODBC</asp:ListItem>
<asp:ListItem Value="SQLCLIENT">SQL Server</asp:ListItem>
<asp:ListItem Value="OLEDB">Access (OleDb)</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>原字符串</td><td><asp:TextBox id="beforeString" runat="server" TextMode="MultiLine" Rows="4" Columns="70" /></td></tr>
<tr><td></td><td><asp:Button id="Encrypt" runat="server" Text="加 密" OnClick="Encrypt_OnClick" /> <asp:Button id="Decrypt" runat="server" Text="解 密" OnClick="Decrypt_OnClick" /></td></tr>
<tr><td>结果</td><td><asp:TextBox id="afterString" runat="server" TextMode="MultiLine" Rows="4" Columns="70" /></td></tr>
</table>
</form>
<%= footCode %>
</body>
</html>
