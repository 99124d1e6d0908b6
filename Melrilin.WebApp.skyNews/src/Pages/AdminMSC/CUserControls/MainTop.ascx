<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.CUserControls.MainTop" %>
<b><%= appName %> <%= appVersion %> 管理控制台</b> | 当前用户：<%= user.userID %> | <a href="/skyNews/Index.aspx" target="_blank">网站首页</a> | <a href="/skyNews/Admin/Logout.aspx" target="_top">退出</a>
