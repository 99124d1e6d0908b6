<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls.UserMSC_Header" %>
<h2>用户中心</h2>
<p>当前用户：<%= user.userID %> | <a href="/skyNews/Index.aspx">网站首页</a> | <a href="/skyNews/UserMSC.aspx">用户中心</a> | <a href="/skyNews/UserMSC/Logout.aspx">退出登录</a></p>
