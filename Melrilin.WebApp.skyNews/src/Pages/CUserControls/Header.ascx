<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.CUserControls.Header" %>
<%@ Import Namespace="System.Data" %>
<div>
<h2><a href="/skyNews/Index.aspx"><%= config["siteName"] %></a></h2>
<a href="/skyNews/Index.aspx">首页</a>
<% foreach (DataRow dr in ci.GetClassInfo("cInBar = 1").Rows) { %>| <a href="<%= ci.GetUrl(dr["ClassID"], dr["CustomUrl"]) %>"><%= dr["className"] %></a>
<% } %>| <a href="/skyNews/Index/Search.aspx">搜索</a>
| <a href="/skyNews/Index/ViewAnn.aspx">公告</a>
| <a href="/skyNews/Index/Vote.aspx?action=all">调查</a>
| <a href="/skyNews/Index/SiteMap.aspx">网站地图</a>
<% if (user.CheckVariable(user.userID)) { %>| <%= user.userID %> <a href="/skyNews/UserMSC.aspx">用户中心</a> <a href="/skyNews/UserMSC/Logout.aspx">退出</a>
<% } else { %>| <a href="/skyNews/Index/Login.aspx">登录</a> <a href="/skyNews/Index/Register.aspx">注册</a>
<% } %>
</div>
<hr>
