<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.Search" %>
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
<asp:Panel id="SearchPanel" runat="server">
<h3>文章搜索</h3>
<form method="get" action="/skyNews/Index/Search.aspx">
<table>
<tr><td>搜索范围：</td><td><select name="where"><option value="title">标题</option><option value="content">内容</option><option value="author">作者</option><option value="userid">发布人</option></select></td></tr>
<tr><td>关键字：</td><td><input type="text" name="keyword"></td></tr>
<tr><td>分类：</td><td><select name="cid"><option value="">所有分类</option><%= ci.GetClassOptionList("") %></select></td></tr>
<tr><td>日期：</td><td><input type="text" name="beginDate" size="10"> 至 <input type="text" name="endDate" size="10">（如 2024-01-31）</td></tr>
<tr><td></td><td><input type="submit" value="搜索"></td></tr>
</table>
</form>
</asp:Panel>
<form id="Form1" method="post" runat="server">
<asp:Panel id="ResultPanel" runat="server">
<h3>搜索结果</h3>
<ul>
<asp:Repeater id="Repeater1" runat="server">
<ItemTemplate>
<li><a href="<%# ai.GetUrl(DataBinder.Eval(Container.DataItem, "ArticleID"), DataBinder.Eval(Container.DataItem, "ClassID")) %>"><%# ReplaceString(DataBinder.Eval(Container.DataItem, "Title").ToString(), "red") %></a> (<%# DataBinder.Eval(Container.DataItem, "Addtime") %>)</li>
</ItemTemplate>
</asp:Repeater>
</ul>
<asp:Label id="label" runat="server" />
<p><a href="/skyNews/Index/Search.aspx">重新搜索</a></p>
</asp:Panel>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
