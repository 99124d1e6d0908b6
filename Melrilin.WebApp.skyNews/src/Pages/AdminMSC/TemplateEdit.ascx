<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.TemplateEdit" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>编辑模板文件</h3>
<p>文件：<asp:Label id="labelPath" runat="server" /></p>
<asp:Label id="label1" runat="server" Visible="false" />
<p><asp:TextBox id="Body" runat="server" TextMode="MultiLine" Rows="25" Columns="100" /></p>
<p><asp:Button id="Submit" runat="server" Text=" 保 存 " OnClick="Submit_OnClick" /> <a href="/skyNews/Admin/TemplateAdmin.aspx">模板管理</a></p>
</form>
<%= footCode %>
</body>
</html>
