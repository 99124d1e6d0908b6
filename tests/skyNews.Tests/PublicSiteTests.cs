/*
 * Drives the running site over HTTP the way a visitor would: GET a page, post its form back and
 * match text in the returned HTML. Expected values such as newest article ids, counts and stored
 * passwords are read from the database with Site.Scalar, so the tests follow the current seed
 * data. Tests that add rows or change settings use unique titles or names and undo the change in
 * finally. They depend on the seeded account member and on class 3 being closed to visitors.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Melrilin.Strings;
using Xunit;

namespace skyNews.Tests
{
	/// <summary>
	/// 前台（Index.aspx）各项工作，经由运行中的站点测试；每个测试自建并清理它所改动的记录。
	/// </summary>
	public class PublicSiteTests : WebTest
	{
		/// <summary>
		/// A fresh browser has no cookies, so the site sees an anonymous visitor.
		/// </summary>
		static Browser Get(string url)
		{
			Browser b = new Browser();
			b.Get(url);
			return b;
		}

		[Fact]
		public void Home_ShowsArticlesCategoriesAnnouncementsPollAndSnippet()
		{
			// Article links take the form Catalog{ClassID}/{ArticleID}.aspx, and this builds the
			// link for the newest article.
			string latest = "/skyNews/Index/Catalog" + Site.Scalar("SELECT CONCAT(ClassID, '/', ArticleID) FROM Article ORDER BY ArticleID DESC LIMIT 1") + ".aspx";
			string ann = (string)Site.Scalar("SELECT title FROM aBulletin ORDER BY id DESC LIMIT 1");
			Browser b = Get("/skyNews/Index.aspx");
			Assert.Equal(HttpStatusCode.OK, b.Status);
			Assert.Contains(latest, b.Html);
			Assert.Contains("/skyNews/Index/Catalog1.aspx\">新闻中心</a>", b.Html);
			Assert.Contains(ann, b.Html);
			Assert.Contains("您最关注哪类新闻？", b.Html);
			Assert.Contains("name=\"voteItem_1\"", b.Html);
			Assert.Contains("欢迎光临本站！", b.Html);
			b.Get("/skyNews/Index/NoSuchPage.aspx");
			// Browser follows redirects, so Url is the page the site finally sent, here the 404
			// page.
			Assert.Contains("/skyNews/ErrorPage/404.html?aspxerrorpath=", b.Url.ToString());
		}

		[Fact]
		public void Category_ListsPagesAndRefusesBadClass()
		{
			string first = "/skyNews/Index/Catalog2/" + Site.Scalar("SELECT ArticleID FROM Article WHERE ClassID = 2 ORDER BY ArticleID DESC LIMIT 1") + ".aspx";
			// LIMIT 10, 1 picks the eleventh newest article. Page 1 must show the newest but not
			// this one, and page 2 the reverse, which means ten per page.
			string eleventh = "/skyNews/Index/Catalog2/" + Site.Scalar("SELECT ArticleID FROM Article WHERE ClassID = 2 ORDER BY ArticleID DESC LIMIT 10, 1") + ".aspx";
			Browser b = Get("/skyNews/Index/Catalog2.aspx");
			Assert.Contains(first, b.Html);
			Assert.DoesNotContain(eleventh, b.Html);
			Assert.Contains("/skyNews/Index/Catalog2_2.aspx", b.Html);
			b.Get("/skyNews/Index/Catalog2_2.aspx");
			Assert.Contains(eleventh, b.Html);
			Assert.DoesNotContain(first, b.Html);

			b.Get("/skyNews/Index/Catalog99999.aspx");
			Assert.Contains("您访问的页面不存在", b.Html);
			// A non-numeric cid is refused with a message rather than an error page.
			b.Get("/skyNews/Index/list.aspx?cid=abc");
			Assert.Contains("分类索引ID必须为数字", b.Html);
			// Class 3 is closed to visitors who are not signed in.
			b.Get("/skyNews/Index/Catalog3.aspx");
			Assert.Contains("对不起，该分类您无权浏览！", b.Html);
		}

		[Fact]
		public void Category_ParentListsItsChildClassArticles()
		{
			// The count for class 1 includes articles filed under its child class 2.
			Assert.Contains("共 " + Site.Scalar("SELECT COUNT(*) FROM Article WHERE ClassID IN (1, 2)") + " 篇", Get("/skyNews/Index/Catalog1.aspx").Html);
		}

		[Fact]
		public void Article_UnknownShowsLoadError()
		{
			Assert.Contains("新闻信息加载出错！", Get("/skyNews/Index/Catalog2/999999.aspx").Html);
		}

		[Fact]
		public void Article_ShowsTitleAndTextOrRefusal()
		{
			Browser b = Get("/skyNews/Index/Catalog2/12.aspx");
			Assert.Contains("社区养老服务覆盖扩大", b.Html);
			Assert.Contains("这是第 12 条示例新闻的正文。", b.Html);
			b.Get("/skyNews/Index/Catalog3/13.aspx");
			Assert.Contains("对不起，该分类您无权浏览！", b.Html);
			Assert.DoesNotContain("本文仅对注册会员开放。", b.Html);
			// 定向新闻也先检查权限
			Site.Exec("UPDATE Article SET aUrl = '/skyNews/Index/SiteMap.aspx' WHERE ArticleID = 13");
			try { Assert.Contains("对不起，该分类您无权浏览！", b.Get("/skyNews/Index/Catalog3/13.aspx")); }
			finally { Site.Exec("UPDATE Article SET aUrl = '' WHERE ArticleID = 13"); }
		}

		[Fact]
		public void Register_StoresAccountChecksInputAndLogsIn()
		{
			string uid = Unique("reg");
			try
			{
				Browser b = Get("/skyNews/Index/Register.aspx");
				// The agree button is posted first, and the registration fields are filled on the
				// page it returns.
				b.Post(null, "btAgree");
				b.Post(F("UserID", uid, "UserPwd", "pass123", "UserRPwd", "pass123", "UserMail", uid + "@test.example"), "btReg");
				Assert.Contains("注册成功", b.Html);
				// The stored password equals NoneEncrypt mode 1 of the typed one, not the plain
				// text.
				Assert.Equal(Function.NoneEncrypt("pass123", 1), Site.Scalar("SELECT UserPwd FROM ssUser WHERE UserID = ?", uid));
				// Button1 on the success page signs the new account in.
				b.Post(null, "Button1");
				Assert.Contains("登陆成功。", b.Html);
				Assert.Contains("content=\"3;URL=/skyNews/UserMSC.aspx\"", b.Html);
				b.Get("/skyNews/Index.aspx");
				Assert.Contains(uid + " <a href=\"/skyNews/UserMSC.aspx\">用户中心</a>", b.Html);

				// Each case holds a user name, a mail address and the expected refusal. The cases
				// cover a taken name, a taken mail address, an empty mail address and the name
				// webmaster.
				string[][] bad =
				{
					new[] { uid, "other@test.example", "用户名“" + uid + "”已经存在" },
					new[] { Unique("reg"), uid + "@test.example", "注册的邮件地址“" + uid + "@test.example”已经存在" },
					new[] { Unique("reg"), "", "请输入正确的邮件地址" },
					new[] { "webmaster", "wm@test.example", "用户名“webmaster”已经被注册" },
				};
				foreach (string[] c in bad)
				{
					b = Get("/skyNews/Index/Register.aspx");
					b.Post(null, "btAgree");
					b.Post(F("UserID", c[0], "UserPwd", "pass123", "UserRPwd", "pass123", "UserMail", c[1]), "btReg");
					Assert.Contains(c[2], b.Html);
				}
				// Only the first account exists afterwards, so none of the refused attempts stored
				// a row.
				Assert.Equal(1, Id("SELECT COUNT(*) FROM ssUser WHERE UserID = ? OR UserMail = ?", uid, uid + "@test.example"));
			}
			finally
			{
				// The account has rows in both tables, so both are cleared.
				Site.Exec("DELETE FROM UserInfo WHERE UserID = ?", uid);
				Site.Exec("DELETE FROM ssUser WHERE UserID = ?", uid);
			}
		}

		[Fact]
		public void Login_AcceptsGoodPasswordOnly()
		{
			// A wrong password and an unknown user give different messages, and neither signs the
			// browser in.
			Browser b = Site.SignedIn("member", "wrong");
			Assert.Contains("密码错误！", b.Html);
			b = Site.SignedIn("nosuchuser", "member888");
			Assert.Contains("用户名输入不正确！", b.Html);
			b.Get("/skyNews/Index.aspx");
			Assert.Contains("/skyNews/Index/Login.aspx\">登录</a>", b.Html);

			b = Site.SignedIn("member", "member888");
			Assert.Contains("登陆成功。", b.Html);
			Assert.Contains("<a href=\"/skyNews/UserMSC.aspx\">用户中心</a>", b.Html);
			b.Get("/skyNews/Index.aspx");
			Assert.Contains("member <a href=\"/skyNews/UserMSC.aspx\">用户中心</a>", b.Html);
		}

		[Fact]
		public void Login_RefusesLockedMember()
		{
			// UserStatus 1 marks the account locked. The finally block sets it back to 0 for the
			// other tests that sign in as member.
			Site.Exec("UPDATE UserInfo SET UserStatus = 1 WHERE UserID = 'member'");
			try { Assert.Contains("该帐号已被锁定或尚未开通！", Site.SignedIn("member", "member888").Html); }
			finally { Site.Exec("UPDATE UserInfo SET UserStatus = 0 WHERE UserID = 'member'"); }
		}

		[Fact]
		public void Search_FindsByFieldClassAndDatePaged()
		{
			Browser b = Get("/skyNews/Index/Search.aspx");
			Assert.Contains("name=\"keyword\"", b.Html);
			b.Get("/skyNews/Index/Search.aspx?where=title&keyword=春运");
			// In a title hit, the matched word is wrapped in a red font tag.
			Assert.Contains("<font color=red>春运</font>客流创历史新高", b.Html);
			// The content phrase holds spaces, so it is escaped into the query string.
			b.Get("/skyNews/Index/Search.aspx?where=content&keyword=" + Uri.EscapeDataString("第 7 条示例"));
			Assert.Contains("科技创新成果发布会举行", b.Html);
			// With five per page, admin's articles run past one page, so a page=2 link appears.
			b.Get("/skyNews/Index/Search.aspx?where=userid&keyword=admin&pagesize=5");
			Assert.Contains("page=2", b.Html);
			b.Get("/skyNews/Index/Search.aspx?where=author&keyword=本站记者&cid=2&beginDate=2024-01-05&endDate=2024-01-06");
			Assert.Contains("全国冬小麦长势良好", b.Html);
			// The class and date filters together must leave out articles 6 and 4 of class 2.
			Assert.DoesNotContain("/skyNews/Index/Catalog2/6.aspx", b.Html);
			Assert.DoesNotContain("/skyNews/Index/Catalog2/4.aspx", b.Html);
			b.Get("/skyNews/Index/Search.aspx?where=title&keyword=" + Unique("无此"));
			Assert.Contains("本次检索没有您想要的文章，请更换检索条件再试！", b.Html);
		}

		[Fact]
		public void Vote_ListsFormCountsAndCharts()
		{
			string title = Unique("调查");
			// Items and counts are |-separated in matching order, so the three items start at 1, 2
			// and 0 votes.
			Site.Exec("INSERT INTO aPoll (title, items, vote, multiple, inIndex, votetype) VALUES (?, '甲|乙|丙', '1|2|0', 0, 0, 0)", title);
			int id = Id("SELECT id FROM aPoll WHERE title = ?", title);
			try
			{
				Browser b = Get("/skyNews/Index/Vote.aspx?action=all");
				Assert.Contains(title, b.Html);
				b.Get("/skyNews/Index/Vote.aspx?action=vote&id=" + id);
				Assert.Contains("type=\"radio\" name=\"voteItem_" + id + "\" value=\"2\">丙", b.Html);
				// Value 2 is the third item, whose count goes from 0 to 1. The counts then read
				// 1|2|1, with 4 votes in total.
				b.Post(F("voteItem_" + id, "2"));
				Assert.Contains("投票成功，谢谢您的投票！", b.Html);
				Assert.Equal("1|2|1", Site.Scalar("SELECT vote FROM aPoll WHERE id = ?", id));
				b.Get("/skyNews/Index/Vote.aspx?action=view&id=" + id);
				Assert.Contains("投票总数：4 票", b.Html);

				b.Get("/skyNews/Index/Vote.aspx?action=vote&id=" + id);
				// Posting the form again with no item chosen leaves the counts as they were, and
				// the page links to the result view.
				b.Post(null);
				Assert.Contains("action=result&amp;id=" + id, b.Html);
				Assert.Equal("1|2|1", Site.Scalar("SELECT vote FROM aPoll WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM aPoll WHERE id = ?", id); }
		}

		[Fact]
		public void ViewAnn_ShowsOneOrList()
		{
			Browser b = Get("/skyNews/Index/ViewAnn.aspx?id=1");
			Assert.Contains("本站新闻系统已正式开通，欢迎注册会员。", b.Html);
			b.Get("/skyNews/Index/ViewAnn.aspx");
			Assert.Contains("欢迎访问本站", b.Html);
			Assert.DoesNotContain("本站新闻系统已正式开通", b.Html);
			b.Get("/skyNews/Index/ViewAnn.aspx?id=99999");
			Assert.Contains("您查看的公告不存在！", b.Html);
		}

		[Fact]
		public void ReMark_StoresCommentOrRefusesClosedArticle()
		{
			string title = Unique("评论");
			// Two class 3 articles are inserted: one with remark 1, open to comments, and one with
			// remark 0, closed.
			Site.Exec("INSERT INTO Article (ClassID, Title, HtmlContent, TextContent, remark) VALUES (3, ?, '', '', 1), (3, ?, '', '', 0)", title, title + "闭");
			int open = Id("SELECT ArticleID FROM Article WHERE Title = ?", title);
			int closed = Id("SELECT ArticleID FROM Article WHERE Title = ?", title + "闭");
			try
			{
				Browser b = Get("/skyNews/Index/reMark.aspx?articleID=" + open);
				Assert.Contains(title, b.Html);
				b.Post(F("username", "读者", "body", "评论内容" + title));
				Assert.Contains("评论成功！", b.Html);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM reMark WHERE ArticleID = ? AND Content = ?", open, "评论内容" + title));
				// The article's remarkNum counter reads 1 after the first stored comment.
				Assert.Equal(1, Id("SELECT remarkNum FROM Article WHERE ArticleID = ?", open));

				b.Get("/skyNews/Index/reMark.aspx?articleID=" + closed);
				// An extra remark field in the post must not reopen a closed article.
				b.Post(F("username", "读者", "body", "不应保存", "remark", "1"));
				Assert.Contains("对不起，本文不允许评论，评论失败！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM reMark WHERE ArticleID = ?", closed));
			}
			finally
			{
				// Comments are removed before their articles.
				Site.Exec("DELETE FROM reMark WHERE ArticleID IN (?, ?)", open, closed);
				Site.Exec("DELETE FROM Article WHERE ArticleID IN (?, ?)", open, closed);
			}
		}

		[Fact]
		public void SiteMap_ShowsClassTree()
		{
			Browser b = Get("/skyNews/Index/SiteMap.aspx");
			Assert.Contains("/skyNews/Index/Catalog1.aspx\">新闻中心</a>", b.Html);
			// Class 2 is indented under its parent, class 1.
			Assert.Contains("margin-left:2em\"><a href=\"/skyNews/Index/Catalog2.aspx\">国内新闻</a>", b.Html);
			Assert.Contains("/skyNews/Index/Catalog3.aspx\">会员专区</a>", b.Html);
		}

		[Fact]
		public void RedirectURL_ShowsNoticeAndRefusesGoto()
		{
			// 只显示本站页面转交来的提示，地址栏里带来的跳转信息被拒绝
			Browser b = Get("/skyNews/UserMSC/Logout.aspx");
			// The notice Logout passes on is shown with a link and a three-second refresh to the
			// home page.
			Assert.Contains("<h3>退出成功。</h3>", b.Html);
			Assert.Contains("<meta http-equiv=refresh content=\"3;URL=/skyNews/Index.aspx\">", b.Html);
			Assert.Contains("<li><a href=\"/skyNews/Index.aspx\">/skyNews/Index.aspx</a></li>", b.Html);
			// The same §-separated notice given in the query string is refused, and none of its
			// parts reach the page.
			b.Get("/skyNews/Index/RedirectURL.aspx?DirectUrlString=" + Uri.EscapeDataString("操作完成§http://example.com/§<a href=\"http://example.com/\">x</a>"));
			Assert.Contains("URL跳转失败，请联系管理员", b.Html);
			Assert.DoesNotContain("example.com", b.Html);
			// A goto target is refused as well, and no notice heading is shown.
			b.Get("/skyNews/Index/RedirectURL.aspx?goto=http://example.com/");
			Assert.Contains("URL跳转失败，请联系管理员", b.Html);
			Assert.DoesNotContain("<h3>", b.Html);
		}

		[Fact]
		public void Profile_EchoesEditorContent()
		{
			Browser b = Get("/skyNews/Index/Profile.aspx");
			Assert.Contains("/skyNews/DralatiaEditor/Editor.html?id=HtmlEditor1", b.Html);
			// The editor field's HTML is posted raw and must come back unescaped in the page.
			b.Post(F("HtmlEditor1", "<p>资料" + "内容</p>"), "Button1");
			Assert.Contains("<p>资料内容</p>", b.Html);
		}

		[Fact]
		public void TraditionalChinese_WithBig5Cookie()
		{
			Browser b = new Browser();
			// The UserCustomConfig cookie with charset=big5 switches the page output to
			// traditional characters.
			b.Cookies.Add(new Uri(Site.BaseUrl), new Cookie("UserCustomConfig", "charset=big5"));
			b.Get("/skyNews/Index/SiteMap.aspx");
			Assert.Contains("國內新聞", b.Html);
			Assert.DoesNotContain("国内新闻", b.Html);
		}
	}
}
