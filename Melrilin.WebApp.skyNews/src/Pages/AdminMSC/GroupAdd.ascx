<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.GroupAdd" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3><%= submitStr %>用户组</h3>
<asp:Label id="label" runat="server" />
<table>
<tr><td>组编号</td><td><asp:TextBox id="GroupID" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="GroupID" Text="请填写组编号" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" runat="server" ControlToValidate="GroupID" ValidationExpression="\d+" Text="组编号须为数字" EnableClientScript="false" /></td></tr>
<tr><td>组名称</td><td><asp:TextBox id="GroupName" runat="server" Columns="20" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="GroupName" Text="请填写组名称" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator2" runat="server" ControlToValidate="GroupName" ValidationExpression=".{1,50}" Text="组名称不能超过 50 个字" EnableClientScript="false" /></td></tr>
<tr><td>组名颜色</td><td><asp:DropDownList id="GroupCss" runat="server" /></td></tr>
<tr><td>系统组</td><td><asp:RadioButtonList id="SystemGroup" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0" Selected="True">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>说明</td><td><asp:TextBox id="Description" runat="server" Columns="40" /></td></tr>
<tr><td>组图标</td><td><asp:TextBox id="GroupPic" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="GroupName" Display="None" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator3" runat="server" ControlToValidate="GroupPic" ValidationExpression="\S*" Text="组图标地址不能含空格" EnableClientScript="false" /></td></tr>
<tr><td></td><td><asp:Button id="Submit" runat="server" Text="提 交" OnClick="Submit_OnClick" /> <a href="/skyNews/Admin/GroupAdmin.aspx">用户组管理</a></td></tr>
</table>
</form>
<%= footCode %>
</body>
</html>
