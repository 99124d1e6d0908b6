<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.ClassAdd" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>添加/修改分类</h3>
<asp:Label id="label1" runat="server" />
<input type="hidden" id="classid" runat="server" />
<table>
<tr><td>分类名称</td><td><asp:TextBox id="className" runat="server" Columns="30" />
<asp:RequiredFieldValidator id="RequiredFieldValidator" runat="server" ControlToValidate="className" Text="请填写分类名称" EnableClientScript="false" /></td></tr>
<tr><td>上级分类</td><td><asp:DropDownList id="parentID" runat="server"><asp:ListItem Value="0">作为一级分类</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>自定义地址</td><td><asp:TextBox id="cUrl" runat="server" Columns="40" /></td></tr>
<tr><td>标题颜色</td><td><asp:DropDownList id="linkColor" runat="server" /></td></tr>
<tr><td>列表样式</td><td><asp:DropDownList id="listStyle" runat="server">
<asp:ListItem Value="0">继承上级设置</asp:ListItem><asp:ListItem Value="1">标题列表</asp:ListItem><asp:ListItem Value="2">标题加摘要</asp:ListItem><asp:ListItem Value="3">图片列表</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>列表模板</td><td><asp:DropDownList id="cTempid" runat="server"><asp:ListItem Value="0">继承上级设置</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>内容模板</td><td><asp:DropDownList id="newsTempID" runat="server"><asp:ListItem Value="0">继承上级设置</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>打开方式</td><td><asp:DropDownList id="targetMethod" runat="server">
<asp:ListItem Value="_blank">新窗口</asp:ListItem><asp:ListItem Value="_self">本窗口</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>允许发表新闻</td><td><asp:RadioButtonList id="canAdd" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1" Selected="True">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>在导航栏显示</td><td><asp:RadioButtonList id="cInBar" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1" Selected="True">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>在标签中显示</td><td><asp:RadioButtonList id="cInNav" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1" Selected="True">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>首页绑定显示</td><td><asp:RadioButtonList id="cBind" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0" Selected="True">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>绑定条数</td><td><asp:TextBox id="cBindNum" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="cBindNum" Text="请填写绑定条数" EnableClientScript="false" />
<asp:RegularExpressionValidator id="RegularExpressionValidator" runat="server" ControlToValidate="cBindNum" ValidationExpression="\d+" Text="绑定条数须为数字" EnableClientScript="false" /></td></tr>
<tr><td>允许浏览的组<br>(不选为所有人)</td><td><asp:ListBox id="allowGroups" runat="server" SelectionMode="Multiple" Rows="4" /></td></tr>
<tr><td>头部代码</td><td><asp:TextBox id="HeadCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>主体代码</td><td><asp:TextBox id="PageCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>尾部代码</td><td><asp:TextBox id="FootCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="className" Display="None" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" runat="server" ControlToValidate="cUrl" ValidationExpression="\S*" Text="自定义地址不能含空格" EnableClientScript="false" /></td></tr>
<tr><td></td><td><asp:Button id="Button1" runat="server" OnClick="Button1_OnClick" /> <a href="/skyNews/Admin/ClassAdmin.aspx">分类管理</a></td></tr>
</table>
</form>
<%= footCode %>
</body>
</html>
