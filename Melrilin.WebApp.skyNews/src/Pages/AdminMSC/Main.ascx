<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.Main" %>
<%@ Register TagPrefix="uc" TagName="MainLeft" Src="CUserControls/MainLeft.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainTop" Src="CUserControls/MainTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainWelcome" Src="CUserControls/MainWelcome.ascx" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<uc:MainLeft id="Left1" runat="server" />
<uc:MainTop id="Top1" runat="server" />
<uc:MainWelcome id="Welcome1" runat="server" />
</form>
<%= footCode %>
</body>
</html>
