<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.CUserControls.listStyle" %>
<%@ Import Namespace="System.Data" %>
<%
	// 当前类别及其子类别的文章(类别ID集合作为参数 @ClassIDs)；样式 1 标题列表、2 标题加摘要、3 图片列表；分页链接用 ClassInfo.GetUrl(ClassID, 页码)
	string where = "FIND_IN_SET(Article.ClassID, @ClassIDs) > 0";
	dp.CommandText = string.Format(cmd["Article", "COUNT"], "WHERE " + where);
	dp.Parameter.Add("ClassIDs", ClassRow["ChildCollection"].ToString());
	bind.totalRecord = dp.ScalarSQL();
	dp.CommandText = Melrilin.Strings.Function.ConstructSplitSQL("Article", "ArticleID", "[Article]", bind.PageIndex, bind.PageSize, "*", 1, where);
	dp.Parameter.Add("ClassIDs", ClassRow["ChildCollection"].ToString());
	DataTable dt = dp.DataTableSQL();
	if (dt.Rows.Count == 0)
	{
%>
<p>当前分类还没有任何文章</p>
<%	} %>
<ul>
<%	foreach (DataRow dr in dt.Rows) { %>
<li><%		if (mp.listStyle == "3" && user.CheckVariable(dr["TitleImg"])) { %><img src="<%= dr["TitleImg"] %>" width="<%= config["titleImgWidth"] %>"><br><% } %>
<a href="<%= ai.GetUrl(dr["ArticleID"], dr["ClassID"]) %>"><%= dr["Title"] %></a>
<%		if (mp.listStyle == "2") { %><br><%= dr["Summary"] %><% } else { %>(<%= dr["Addtime"] %>)<% } %></li>
<%	} %>
</ul>
<p>共 <%= bind.totalRecord %> 篇，第 <%= bind.PageIndex %>/<%= bind.pageNum %> 页
<%	for (int i = 1; i <= bind.pageNum; i++) { %><a href="<%= ci.GetUrl(ClassRow["ClassID"], i) %>">[<%= i %>]</a> <% } %></p>
