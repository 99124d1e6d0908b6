<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.MemberAdmin" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>会员管理</h3>
<asp:Label id="label1" runat="server" />
<asp:Panel id="AdminPanel" runat="server">
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemCreated="DataGrid1_ItemCreated">
<Columns>
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="chk" value='<%# DataBinder.Eval(Container.DataItem,"UID") %>'></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="UID" HeaderText="编号" />
<asp:TemplateColumn HeaderText="用户名"><ItemTemplate><a href='/skyNews/Admin/MemberAdmin.aspx?Action=Modi&amp;UID=<%# DataBinder.Eval(Container.DataItem,"UID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem,"UserID").ToString()) %></a></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="UserMail" HeaderText="邮箱" />
<asp:BoundColumn DataField="GroupName" HeaderText="用户组" />
<asp:BoundColumn DataField="Users" HeaderText="状态" />
</Columns>
</asp:DataGrid>
<p>将选中的会员移到 <asp:DropDownList id="ModiGroup" runat="server" /> <asp:Button id="MultiModiBtn" runat="server" Text="移 动" OnClick="MultiModiBtn_OnClick" />
<asp:Button id="DelBtn" runat="server" Text="删除选中" OnClick="DelBtn_OnClick" /></p>
<asp:Label id="pageLabel" runat="server" />
</asp:Panel>
<asp:Panel id="ModiPanel" runat="server">
<table>
<tr><td>编号</td><td><asp:TextBox id="uid" runat="server" ReadOnly="true" /></td></tr>
<tr><td>用户名</td><td><asp:TextBox id="username" runat="server" ReadOnly="true" /></td></tr>
<tr><td>用户组</td><td><asp:DropDownList id="usergroup" runat="server" /></td></tr>
<tr><td>状态</td><td><asp:DropDownList id="userstatus" runat="server">
<asp:ListItem Value="0">正常</asp:ListItem><asp:ListItem Value="1">锁定</asp:ListItem><asp:ListItem Value="-1">未开通</asp:ListItem></asp:DropDownList></td></tr>
</table>
<asp:TextBox id="psw1" runat="server" TextMode="Password" Visible="false" /><asp:TextBox id="psw2" runat="server" TextMode="Password" Visible="false" />
</asp:Panel>
<p><asp:Button id="Modi" runat="server" Text="修 改" OnClick="Modi_OnClick" /> <input type="button" id="Back" runat="server" value="返 回" /></p>
</form>
<%= footCode %>
</body>
</html>
