<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.ResetData" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>数据重置</h3>
<p><asp:Button id="Reset" runat="server" Text="重新统计数据" OnClick="Reset_OnClick" /></p>
<p><asp:Button id="ResetTopic" runat="server" Text="重新统计专题新闻数" OnClick="ResetTopic_OnClick" /></p>
<p><asp:Button id="ResetClass" runat="server" Text="更新分类缓存" OnClick="ResetClass_OnClick" /></p>
<p><asp:Button id="BuildNews" runat="server" Text="重新生成新闻" OnClick="BuildNews_OnClick" /></p>
</form>
<%= footCode %>
</body>
</html>
