<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.AdoCmdManager" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>SQL 命令文件管理</h3>
<asp:Panel id="Panel1" runat="server">
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" DataKeyField="@Name" OnItemCreated="DataGrid1_ItemCreated">
<Columns>
<asp:TemplateColumn HeaderText="数据表"><ItemTemplate><asp:HyperLink id="btnChange" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"@Name") %>' /></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Panel>
<asp:Panel id="Panel2" runat="server">
<p>数据表：<%= Server.HtmlEncode("" + Request.QueryString["tableName"]) %></p>
<table border="1" cellpadding="3" width="100%">
<tr><th>选择</th><th>命令ID</th><th>SQL 语句</th><th>说明</th></tr>
<asp:Repeater id="Repeater1" runat="server">
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"@ID").ToString()) %>'></td><td><a href='/skyNews/Admin/AdoCmdManager.aspx?tableName=<%# Server.UrlEncode("" + Request.QueryString["tableName"]) %>&amp;indexID=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem,"@ID").ToString()) %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"@ID").ToString()) %></a></td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"sqlStr").ToString()) %></td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"description").ToString()) %></td></tr></ItemTemplate>
</asp:Repeater>
</table>
</asp:Panel>
<asp:Panel id="Panel3" runat="server">
<input type="hidden" id="id" runat="server" />
<table>
<tr><td>命令ID</td><td><asp:TextBox id="CmdID" runat="server" Columns="30" /></td></tr>
<tr><td>数据表</td><td><asp:TextBox id="TableName" runat="server" Columns="30" /></td></tr>
<tr><td>系统命令</td><td><asp:RadioButtonList id="isSYS" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0" Selected="True">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>SQL 语句</td><td><asp:TextBox id="sqlStr" runat="server" TextMode="MultiLine" Rows="6" Columns="80" /></td></tr>
<tr><td>说明</td><td><asp:TextBox id="description" runat="server" Columns="60" /></td></tr>
</table>
</asp:Panel>
<p><asp:Button id="Submit" runat="server" OnClick="Submit_OnClick" />
<asp:Button id="Copy" runat="server" Text="复 制" OnClick="Copy_OnClick" />
<asp:Button id="Delete" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
<asp:Button id="Button1" runat="server" Text="返 回" OnClick="Button1_OnClick" />
<input type="button" id="AddNew" runat="server" value="新建命令" />
<input type="button" id="Back" runat="server" value="返 回" /></p>
<asp:Label id="pageLabel" runat="server" />
</form>
<%= footCode %>
</body>
</html>
