<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls.custom" %>
<div id="customMenu" runat="server">
<asp:PlaceHolder runat="server">
<b>个人设置</b><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/ControlPanel.aspx">控制面板</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/Profile.aspx">个人资料</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/ChangePwd.aspx">修改密码</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/CustomUserConfig.aspx">个性设置</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/Logout.aspx">退出登录</asp:HyperLink><br>
</asp:PlaceHolder>
<asp:PlaceHolder runat="server">
<b>新闻管理</b><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/ArticleAdd.aspx">添加新闻</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/ArticleAdmin.aspx">管理新闻</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/ReMarkCheck.aspx">审核评论</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/ReMarkAdmin.aspx">管理评论</asp:HyperLink><br>
</asp:PlaceHolder>
<asp:PlaceHolder runat="server">
<b>公告与调查</b><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/AnnAdd.aspx">添加公告</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/AnnAdmin.aspx">管理公告</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/PollAdd.aspx">添加调查</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/PollAdmin.aspx">管理调查</asp:HyperLink><br>
</asp:PlaceHolder>
<asp:PlaceHolder runat="server">
<b>关键字与链接</b><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/KeywordAdd.aspx">添加关键字</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/KeywordAdmin.aspx">管理关键字</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/LinkAdd.aspx">添加链接</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/LinkAdmin.aspx">管理链接</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/LinkCheck.aspx">审核链接</asp:HyperLink><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/LinkSort.aspx">链接分类</asp:HyperLink><br>
</asp:PlaceHolder>
<asp:PlaceHolder runat="server">
<b>留言</b><br>
<asp:HyperLink runat="server" NavigateUrl="/skyNews/UserMSC/GuestbookAdmin.aspx">管理留言</asp:HyperLink><br>
</asp:PlaceHolder>
</div>
