<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.ViewAnn" %>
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
<asp:Panel id="allPanel" runat="server"><h3>网站公告</h3></asp:Panel>
<asp:Panel id="viewPanel" runat="server"><h3>查看公告</h3></asp:Panel>
<asp:Repeater id="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound">
<ItemTemplate>
<h4><a href="/skyNews/Index/ViewAnn.aspx?id=<%# DataBinder.Eval(Container.DataItem, "id") %>"><%# DataBinder.Eval(Container.DataItem, "title") %></a></h4>
<p>发布时间：<%# DataBinder.Eval(Container.DataItem, "addDate") %></p>
<asp:PlaceHolder runat="server" Visible="<%# viewPanel.Visible %>">
<div><%# mp.ConvertToContent(DataBinder.Eval(Container.DataItem, "body").ToString(), config) %></div>
</asp:PlaceHolder>
</ItemTemplate>
</asp:Repeater>
<p><a href="/skyNews/Index/ViewAnn.aspx">所有公告</a></p>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
