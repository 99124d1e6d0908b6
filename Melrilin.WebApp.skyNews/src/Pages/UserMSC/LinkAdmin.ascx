<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.LinkAdmin" %>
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
<h3>管理链接</h3>
<asp:Label id="searchLabel" runat="server" />
<asp:Label id="label1" runat="server" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"id") %>'></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="name" HeaderText="网站名称" />
<asp:BoundColumn DataField="url" HeaderText="网址" />
<asp:BoundColumn DataField="userid" HeaderText="添加人" />
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href='/skyNews/UserMSC/LinkAdd.aspx?linkid=<%# DataBinder.Eval(Container.DataItem,"id") %>'>修改</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Button id="delBtn" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
<asp:Label id="pageLabel" runat="server" />
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
