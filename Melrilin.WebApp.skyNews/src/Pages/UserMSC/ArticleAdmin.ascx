<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.ArticleAdmin" %>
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
<h3>管理新闻</h3>
分类：<asp:DropDownList id="ClassID" runat="server"><asp:ListItem Value="">全部分类</asp:ListItem></asp:DropDownList><br>
<asp:Label id="label1" runat="server" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"ArticleID") %>'></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="标题"><ItemTemplate><a href='<%# ai.GetUrl(DataBinder.Eval(Container.DataItem,"ArticleID"),DataBinder.Eval(Container.DataItem,"ClassID")) %>' target="_blank"><%# DataBinder.Eval(Container.DataItem,"Title") %></a></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="className" HeaderText="分类" />
<asp:BoundColumn DataField="AddUserID" HeaderText="添加人" />
<asp:BoundColumn DataField="Addtime" HeaderText="添加时间" />
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href='/skyNews/UserMSC/ArticleAdd.aspx?articleid=<%# DataBinder.Eval(Container.DataItem,"ArticleID") %>'>修改</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Button id="delBtn" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
<asp:Label id="pageLabel" runat="server" />
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
