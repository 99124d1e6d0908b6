<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.ClassAdmin" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>分类管理</h3>
<p><a href="/skyNews/Admin/ClassAdd.aspx">添加分类</a></p>
<asp:Label id="message" runat="server" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" DataKeyField="ClassID" Width="100%"
 OnEditCommand="DataGrid1_Edit" OnDeleteCommand="DataGrid1_Delete" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:BoundColumn DataField="ClassID" HeaderText="编号" />
<asp:TemplateColumn HeaderText="分类名称"><ItemTemplate><%# new string('　', 2 * Convert.ToInt32(DataBinder.Eval(Container.DataItem,"Depth"))) %><%# DataBinder.Eval(Container.DataItem,"className") %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="排序"><ItemTemplate><asp:LinkButton id="SortBtn" runat="server" CommandName="Edit" Text="排序" /></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="修改"><ItemTemplate><asp:HyperLink id="btnChange" runat="server" Text="修改" /></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="删除"><ItemTemplate><asp:LinkButton id="DeleteBtn" runat="server" CommandName="Delete" Text="删除" /></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Panel id="DeleteConfirm" runat="server">
<p>确定要删除分类“<asp:TextBox id="className" runat="server" ReadOnly="true" />”及其全部下级分类吗？
<asp:RequiredFieldValidator id="RequiredFieldValidator" runat="server" ControlToValidate="className" Display="None" EnableClientScript="false" />
<asp:RegularExpressionValidator id="RegularExpressionValidator" runat="server" ControlToValidate="className" ValidationExpression=".*" Display="None" EnableClientScript="false" /></p>
<input type="hidden" id="classid" runat="server" />
<p><asp:CheckBox id="delenewsCheck" runat="server" Text="同时删除这些分类下的新闻" /></p>
<p><asp:Button id="DeleSubmit" runat="server" Text="确定删除" /> <asp:Button id="DeleReturn" runat="server" Text="返 回" CausesValidation="false" /></p>
</asp:Panel>
<asp:Panel id="SortPanel" runat="server">
<p>调整“<asp:Label id="labelName" runat="server" />”在同级分类中的顺序：</p>
<table><tr>
<td><asp:ListBox id="sortRules" runat="server" Rows="8" /></td>
<td><asp:Button id="UpSort" runat="server" Text="上 移" /><br><asp:Button id="DownSort" runat="server" Text="下 移" /></td>
</tr></table>
<p><asp:Button id="SortSubmit" runat="server" Text="保存排序" /> <asp:Button id="SortReturn" runat="server" Text="返 回" /></p>
</asp:Panel>
<asp:DropDownList id="cid" runat="server" Visible="false" />
</form>
<%= footCode %>
</body>
</html>
