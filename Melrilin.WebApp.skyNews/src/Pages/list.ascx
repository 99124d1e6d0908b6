<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.baseUserControl" %>
<%@ Import Namespace="System.Data" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="CUserControls/Footer.ascx" %>
<%@ Register TagPrefix="uc" TagName="listStyle" Src="CUserControls/listStyle.ascx" %>
<html>
<head>
<title><%= ClassRow["className"] %> - <%= baseTitle %></title>
<%= headCode %>
</head>
<body>
<%= pageCode %>
<uc:Header id="Header1" runat="server" />
<form id="Form1" method="post" runat="server">
<p>当前位置：<a href="/skyNews/Index.aspx">首页</a><%= ci.GetParentPathUrl(ClassRow["ParentPath"].ToString(), " &gt; ") %></p>
<% foreach (DataRow dr in ci.GetClassInfo("ParentID = " + ClassRow["ClassID"]).Rows) { %>
<a href="<%= ci.GetUrl(dr["ClassID"], dr["CustomUrl"]) %>"><%= dr["className"] %></a>
<% } %>
<h3><%= ClassRow["className"] %></h3>
<uc:listStyle id="listStyle1" runat="server" />
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
