<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.Logout" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<p>您已退出管理控制台。<a href="/skyNews/Index.aspx">返回首页</a></p>
</form>
<%= footCode %>
</body>
</html>
