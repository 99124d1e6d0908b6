<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.reMark" %>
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
<p>文章：<a href="<%= ai.GetUrl(ArticleRow["ArticleID"], ArticleRow["ClassID"]) %>"><%= ArticleRow["Title"] %></a>（已有 <%= ArticleRow["remarkNum"] %> 条评论）</p>
<asp:Panel id="reMarkList" runat="server">
<h3>发表评论</h3>
<input type="hidden" name="sessionID" value="<%= Session.SessionID %>">
<input type="hidden" name="remark" value="<%= ArticleRow["remark"] %>">
<table>
<tr><td>昵称：</td><td><input type="text" name="username" value="<%= user.userID %>"></td></tr>
<tr><td>表情：</td><td><select name="face"><option value="1">微笑</option><option value="2">大笑</option><option value="3">疑问</option><option value="4">生气</option></select></td></tr>
<tr><td>内容：</td><td><textarea name="body" rows="6" cols="50"></textarea></td></tr>
<tr><td></td><td><input type="submit" value="发表评论"></td></tr>
</table>
</asp:Panel>
<asp:Panel id="reMarkResult" runat="server">
<p><asp:Label id="label" runat="server" /></p>
</asp:Panel>
</form>
<uc:Footer id="Footer1" runat="server" />
<%= footCode %>
</body>
</html>
