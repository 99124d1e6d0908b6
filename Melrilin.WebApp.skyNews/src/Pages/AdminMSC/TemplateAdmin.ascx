<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.TemplateAdmin" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>模板管理</h3>
<p><a href="/skyNews/Admin/TemplateAdd.aspx">添加模板</a></p>
<asp:Label id="searchLabel" runat="server" />
<asp:Label id="label1" runat="server" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"ID") %>'></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="ID" HeaderText="编号" />
<asp:BoundColumn DataField="type" HeaderText="类型" />
<asp:BoundColumn DataField="Name" HeaderText="名称" />
<asp:BoundColumn DataField="Path" HeaderText="文件" />
<asp:TemplateColumn HeaderText="启用"><ItemTemplate><%# DataBinder.Eval(Container.DataItem,"Enable").ToString() == "1" ? "是" : "否" %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href='/skyNews/Admin/TemplateAdd.aspx?templateID=<%# DataBinder.Eval(Container.DataItem,"ID") %>'>修改</a> <a href='/skyNews/Admin/TemplateEdit.aspx?templateID=<%# DataBinder.Eval(Container.DataItem,"ID") %>'>编辑文件</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Button id="Delete" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
<asp:Label id="pageLabel" runat="server" />
</form>
<%= footCode %>
</body>
</html>
