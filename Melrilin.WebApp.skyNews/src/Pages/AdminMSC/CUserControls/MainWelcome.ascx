<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.CUserControls.MainWelcome" %>
<h3>欢迎使用 <%= appName %> 管理控制台</h3>
<p>程序版本：<%= appVersion %>　当前用户：<%= user.userID %></p>
<asp:SqlDataSource id="WelcomeData" runat="server" ProviderName="System.Data.Odbc" ConnectionString="<%$ AppSettings:connectionString %>"
 SelectCommand="SELECT '新闻' AS 项目, COUNT(*) AS 数量 FROM Article UNION ALL SELECT '分类', COUNT(*) FROM aClass UNION ALL SELECT '注册用户', COUNT(*) FROM ssUser UNION ALL SELECT '用户组', COUNT(*) FROM UserGroup UNION ALL SELECT '评论', COUNT(*) FROM reMark" />
<asp:DataGrid id="DataGrid1" runat="server" DataSourceID="WelcomeData" AutoGenerateColumns="True" Caption="站点统计" />
