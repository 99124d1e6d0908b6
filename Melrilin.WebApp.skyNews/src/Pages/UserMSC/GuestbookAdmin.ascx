<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.GuestbookAdmin" %>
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
<h3>管理留言</h3>
<asp:Label id="searchLabel" runat="server" />
<asp:Label id="label1" runat="server" />
<asp:Panel id="Replay" runat="server">
<table>
<tr><td>留言标题：</td><td><asp:Label id="Title" runat="server" /></td></tr>
<tr><td>回复内容：</td><td><asp:TextBox id="ReplayContent" runat="server" TextMode="MultiLine" Rows="5" Columns="50" /></td></tr>
<tr><td>是否显示：</td><td><asp:RadioButtonList id="isDisplay" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1">显示</asp:ListItem>
<asp:ListItem Value="0">隐藏</asp:ListItem>
</asp:RadioButtonList></td></tr>
<tr><td></td><td><asp:Button id="Submit" runat="server" Text=" 回 复 " OnClick="Submit_OnClick" /></td></tr>
</table>
</asp:Panel>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated" OnItemDataBound="DataGrid1_ItemDataBound">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"id") %>'></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="留言标题"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"title").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="留言人"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"userName").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="留言内容"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"content").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="回复"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"replay").ToString()) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# DataBinder.Eval(Container.DataItem,"isdisplay").ToString() == "1" ? "显示" : "隐藏" %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href='/skyNews/UserMSC/GuestbookAdmin.aspx?id=<%# DataBinder.Eval(Container.DataItem,"id") %>'>回复</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<asp:Button id="delBtn" runat="server" Text="删除选中" OnClick="Delete_OnClick" />
<asp:Label id="pageLabel" runat="server" />
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
