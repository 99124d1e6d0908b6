<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.baseUserControl" %>
<%@ Import Namespace="System.Data" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="CUserControls/Footer.ascx" %>
<%@ Register TagPrefix="wc" Namespace="Melrilin.WebApp.Utility.WebControls" Assembly="Melrilin.WebApp.Utility" %>
<html>
<head>
<title><%= baseTitle %></title>
<%= headCode %>
</head>
<body>
<%= pageCode %>
<uc:Header id="Header1" runat="server" />
<form id="Form1" method="post" runat="server">
<wc:UrlPageContent id="UrlPageContent1" runat="server" UrlType="Local" LocalUrl="~/Pages/Snippet.html" />
<h3>新闻分类</h3>
<ul>
<% foreach (DataRow dr in ci.GetClassInfo("ParentID = 0").Rows) { %>
<li><a href="<%= ci.GetUrl(dr["ClassID"], dr["CustomUrl"]) %>"><%= dr["className"] %></a></li>
<% } %>
</ul>
<h3>最新文章</h3>
<ul>
<%
	dp.CommandText = Melrilin.Strings.Function.ConstructSplitSQL("Article", "ArticleID", "[Article]", 1, 10, "*", 1, "");
	foreach (DataRow dr in dp.DataTableSQL().Rows) {
%>
<li><a href="<%= ai.GetUrl(dr["ArticleID"], dr["ClassID"]) %>"><%= dr["Title"] %></a> (<%= dr["Addtime"] %>)</li>
<% } %>
</ul>
<h3>网站公告</h3>
<ul>
<%
	dp.CommandText = cmd["aBulletin", "SELECT"];
	foreach (DataRow dr in dp.DataSetSQL(0, 5).Tables[0].Rows) {
%>
<li><a href="/skyNews/Index/ViewAnn.aspx?id=<%= dr["id"] %>"><%= dr["title"] %></a></li>
<% } %>
</ul>
</form>
<%
	dp.CommandText = cmd["aPoll", "SELECT"];
	DataTable poll = bind.returnDataTable(dp.DataTableSQL(), "inIndex = 1", "", 1);
	if (poll.Rows.Count == 1) {
		DataRow p = poll.Rows[0];
		string[] items = Melrilin.Strings.Function.SplitArray(p["items"].ToString(), '|');
%>
<h3>网站调查</h3>
<form method="post" action="/skyNews/Index/Vote.aspx?action=result&amp;id=<%= p["id"] %>">
<b><%= p["title"] %></b><br>
<% for (int i = 0; i < items.Length; i++) { %>
<input type="<%= p["multiple"].ToString() == "1" ? "checkbox" : "radio" %>" name="voteItem_<%= p["id"] %>" value="<%= i %>"><%= items[i] %><br>
<% } %>
<input type="submit" value="投票">
<a href="/skyNews/Index/Vote.aspx?action=view&amp;id=<%= p["id"] %>">查看结果</a>
</form>
<% } %>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
