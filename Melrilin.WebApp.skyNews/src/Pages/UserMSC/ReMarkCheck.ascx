<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.RemarkCheck" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/UserMSC_Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Menu" Src="CUserControls/custom.ascx" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<uc:Header runat="server" />
<form id="Form1" method="post" runat="server">
<table width="100%"><tr>
<td width="160" valign="top"><uc:Menu runat="server" /></td>
<td valign="top">
<h3>审核评论</h3>
<asp:Label id="searchLabel" runat="server" />
<asp:Label id="label1" runat="server" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"ID") %>'></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="评论人"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"userName").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="评论内容"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"Content").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="IP" HeaderText="IP" />
<asp:BoundColumn DataField="ArticleID" HeaderText="新闻编号" />
</Columns>
</asp:DataGrid>
<asp:Button id="checkBtn" runat="server" Text="通过审核" OnClick="Check_OnClick" />
<asp:Button id="delBtn" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
<asp:Label id="pageLabel" runat="server" />
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
