<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.SysConfig" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>系统设置</h3>
<asp:Label id="label" runat="server" />
<asp:ValidationSummary id="ValidationSummary1" runat="server" EnableClientScript="false" />
<table>
<tr><th colspan="2" align="left">站点信息</th></tr>
<tr><td>站点名称</td><td><asp:TextBox id="siteName" runat="server" Columns="40" /></td></tr>
<tr><td>站点地址</td><td><asp:TextBox id="siteUrl" runat="server" Columns="40" /></td></tr>
<tr><td>管理员邮箱</td><td><asp:TextBox id="siteEmail" runat="server" Columns="40" /></td></tr>
<tr><td>站点 Logo</td><td><asp:TextBox id="siteLogo" runat="server" Columns="40" /></td></tr>
<tr><td>站点描述</td><td><asp:TextBox id="Description" runat="server" Columns="40" /></td></tr>
<tr><td>关键字</td><td><asp:TextBox id="keyWords" runat="server" Columns="40" /></td></tr>
<tr><td>SMTP 服务器</td><td><asp:TextBox id="smtpServer" runat="server" Columns="40" /></td></tr>
<tr><th colspan="2" align="left">模型、皮肤、语言与数据库</th></tr>
<tr><td>控件模型</td><td><asp:DropDownList id="module" runat="server" AutoPostBack="true" /></td></tr>
<tr><td>皮肤</td><td><asp:DropDownList id="skinPath" runat="server" /></td></tr>
<tr><td>语言</td><td><asp:DropDownList id="language" runat="server" /></td></tr>
<tr><td>SQL 命令文件</td><td><asp:DropDownList id="adocmd" runat="server" /></td></tr>
<tr><td>默认列表模板</td><td><asp:DropDownList id="templateList" runat="server" /></td></tr>
<tr><td>默认内容模板</td><td><asp:DropDownList id="templateShow" runat="server" /></td></tr>
<tr><th colspan="2" align="left">列表显示</th></tr>
<tr><td>每页条数</td><td><asp:TextBox id="pageSize" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="pageSize" ErrorMessage="请填写每页条数" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" runat="server" ControlToValidate="pageSize" ValidationExpression="\d+" ErrorMessage="每页条数须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>链接打开方式</td><td><asp:RadioButtonList id="openWinMethod" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="_blank">新窗口</asp:ListItem><asp:ListItem Value="_self">本窗口</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>标题图片位置</td><td><asp:RadioButtonList id="titleImgAlign" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="left">左</asp:ListItem><asp:ListItem Value="right">右</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>标题图片宽度</td><td><asp:TextBox id="titleImgWidth" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="titleImgWidth" ErrorMessage="请填写标题图片宽度" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator2" runat="server" ControlToValidate="titleImgWidth" ValidationExpression="\d+" ErrorMessage="标题图片宽度须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>列表显示点击数</td><td><asp:RadioButtonList id="listHits" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">显示</asp:ListItem><asp:ListItem Value="0">不显示</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>列表样式</td><td><asp:DropDownList id="listStyle" runat="server">
<asp:ListItem Value="1">标题列表</asp:ListItem><asp:ListItem Value="2">标题加摘要</asp:ListItem><asp:ListItem Value="3">图片列表</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>栏目绑定条数</td><td><asp:TextBox id="cBindNum" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator3" runat="server" ControlToValidate="cBindNum" ErrorMessage="请填写栏目绑定条数" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator3" runat="server" ControlToValidate="cBindNum" ValidationExpression="\d+" ErrorMessage="栏目绑定条数须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>显示新文章图标</td><td><asp:RadioButtonList id="showNewPic" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1">显示</asp:ListItem><asp:ListItem Value="0">不显示</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>日期格式</td><td><asp:TextBox id="dateFormat" runat="server" /></td></tr>
<tr><th colspan="2" align="left">会员与评论</th></tr>
<tr><td>新会员默认组</td><td><asp:DropDownList id="defaultGroupID" runat="server" /></td></tr>
<tr><td>游客组</td><td><asp:DropDownList id="guestGroupID" runat="server" /></td></tr>
<tr><td>使用验证码</td><td><asp:DropDownList id="IsSignCode" runat="server">
<asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>禁止注册的用户名</td><td><asp:TextBox id="denyRegUserID" runat="server" Columns="40" /></td></tr>
<tr><td>评论屏蔽字符</td><td><asp:TextBox id="remarkHide" runat="server" Columns="40" /></td></tr>
<tr><td>防刷新</td><td><asp:RadioButtonList id="refreshForbidden" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="true">开启</asp:ListItem><asp:ListItem Value="false">关闭</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>刷新间隔(秒)</td><td><asp:TextBox id="refreshTimeSpan" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator7" runat="server" ControlToValidate="refreshTimeSpan" ErrorMessage="请填写刷新间隔" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator4" runat="server" ControlToValidate="refreshTimeSpan" ValidationExpression="\d+" ErrorMessage="刷新间隔须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><th colspan="2" align="left">图片与上传</th></tr>
<tr><td>自动下载远程图片</td><td><asp:RadioButtonList id="autoDownImg" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="true">是</asp:ListItem><asp:ListItem Value="false">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>不下载的域名</td><td><asp:TextBox id="noDownDomains" runat="server" Columns="40" /></td></tr>
<tr><td>图片加水印</td><td><asp:RadioButtonList id="imgWithMark" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="true">是</asp:ListItem><asp:ListItem Value="false">否</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>水印图片</td><td><asp:TextBox id="markImgSrc" runat="server" Columns="40" /></td></tr>
<tr><td>水印位置</td><td><asp:DropDownList id="markImgAlign" runat="server">
<asp:ListItem Value="MM">正中</asp:ListItem><asp:ListItem Value="LT">左上</asp:ListItem><asp:ListItem Value="LB">左下</asp:ListItem><asp:ListItem Value="CT">中上</asp:ListItem><asp:ListItem Value="CB">中下</asp:ListItem><asp:ListItem Value="RT">右上</asp:ListItem><asp:ListItem Value="RB">右下</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>上传目录</td><td><asp:TextBox id="uploadWebPath" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator4" runat="server" ControlToValidate="uploadWebPath" ErrorMessage="请填写上传目录" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>允许上传的类型</td><td><asp:TextBox id="uploadType" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator8" runat="server" ControlToValidate="uploadType" ErrorMessage="请填写允许上传的类型" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>上传大小(KB)</td><td><asp:TextBox id="uploadSize" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator9" runat="server" ControlToValidate="uploadSize" ErrorMessage="请填写上传大小" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator7" runat="server" ControlToValidate="uploadSize" ValidationExpression="\d+" ErrorMessage="上传大小须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>友情链接 Logo 宽度</td><td><asp:TextBox id="linkLogoWidth" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator5" runat="server" ControlToValidate="linkLogoWidth" ErrorMessage="请填写 Logo 宽度" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator5" runat="server" ControlToValidate="linkLogoWidth" ValidationExpression="\d+" ErrorMessage="Logo 宽度须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><td>友情链接 Logo 高度</td><td><asp:TextBox id="linkLogoHeight" runat="server" Columns="6" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator6" runat="server" ControlToValidate="linkLogoHeight" ErrorMessage="请填写 Logo 高度" Text="*" EnableClientScript="false" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator6" runat="server" ControlToValidate="linkLogoHeight" ValidationExpression="\d+" ErrorMessage="Logo 高度须为数字" Text="*" EnableClientScript="false" /></td></tr>
<tr><th colspan="2" align="left">附加代码</th></tr>
<tr><td>头部代码</td><td><asp:TextBox id="HeadCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>主体代码</td><td><asp:TextBox id="PageCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>尾部代码</td><td><asp:TextBox id="FootCode" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td></td><td><asp:Button id="Submit" runat="server" Text="保存设置" OnClick="Submit_OnClick" /> <asp:Button id="ClearCache" runat="server" Text="清空缓存" CausesValidation="false" OnClick="ClearCache_OnClick" /></td></tr>
</table>
</form>
<%= footCode %>
</body>
</html>
