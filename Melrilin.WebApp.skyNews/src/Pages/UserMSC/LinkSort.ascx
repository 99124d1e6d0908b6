<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.LinkSort" %>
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
<h3>链接分类</h3>
<asp:Label id="label1" runat="server" />
<asp:Panel id="Panel1" runat="server">
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" DataKeyField="id" OnEditCommand="DataGrid1_Edit" OnCancelCommand="DataGrid1_Cancel" OnUpdateCommand="DataGrid1_Update" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"id") %>'></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="分类名称">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem,"name") %></ItemTemplate>
<EditItemTemplate>&nbsp;<asp:TextBox id="EditName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"name") %>' /></EditItemTemplate>
</asp:TemplateColumn>
<asp:EditCommandColumn HeaderText="操作" EditText="修改" UpdateText="保存" CancelText="取消" />
</Columns>
</asp:DataGrid>
<asp:Label id="pageLabel" runat="server" /><br>
<asp:Button id="addBtn" runat="server" Text="添加分类" OnClick="Add_OnClick" />
<asp:Button id="delBtn" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
</asp:Panel>
<asp:Panel id="Panel2" runat="server">
分类名称：<asp:TextBox id="SortName" runat="server" />
<asp:Button id="saveBtn" runat="server" Text=" 添 加 " OnClick="AddLinkSort_OnClick" />
</asp:Panel>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
