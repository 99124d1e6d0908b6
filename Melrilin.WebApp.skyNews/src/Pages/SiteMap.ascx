<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.SiteMap" %>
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
<h3>网站地图</h3>
<asp:Repeater id="Repeater1" runat="server">
<ItemTemplate>
<div style="margin-left:<%# Convert.ToInt32(DataBinder.Eval(Container.DataItem, "Depth")) * 2 %>em"><a href="<%# ci.GetUrl(DataBinder.Eval(Container.DataItem, "ClassID"), DataBinder.Eval(Container.DataItem, "CustomUrl")) %>"><%# DataBinder.Eval(Container.DataItem, "className") %></a></div>
</ItemTemplate>
</asp:Repeater>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
