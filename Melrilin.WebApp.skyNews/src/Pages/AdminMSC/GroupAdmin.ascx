<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.GroupAdmin" %>
<%@ Register TagPrefix="uc" TagName="PowerItem" Src="CUserControls/PowerItem.ascx" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>用户组与权限</h3>
<asp:Panel id="Panel1" runat="server">
<p><a href="/skyNews/Admin/GroupAdd.aspx">添加用户组</a></p>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"GroupID") %>'></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="GroupID" HeaderText="编号" />
<asp:BoundColumn DataField="GroupName" HeaderText="组名称" />
<asp:BoundColumn DataField="Description" HeaderText="说明" />
<asp:TemplateColumn HeaderText="系统组"><ItemTemplate><%# DataBinder.Eval(Container.DataItem,"SystemGroup").ToString() == "1" ? "是" : "否" %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href='/skyNews/Admin/GroupAdmin.aspx?Action=ManagePower&amp;groupid=<%# DataBinder.Eval(Container.DataItem,"GroupID") %>&amp;groupname=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem,"GroupName").ToString()) %>'>设置权限</a> <a href='/skyNews/Admin/GroupAdd.aspx?groupid=<%# DataBinder.Eval(Container.DataItem,"GroupID") %>'>修改</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Panel>
<asp:Panel id="Panel2" runat="server">
<p>用户组“<%= Server.HtmlEncode("" + Request.QueryString["groupname"]) %>”的权限：</p>
<uc:PowerItem id="PowerItem1" runat="server" />
</asp:Panel>
<p><asp:Button id="Submit" runat="server" Text="保存权限" OnClick="Submit_OnClick" />
<asp:Button id="Delete" runat="server" Text="删除选中的组" OnClick="Delete_OnClick" />
<input type="button" id="Back" runat="server" value="返 回" /></p>
</form>
<%= footCode %>
</body>
</html>
