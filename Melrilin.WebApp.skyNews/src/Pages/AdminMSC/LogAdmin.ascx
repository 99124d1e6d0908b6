<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.LogAdmin" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>系统日志</h3>
<asp:Panel id="LogFileList" runat="server">
<table border="1" cellpadding="3">
<tr><th>日志文件</th><th>大小</th><th>修改时间</th></tr>
<asp:Repeater id="Repeater1" runat="server">
<ItemTemplate><tr><td><a href='/skyNews/Admin/LogAdmin.aspx?fileName=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem,"name").ToString()) %>'><%# DataBinder.Eval(Container.DataItem,"name") %></a></td><td><%# FormatNUM(DataBinder.Eval(Container.DataItem,"size").ToString()) %></td><td><%# DataBinder.Eval(Container.DataItem,"updateTime") %></td></tr></ItemTemplate>
</asp:Repeater>
</table>
</asp:Panel>
<asp:Panel id="LogInfoList" runat="server">
<p>日志文件：<%= Server.HtmlEncode("" + Request.QueryString["fileName"]) %> | <a href="/skyNews/Admin/LogAdmin.aspx">返回文件列表</a></p>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%">
<Columns>
<asp:BoundColumn DataField="@ID" HeaderText="编号" />
<asp:TemplateColumn HeaderText="标题"><ItemTemplate><a href='/skyNews/Admin/LogAdmin.aspx?fileName=<%# Server.UrlEncode("" + Request.QueryString["fileName"]) %>&amp;ID=<%# DataBinder.Eval(Container.DataItem,"@ID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"title").ToString()) %></a></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="type" HeaderText="类型" />
<asp:BoundColumn DataField="userID" HeaderText="用户" />
<asp:BoundColumn DataField="ip" HeaderText="IP" />
<asp:BoundColumn DataField="time" HeaderText="时间" />
</Columns>
</asp:DataGrid>
<asp:Label id="pageLabel" runat="server" />
</asp:Panel>
<asp:Panel id="ViewLogInfo" runat="server">
<p><a href='/skyNews/Admin/LogAdmin.aspx?fileName=<%= Server.UrlEncode("" + Request.QueryString["fileName"]) %>'>返回日志列表</a></p>
<% if (logInfo != null) { %>
<table border="1" cellpadding="3">
<tr><td>编号</td><td><%= logInfo["@ID"] %></td></tr>
<tr><td>标题</td><td><%= Server.HtmlEncode(logInfo["title"].ToString()) %></td></tr>
<tr><td>类型</td><td><%= logInfo["type"] %></td></tr>
<tr><td>用户</td><td><%= Server.HtmlEncode(logInfo["userID"].ToString()) %></td></tr>
<tr><td>IP</td><td><%= logInfo["ip"] %></td></tr>
<tr><td>时间</td><td><%= logInfo["time"] %></td></tr>
<tr><td>内容</td><td><pre><%= Server.HtmlEncode(logInfo["content"].ToString()) %></pre></td></tr>
</table>
<% } %>
</asp:Panel>
<asp:DropDownList id="ListLogUrl" runat="server" Visible="false" />
</form>
<%= footCode %>
</body>
</html>
