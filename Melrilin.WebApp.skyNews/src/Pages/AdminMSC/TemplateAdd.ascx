<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.TemplateAdd" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>添加/修改模板</h3>
<asp:Label id="label1" runat="server" />
<asp:ValidationSummary id="ValidationSummary1" runat="server" EnableClientScript="false" />
<input type="hidden" id="id" runat="server" />
<input type="hidden" id="templateID" runat="server" />
<table>
<tr><td>模板类型</td><td><asp:DropDownList id="tSort" runat="server" AutoPostBack="true"><asp:ListItem Value="">新类型…</asp:ListItem></asp:DropDownList>
<asp:TextBox id="newSort" runat="server" Visible="false" />
<asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="tName" Display="None" EnableClientScript="false" /></td></tr>
<tr><td>模板名称</td><td><asp:TextBox id="tName" runat="server" Columns="30" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="tName" ErrorMessage="请填写模板名称" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>模板文件</td><td><asp:TextBox id="tFile" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="tFile" ErrorMessage="请填写模板文件路径" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="tFile" ValidationExpression=".+\.ascx" ErrorMessage="模板文件须为 .ascx 文件" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>预览图片</td><td><asp:TextBox id="tPic" runat="server" Columns="40" /></td></tr>
<tr><td>启用</td><td><asp:RadioButtonList id="tEnable" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">启用</asp:ListItem><asp:ListItem Value="0" Selected="True">不启用</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>说明</td><td><asp:TextBox id="tRemark" runat="server" Columns="40" /></td></tr>
<tr><td></td><td><asp:Button id="Submit" runat="server" OnClick="Submit_OnClick" /> <a href="/skyNews/Admin/TemplateAdmin.aspx">模板管理</a></td></tr>
</table>
</form>
<%= footCode %>
</body>
</html>
