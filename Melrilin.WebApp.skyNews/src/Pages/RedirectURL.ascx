<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.RedirectURL" %>
<%@ Register TagPrefix="uc" TagName="Header_Clean" Src="CUserControls/Header_Clean.ascx" %>
<html>
<head>
<title><%= baseTitle %></title>
<%= headCode %>
</head>
<body>
<%= pageCode %>
<uc:Header_Clean id="Header_Clean1" runat="server" />
<form id="Form1" method="post" runat="server">
<h3><%= strArray[0] %></h3>
<p>页面将在3秒后自动转向，如果没有转向请点击下面的链接：</p>
<ul><%= DirectUrlString %></ul>
</form>
<%= footCode %>
</body>
</html>
