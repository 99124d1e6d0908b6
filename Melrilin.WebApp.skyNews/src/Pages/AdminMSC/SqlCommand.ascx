<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.AdminMSC.SqlCommand" %>
<html>
<head><title><%= baseTitle %></title><%= headCode %></head>
<body>
<asp:Panel id="ConsoleForm" runat="server">
<h3>SQL 命令</h3>
<iframe name="commandScreen" src="/skyNews/Admin/SqlCommand.aspx?&amp;action=screen" width="100%" height="360"></iframe>
<form name="sqlForm" method="post" action="/skyNews/Admin/SqlCommand.aspx?action=dosql&amp;cmd=1" target="doSqlFrame" onsubmit="return runSql(this);">
<textarea name="body" rows="4" cols="100"></textarea><br>
<input type="submit" value="执 行">
可用命令：SELECT / UPDATE / INSERT / DELETE 语句；STRUCT * FROM 表名 (查看字段结构)；CLS (清屏)
</form>
<iframe name="doSqlFrame" width="0" height="0" frameborder="0"></iframe>
<script type="text/javascript">
var cmdNo = 0;
function runSql(f) {
	var d = commandScreen.document, p = d.createElement("div");
	cmdNo++;
	p.innerHTML = '<a name="' + cmdNo + '"></a><b>' + cmdNo + '&gt;</b> <span></span><div id="' + cmdNo + '_output"></div>';
	p.getElementsByTagName("span")[0].appendChild(d.createTextNode(f.body.value));
	d.body.appendChild(p);
	f.action = "/skyNews/Admin/SqlCommand.aspx?action=dosql&cmd=" + cmdNo;
	return true;
}
</script>
</asp:Panel>
<form id="Form1" method="post" runat="server">
<asp:Panel id="ScreenForm" runat="server">
<p>SQL 命令窗口</p>
</asp:Panel>
<asp:Panel id="DoSqlForm" runat="server">
<div id="info" runat="server" clientidmode="Static"><asp:Label id="pageinfo" runat="server" /><asp:DataGrid id="selectGrid" runat="server" /></div>
<asp:Label id="Label1" runat="server" />
</asp:Panel>
</form>
<%= footCode %>
</body>
</html>
