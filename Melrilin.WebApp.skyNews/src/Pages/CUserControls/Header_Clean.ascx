<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.CUserControls.Header_Clean" %>
<div>
<h2><a href="/skyNews/Index.aspx"><%= config["siteName"] %></a></h2>
<a href="/skyNews/Index.aspx">首页</a><asp:PlaceHolder id="State" runat="server" />
</div>
<hr>
