<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.Show" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="CUserControls/Footer.ascx" %>
<html>
<head>
<title><%= baseTitle %></title>
<%= headCode %>
</head>
<body>
<%= pageCode %>
<uc:Header id="Header1" runat="server" />
<form id="Form1" method="post" runat="server">
<p>当前位置：<a href="/skyNews/Index.aspx">首页</a><%= ci.GetParentPathUrl(ArticleRow["ParentPath"].ToString(), " &gt; ") %></p>
<h1><%= ArticleRow["Title"] %></h1>
<p>作者：<%= ArticleRow["Author"] %> &nbsp; 来源：<%= ArticleRow["SourceFrom"] %> &nbsp; 时间：<%= ArticleRow["Addtime"] %></p>
<div><%= mp.ConvertToContent(ArticleRow["HtmlContent"].ToString(), config) %></div>
<p><a href="/skyNews/Index/reMark.aspx?articleID=<%= ArticleRow["ArticleID"] %>">发表评论</a>（已有 <%= ArticleRow["remarkNum"] %> 条评论）</p>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
