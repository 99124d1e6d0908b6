<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.CUserControls.MainLeft" %>
<h4>管理菜单</h4>
<ul>
<li><a href="/skyNews/Admin/Main.aspx?Action=Welcome" target="rightframe">控制台首页</a></li>
<li><a href="/skyNews/Admin/SysConfig.aspx" target="rightframe">系统设置</a></li>
</ul>
<h4>分类与模板</h4>
<ul>
<li><a href="/skyNews/Admin/ClassAdd.aspx" target="rightframe">添加分类</a></li>
<li><a href="/skyNews/Admin/ClassAdmin.aspx" target="rightframe">分类管理</a></li>
<li><a href="/skyNews/Admin/TemplateAdd.aspx" target="rightframe">添加模板</a></li>
<li><a href="/skyNews/Admin/TemplateAdmin.aspx" target="rightframe">模板管理</a></li>
</ul>
<h4>会员与权限</h4>
<ul>
<li><a href="/skyNews/Admin/GroupAdd.aspx" target="rightframe">添加用户组</a></li>
<li><a href="/skyNews/Admin/GroupAdmin.aspx" target="rightframe">用户组与权限</a></li>
<li><a href="/skyNews/Admin/MemberAdmin.aspx" target="rightframe">会员管理</a></li>
</ul>
<h4>系统维护</h4>
<ul>
<li><a href="/skyNews/Admin/LogAdmin.aspx" target="rightframe">系统日志</a></li>
<li><a href="/skyNews/Admin/SqlCommand.aspx?action=console" target="rightframe">SQL 命令</a></li>
<li><a href="/skyNews/Admin/AdoCmdManager.aspx" target="rightframe">SQL 命令文件</a></li>
<li><a href="/skyNews/Admin/EncryptSQLString.aspx" target="rightframe">连接字符串加密</a></li>
<li><a href="/skyNews/Admin/DataBackup.aspx" target="rightframe">数据备份</a></li>
<li><a href="/skyNews/Admin/ResetData.aspx" target="rightframe">数据重置</a></li>
<li><a href="/skyNews/Admin/Update.aspx" target="rightframe">在线升级</a></li>
</ul>
<h4>其它</h4>
<ul>
<li><a href="/skyNews/UserMSC.aspx" target="_top">用户中心</a></li>
<li><a href="/skyNews/Index.aspx" target="_blank">网站首页</a></li>
<li><a href="/skyNews/Admin/Logout.aspx" target="_top">退出</a></li>
</ul>
