<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.Vote" %>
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
<asp:Panel id="votePanel" runat="server"><h3>参与调查</h3></asp:Panel>
<asp:Panel id="viewPanel" runat="server"><h3>调查结果</h3></asp:Panel>
<asp:Repeater id="voteRepeater" runat="server">
<ItemTemplate>
<p><b><%# DataBinder.Eval(Container.DataItem, "title") %></b></p>
<asp:PlaceHolder runat="server" Visible="<%# votePanel.Visible %>">
<form method="post" action="/skyNews/Index/Vote.aspx?action=result&amp;id=<%# DataBinder.Eval(Container.DataItem, "id") %>">
<asp:Repeater runat="server" DataSource='<%# PollsDataTable(DataBinder.Eval(Container.DataItem, "items").ToString(), DataBinder.Eval(Container.DataItem, "vote").ToString()) %>'>
<ItemTemplate>
<input type="<%# DataBinder.Eval(((RepeaterItem)Container.NamingContainer.NamingContainer).DataItem, "multiple").ToString() == "1" ? "checkbox" : "radio" %>" name="voteItem_<%# id %>" value="<%# Container.ItemIndex %>"><%# DataBinder.Eval(Container.DataItem, "itemName") %><br>
</ItemTemplate>
</asp:Repeater>
<input type="submit" value="投票">
<a href="/skyNews/Index/Vote.aspx?action=view&amp;id=<%# DataBinder.Eval(Container.DataItem, "id") %>">查看结果</a>
</form>
</asp:PlaceHolder>
<asp:PlaceHolder runat="server" Visible="<%# viewPanel.Visible %>">
<%# writeChart(DataBinder.Eval(Container.DataItem, "items").ToString(), DataBinder.Eval(Container.DataItem, "vote").ToString()) %>
</asp:PlaceHolder>
</ItemTemplate>
</asp:Repeater>
<form id="Form1" method="post" runat="server">
<asp:Panel id="allPolls" runat="server">
<h3>所有调查</h3>
<ul>
<asp:Repeater id="allRepeater" runat="server">
<ItemTemplate>
<li><a href="/skyNews/Index/Vote.aspx?action=vote&amp;id=<%# DataBinder.Eval(Container.DataItem, "id") %>"><%# DataBinder.Eval(Container.DataItem, "title") %></a>
（共 <%# GetCount(DataBinder.Eval(Container.DataItem, "vote").ToString()) %> 票）
<a href="/skyNews/Index/Vote.aspx?action=view&amp;id=<%# DataBinder.Eval(Container.DataItem, "id") %>">查看结果</a></li>
</ItemTemplate>
</asp:Repeater>
</ul>
</asp:Panel>
<asp:Panel id="resultPanel" runat="server">
<h3>投票结果</h3>
<p><asp:Label id="label" runat="server" /></p>
<p><a href="/skyNews/Index/Vote.aspx?action=view&amp;id=<%= id %>">查看结果</a> <a href="/skyNews/Index/Vote.aspx?action=all">所有调查</a></p>
</asp:Panel>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
