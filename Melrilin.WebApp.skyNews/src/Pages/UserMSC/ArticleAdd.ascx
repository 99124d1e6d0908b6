<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.ArticleAdd" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="CUserControls/UserMSC_Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="Menu" Src="CUserControls/custom.ascx" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="CUserControls/HtmlEditor.ascx" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<uc:Header runat="server" />
<form id="Form1" method="post" runat="server">
<table width="100%"><tr>
<td width="160" valign="top"><uc:Menu runat="server" /></td>
<td valign="top">
<h3>添加/修改新闻</h3>
<asp:Label id="label1" runat="server" /><br>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<input type="hidden" id="articleid" runat="server">
<input type="hidden" id="TopicID" runat="server">
<table>
<tr><td>新闻分类：</td><td><asp:DropDownList id="ClassID" runat="server"><asp:ListItem Value="">请选择分类</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" runat="server" ControlToValidate="ClassID" ErrorMessage="请选择新闻分类" Display="None" /></td></tr>
<tr><td>新闻标题：</td><td><asp:TextBox id="Title" runat="server" Columns="50" />
<asp:DropDownList id="TitleCss" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" runat="server" ControlToValidate="Title" ErrorMessage="请填写新闻标题" Display="None" /></td></tr>
<tr><td>所属专题：</td><td><asp:DropDownList id="Topic" runat="server"><asp:ListItem Value="0">不属于任何专题</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>新闻属性：</td><td><asp:CheckBox id="Headline" runat="server" Text="焦点新闻" />
<asp:CheckBox id="SortTop" runat="server" Text="分类置顶" />
<asp:CheckBox id="IndexTop" runat="server" Text="首页置顶" />
<asp:CheckBox id="reMark" runat="server" Text="允许评论" Checked="true" />
<asp:CheckBox id="remarkLink" runat="server" Text="显示评论链接" Checked="true" /></td></tr>
<tr><td>标题图片：</td><td><asp:TextBox id="TitleImg" runat="server" Columns="50" /></td></tr>
<tr><td>转向链接：</td><td><asp:TextBox id="aUrl" runat="server" Columns="50" /> (填写后新闻直接转到此地址)</td></tr>
<tr><td>新闻内容：</td><td><uc:HtmlEditor id="HtmlEditor1" runat="server" MenuStatus="AdvancedHtml" /><br>
<asp:Button id="Button1" runat="server" Text="下载远程图片" CausesValidation="false" OnClick="DownloadImages" />
<asp:CheckBox id="imgWithMark" runat="server" Text="图片加水印" />
<asp:CustomValidator id="Customvalidator1" runat="server" Display="None" /></td></tr>
<tr><td>新闻摘要：</td><td><asp:TextBox id="Summary" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>关键字：</td><td><asp:TextBox id="Key" runat="server" Columns="50" /></td></tr>
<tr><td>作者：</td><td><asp:TextBox id="Author" runat="server" /> 邮箱：<asp:TextBox id="AuthorEmail" runat="server" /></td></tr>
<tr><td>来源：</td><td><asp:TextBox id="Source" runat="server" /> 来源地址：<asp:TextBox id="SourceUrl" runat="server" /></td></tr>
<tr><td>浏览权限：</td><td><asp:ListBox id="permitGroups" runat="server" SelectionMode="Multiple" Rows="3" /> (不选表示所有用户组)</td></tr>
<tr><td></td><td><asp:Button id="Submit" runat="server" OnClick="Submit_OnClick" /></td></tr>
</table>
</td></tr></table>
</form>
<%= footCode %>
</body>
</html>
