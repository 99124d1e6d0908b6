<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.Profile" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="UserMSC/CUserControls/HtmlEditor.ascx" %>
<html>
<head>
<title><%= baseTitle %></title>
<%= headCode %>
</head>
<body>
<%= pageCode %>
<form id="Form1" method="post" runat="server">
<uc:HtmlEditor id="HtmlEditor1" runat="server" />
<asp:Button id="Button1" runat="server" Text="提交" />
</form>
<%= footCode %>
</body>
</html>
