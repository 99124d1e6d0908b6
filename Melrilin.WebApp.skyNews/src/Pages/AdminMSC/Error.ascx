<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.Error" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>错误信息</h3>
<ul><%= err %></ul>
<p><a href="javascript:history.back()">返回上一页</a> | <a href="/skyNews/Admin.aspx" target="_top">管理员登录</a></p>
</form>
<%= footCode %>
</body>
</html>
