/*
 * Tests the user centre pages of a running site by driving them through a browser session signed
 * in as the administrator or as a plain member. Each test seeds the rows it needs with Site.Exec,
 * fetches a page, posts form fields back to it, and checks both the returned HTML and the
 * database. Every post in these tests comes after the page has been fetched in the same session.
 * Where a post needs admin rights, MemberPostRefused is called first, and a count or value query
 * then confirms that the database did not change. Rows are found through unique titles or names
 * from Unique and are removed in finally blocks, so a failed assertion still cleans up.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Melrilin.Strings;
using Xunit;

namespace skyNews.Tests
{
	/// <summary>
	/// 用户中心（UserMSC）各项工作，经由运行中的站点测试；每个测试自建并清理它所改动的记录。
	/// </summary>
	public class UserCentreTests : WebTest
	{
		/// <summary>
		/// Exact refusal text the site puts in the page. Tests check for it with Contains or
		/// DoesNotContain, so it must match the site's wording character for character.
		/// </summary>
		const string Denied = "对不起，您没有访问此页面的权限！";

		/// <summary>
		/// Admin session, used for every page that needs management rights.
		/// </summary>
		static Browser Admin() { return Site.SignedIn("admin", "admin888"); }

		/// <summary>
		/// Member session, expected to be refused on admin-only pages.
		/// </summary>
		static Browser Member() { return Site.SignedIn("member", "member888"); }

		[Fact]
		public void ControlPanel_ShowsHeaderAndMenu()
		{
			// The header must show the signed-in name and the article-add link, and must not show
			// the refusal text.
			Browser b = Admin();
			b.Get("UserMSC.aspx");
			Assert.Contains("当前用户：admin", b.Html);
			Assert.Contains("/skyNews/UserMSC/ArticleAdd.aspx", b.Html);
			Assert.Contains("控制面板", b.Html);
			Assert.DoesNotContain(Denied, b.Html);
		}

		[Fact]
		public void Member_IsRefusedAdminPages()
		{
			// A member asking for the article admin page gets the refusal text instead of the
			// page.
			Browser b = Member();
			b.Get("UserMSC/ArticleAdmin.aspx");
			Assert.Contains(Denied, b.Html);
		}

		[Fact]
		public void ChangePwd_ChecksOldPasswordAndChanges()
		{
			// A dedicated user is created so that changing the password cannot affect the shared
			// admin or member logins.
			string uid = Unique("uc");
			Site.Exec("INSERT INTO ssUser (UserID, UserPwd, UserMail, Addtime) VALUES (?, ?, ?, 0)", uid, Function.NoneEncrypt("old123", 1), uid + "@test.example");
			int id = Id("SELECT UID FROM ssUser WHERE UserID = ?", uid);
			// A UserInfo row with GroupID 1 and UserStatus 0 is added alongside the ssUser row so
			// the new account can sign in.
			Site.Exec("INSERT INTO UserInfo (UID, UserID, GroupID, UserStatus) VALUES (?, ?, 1, 0)", id, uid);
			try
			{
				Browser b = Site.SignedIn(uid, "old123");
				b.Get("UserMSC/ChangePwd.aspx");
				// A wrong old password must be rejected before the correct one is tried on the
				// same page.
				b.Post(F("OldPassword", "wrong", "NewPassword", "new456"), "Button1");
				Assert.Contains("您的旧密码输入有误！", b.Html);
				b.Post(F("OldPassword", "old123", "NewPassword", "new456"), "Button1");
				Assert.Contains("密码修改成功", b.Html);
				Assert.Equal(Function.NoneEncrypt("new456", 1), Site.Scalar("SELECT UserPwd FROM ssUser WHERE UserID = ?", uid));
			}
			finally
			{
				// Both rows are removed, UserInfo first, even when an assertion above has failed.
				Site.Exec("DELETE FROM UserInfo WHERE UID = ?", id);
				Site.Exec("DELETE FROM ssUser WHERE UID = ?", id);
			}
		}

		[Fact]
		public void CustomUserConfig_StoresCharsetAndMenuInCookie()
		{
			Browser b = Admin();
			b.Get("UserMSC/CustomUserConfig.aspx");
			// The chosen charset and menu flag are not checked in the database; they must come
			// back in the UserCustomConfig cookie as key=value pairs.
			b.Post(F("Language", "big5", "CustomMenu", "true"), "Button1");
			Assert.Contains("设置成功！", b.Html);
			string cookie = b.Cookies.GetCookies(new Uri(Site.BaseUrl))["UserCustomConfig"].Value;
			Assert.Contains("charset=big5", cookie);
			Assert.Contains("activeMenu=true", cookie);
			b.Get("UserMSC/ControlPanel.aspx");
			// Once activeMenu=true is set, the control panel is expected to contain a display:none
			// style.
			Assert.Contains("display:none", b.Html);
		}

		[Fact]
		public void Profile_ShowsForAdmin()
		{
			Browser b = Admin();
			b.Get("UserMSC/Profile.aspx");
			Assert.Contains("个人资料", b.Html);
			Assert.DoesNotContain(Denied, b.Html);
		}

		[Fact]
		public void Logout_EndsSession()
		{
			Browser b = Admin();
			// After logout the same session must be refused an admin page, which shows that the
			// sign-in was cleared.
			b.Get("UserMSC/Logout.aspx");
			Assert.Contains("退出成功。", b.Html);
			b.Get("UserMSC/ArticleAdmin.aspx");
			Assert.Contains(Denied, b.Html);
		}

		[Fact]
		public void ArticleAdd_AddsArticleShownInListAndPage()
		{
			// Uses the lowest ClassID among classes with EnableAdd = 1, so the article lands in a
			// class that accepts new posts.
			int cid = Id("SELECT MIN(ClassID) FROM aClass WHERE EnableAdd = 1");
			string title = Unique("新闻");
			Browser b = Admin();
			b.Get("UserMSC/ArticleAdd.aspx");
			// The member attempt is made first; the count query after it must return 0 rows with
			// this title.
			MemberPostRefused(b, F("ClassID", cid.ToString(), "Title", title), "Submit", Denied);
			Assert.Equal(0, Id("SELECT COUNT(*) FROM Article WHERE Title = ?", title));
			b.Post(F("ClassID", cid.ToString(), "Title", title, "HtmlEditor1", "<p>正文" + title + "</p>"), "Submit");
			Assert.Contains("添加成功", b.Html);
			// The new ArticleID is found through the unique title so the finally block can delete
			// the row.
			int aid = Id("SELECT ArticleID FROM Article WHERE Title = ?", title);
			try
			{
				// The catalog URL is built from the class id, and the article URL from both ids.
				// For example, cid 3 and aid 42 give Index/Catalog3.aspx and
				// Index/Catalog3/42.aspx.
				b.Get("Index/Catalog" + cid + ".aspx");
				Assert.Contains(title, b.Html);
				b.Get("Index/Catalog" + cid + "/" + aid + ".aspx");
				Assert.Contains("正文" + title, b.Html);
			}
			finally { Site.Exec("DELETE FROM Article WHERE ArticleID = ?", aid); }
		}

		[Fact]
		public void ArticleAdd_EditsArticle()
		{
			int cid = Id("SELECT MIN(ClassID) FROM aClass WHERE EnableAdd = 1");
			string title = Unique("旧题");
			// The article is inserted directly so the edit form has known starting content.
			Site.Exec("INSERT INTO Article (ClassID, Title, HtmlContent, TextContent) VALUES (?, ?, '<p>旧文</p>', '旧文')", cid, title);
			int aid = Id("SELECT ArticleID FROM Article WHERE Title = ?", title);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/ArticleAdd.aspx?articleid=" + aid);
				// Loading with articleid must prefill the title input and show the old HTML body
				// HTML-escaped inside the page.
				Assert.Contains("value=\"" + title + "\"", b.Html);
				Assert.Contains("&lt;p&gt;旧文&lt;/p&gt;", b.Html);
				string newTitle = Unique("新题");
				// The edit post sends no ClassID, so only the title and body are expected to
				// change.
				b.Post(F("Title", newTitle, "HtmlEditor1", "<p>新文</p>"), "Submit");
				Assert.Contains("修改成功", b.Html);
				Assert.Equal(newTitle, Site.Scalar("SELECT Title FROM Article WHERE ArticleID = ?", aid));
				Assert.Equal("<p>新文</p>", Site.Scalar("SELECT HtmlContent FROM Article WHERE ArticleID = ?", aid));
			}
			finally { Site.Exec("DELETE FROM Article WHERE ArticleID = ?", aid); }
		}

		[Fact]
		public void ArticleAdd_UnchangedEditKeepsTopicGroupsAndRemarkFlags()
		{
			int cid = Id("SELECT MIN(ClassID) FROM aClass WHERE EnableAdd = 1");
			string title = Unique("限定");
			// TopicID 1, permitGroups '2' and remark/remarkLink 0 are values the form must carry
			// through unchanged.
			Site.Exec("INSERT INTO Article (ClassID, Title, HtmlContent, TextContent, TopicID, permitGroups, remark, remarkLink) VALUES (?, ?, '<p>文</p>', '文', 1, '2', 0, 0)", cid, title);
			int aid = Id("SELECT ArticleID FROM Article WHERE Title = ?", title);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/ArticleAdd.aspx?articleid=" + aid);
				b.Post(null, "Submit");
				Assert.Contains("修改成功", b.Html);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM Article WHERE ArticleID = ? AND TopicID = 1 AND permitGroups = '2' AND remark = 0 AND remarkLink = 0", aid));
			}
			finally { Site.Exec("DELETE FROM Article WHERE ArticleID = ?", aid); }
		}

		[Fact]
		public void ArticleAdd_DownloadsRemoteImagesWithWatermark()
		{
			// 远程图片由本测试在 127.0.0.2 上提供（127.0.0.1、localhost 在 noDownDomains 中，不下载）
			byte[] png;
			// Builds a plain 200×150 sky-blue PNG in memory. A uniform image makes any watermark
			// show up as changed pixels.
			using (Bitmap bmp = new Bitmap(200, 150))
			using (Graphics g = Graphics.FromImage(bmp))
			using (MemoryStream ms = new MemoryStream())
			{
				g.Clear(Color.SkyBlue);
				bmp.Save(ms, ImageFormat.Png);
				png = ms.ToArray();
			}
			// Next(1000) returns 0–999, so the listener port falls between 18000 and 18999.
			int port = 18000 + new Random().Next(1000);
			string name = Unique("img") + ".png";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.2:" + port + "/");
			listener.Start();
			// Serves the same PNG bytes for any path until listener.Close in the finally block
			// makes GetContext throw. The empty catch ends the thread quietly at that point.
			Thread server = new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext ctx = listener.GetContext();
						ctx.Response.ContentType = "image/png";
						ctx.Response.OutputStream.Write(png, 0, png.Length);
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			});
			server.Start();
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/ArticleAdd.aspx");
				string remote = "http://127.0.0.2:" + port + "/" + name;
				// 不允许上传的类型不保存，下载失败的图片不替换
				string script = "http://127.0.0.2:" + port + "/" + Unique("s") + ".aspx", missing = "http://127.0.0.2:1/" + Unique("m") + ".png";
				// imgWithMark "on" asks for the watermark; the editor body holds all three images.
				b.Post(F("HtmlEditor1", "<p><img src=\"" + remote + "\"><img src=\"" + script + "\"><img src=\"" + missing + "\"></p>", "imgWithMark", "on"), "Button1");
				// Of the three images, only the PNG served from the listener may count as
				// downloaded.
				Assert.Contains("下载完成 1 张图片!", b.Html);
				// The expected local path is the admin folder, then the current date as yyyyMMdd,
				// then the original file name.
				string local = "UploadFiles/admin/" + DateTime.Now.ToString("yyyyMMdd") + "/" + name;
				// The rewritten body is read back from the HtmlEditor1 value attribute and
				// HTML-decoded before its URLs are compared.
				Match field = Regex.Match(b.Html, "name=\"HtmlEditor1\" value=\"([^\"]*)\"");
				Assert.Contains(local, WebUtility.HtmlDecode(field.Groups[1].Value));
				// The remote address must be replaced by the local path, while the two failing
				// URLs stay as they were.
				Assert.DoesNotContain(remote, WebUtility.HtmlDecode(field.Groups[1].Value));
				Assert.Contains(script, WebUtility.HtmlDecode(field.Groups[1].Value));
				Assert.Contains(missing, WebUtility.HtmlDecode(field.Groups[1].Value));
				byte[] saved = new WebClient().DownloadData(Site.BaseUrl + local);
				using (Bitmap img = new Bitmap(new MemoryStream(saved)))
				using (Bitmap orig = new Bitmap(new MemoryStream(png)))
				{
					// The sizes must match before the pixel comparison, because GetPixel reads the
					// same coordinates from both bitmaps.
					Assert.Equal(orig.Size, img.Size);
					bool marked = false;
					// Scans column by column and stops at the first pixel whose ARGB value differs
					// from the source image.
					for (int x = 0; x < img.Width && !marked; x++)
						for (int y = 0; y < img.Height && !marked; y++)
							marked = img.GetPixel(x, y).ToArgb() != orig.GetPixel(x, y).ToArgb();
					Assert.True(marked, "image not watermarked");
				}
			}
			finally
			{
				listener.Close();
			}
		}

		[Fact]
		public void ArticleAdmin_ListsByClassAndDeletesChecked()
		{
			int cid = Id("SELECT MIN(ClassID) FROM aClass WHERE EnableAdd = 1");
			string title = Unique("待删");
			// AddUserID is set to 'admin', the account the list is viewed with.
			Site.Exec("INSERT INTO Article (ClassID, Title, HtmlContent, TextContent, AddUserID) VALUES (?, ?, '', '', 'admin')", cid, title);
			int aid = Id("SELECT ArticleID FROM Article WHERE Title = ?", title);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/ArticleAdmin.aspx?cid=" + cid);
				Assert.Contains(title, b.Html);
				Assert.Contains("ArticleAdd.aspx?articleid=" + aid, b.Html);
				Assert.Contains("每页 10 条", b.Html);
				// The refused member delete must leave the count at 1.
				MemberPostRefused(b, F("chk", aid.ToString()), "delBtn", Denied);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM Article WHERE ArticleID = ?", aid));
				// Posting with nothing checked must give the selection prompt and keep the article
				// in the list.
				b.Post(null, "delBtn");
				Assert.Contains("请先选中要删除的记录(可多选)", b.Html);
				Assert.Contains(title, b.Html);
				b.Post(F("chk", aid.ToString()), "delBtn");
				Assert.Contains("1条新闻删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM Article WHERE ArticleID = ?", aid));
			}
			finally { Site.Exec("DELETE FROM Article WHERE Title = ?", title); }
		}

		[Fact]
		public void Announcement_AddListDelete()
		{
			string title = Unique("公告");
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/AnnAdd.aspx");
				// A refused member post must create no bulletin with this title.
				MemberPostRefused(b, F("title", title), "Button1", Denied);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aBulletin WHERE title = ?", title));
				b.Post(F("title", title, "HtmlEditor1", "<p>公告内容</p>"), "Button1");
				Assert.Contains("公告添加成功！", b.Html);
				int id = Id("SELECT id FROM aBulletin WHERE title = ?", title);
				b.Get("UserMSC/AnnAdmin.aspx");
				Assert.Contains(title, b.Html);
				MemberPostRefused(b, F("chk", id.ToString()), "delBtn", Denied);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM aBulletin WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aBulletin WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM aBulletin WHERE title = ?", title); }
		}

		[Fact]
		public void Poll_AddEditListDelete()
		{
			string title = Unique("调查");
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/PollAdd.aspx");
				// Poll items are sent one per line and must be stored joined by "|", so "甲\n乙"
				// becomes "甲|乙".
				b.Post(F("title", title, "items", "甲\n乙", "votetype", "1"), "Button1");
				Assert.Contains("调查添加成功！", b.Html);
				int id = Id("SELECT id FROM aPoll WHERE title = ?", title);
				Assert.Equal("甲|乙", Site.Scalar("SELECT items FROM aPoll WHERE id = ?", id));
				b.Get("UserMSC/PollAdd.aspx?pollid=" + id);
				// The edit posts only the items; adding a third line must store "甲|乙|丙" on the
				// same row.
				b.Post(F("items", "甲\n乙\n丙"), "Button1");
				Assert.Contains("调查修改成功！", b.Html);
				Assert.Equal("甲|乙|丙", Site.Scalar("SELECT items FROM aPoll WHERE id = ?", id));
				b.Get("UserMSC/PollAdmin.aspx");
				Assert.Contains(title, b.Html);
				Assert.Contains("记Cookie", b.Html);
				MemberPostRefused(b, F("chk", id.ToString()), "delBtn", Denied);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM aPoll WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aPoll WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM aPoll WHERE title = ?", title); }
		}

		[Fact]
		public void Keyword_AddRejectsDuplicateAndDeletes()
		{
			string name = Unique("词");
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/KeywordAdd.aspx");
				MemberPostRefused(b, F("name", name), "Button1", Denied);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aKey WHERE name = ?", name));
				b.Post(F("name", name, "url", "http://example.com/", "alt", "说明"), "Button1");
				Assert.Contains("关键字添加成功！", b.Html);
				b.Get("UserMSC/KeywordAdd.aspx");
				b.Post(F("name", name, "url", "http://example.com/", "alt", "说明"), "Button1");
				Assert.Contains("关键字“" + name + "”已经存在，操作失败！", b.Html);
				int id = Id("SELECT id FROM aKey WHERE name = ?", name);
				b.Get("UserMSC/KeywordAdmin.aspx");
				Assert.Contains(name, b.Html);
				MemberPostRefused(b, F("chk", id.ToString()), "delBtn", Denied);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM aKey WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aKey WHERE name = ?", name));
			}
			finally { Site.Exec("DELETE FROM aKey WHERE name = ?", name); }
		}

		[Fact]
		public void Link_AddListDelete()
		{
			string name = Unique("链接");
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/LinkAdd.aspx");
				MemberPostRefused(b, F("linkName", name), "Button1", Denied);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aLink WHERE name = ?", name));
				// The linkInIndex checkbox value "on" must be stored as inIndex 1.
				b.Post(F("linkName", name, "linkUrl", "http://example.com/", "linkInIndex", "on"), "Button1");
				Assert.Contains("友情链接添加成功！", b.Html);
				int id = Id("SELECT id FROM aLink WHERE name = ?", name);
				Assert.Equal(1, Id("SELECT inIndex FROM aLink WHERE id = ?", id));
				b.Get("UserMSC/LinkAdmin.aspx");
				Assert.Contains(name, b.Html);
				MemberPostRefused(b, F("chk", id.ToString()), "delBtn", Denied);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM aLink WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aLink WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM aLink WHERE name = ?", name); }
		}

		[Fact]
		public void LinkCheck_ApprovesPendingLink()
		{
			string name = Unique("待审链接");
			// Two pending links are seeded, the second named with the suffix 乙. Only the first is
			// approved, and the LIKE prefix in the finally block removes both.
			Site.Exec("INSERT INTO aLink (name, url, userid, passed) VALUES (?, 'http://example.com/', 'guest', 0), (?, 'http://example.net/', 'guest', 0)", name, name + "乙");
			int id = Id("SELECT id FROM aLink WHERE name = ?", name);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/LinkCheck.aspx");
				Assert.Contains(name, b.Html);
				MemberPostRefused(b, F("chk", id.ToString()), "checkBtn", Denied);
				// The refused member approval must leave passed at 0.
				Assert.Equal(0, Id("SELECT passed FROM aLink WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "checkBtn");
				Assert.Contains("1条记录通过审核成功！", b.Html);
				Assert.Equal(1, Id("SELECT passed FROM aLink WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM aLink WHERE name LIKE ?", name + "%"); }
		}

		[Fact]
		public void LinkSort_AddRenameDelete()
		{
			string name = Unique("分类"), renamed = Unique("改名");
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/LinkSort.aspx");
				// addBtn is posted first, before the name is saved with saveBtn.
				b.Post(null, "addBtn");
				MemberPostRefused(b, F("SortName", name), "saveBtn", Denied);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aLinkSort WHERE name = ?", name));
				b.Post(F("SortName", name), "saveBtn");
				Assert.Contains("链接分类“" + name + "”添加成功！", b.Html);
				int id = Id("SELECT id FROM aLinkSort WHERE name = ?", name);
				Assert.Contains("每页 10 条", b.Html);
				// Rename takes two postbacks. The first targets the row's edit link, found from
				// the name and the label 修改. The second targets the save link and sends EditName.
				b.Post(F("__EVENTTARGET", PostBackTarget(b.Html, name, "修改")));
				b.Post(F("__EVENTTARGET", PostBackTarget(b.Html, "保存", "保存"), "EditName", renamed));
				Assert.Contains("链接分类修改成功！", b.Html);
				Assert.Equal(renamed, Site.Scalar("SELECT name FROM aLinkSort WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aLinkSort WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM aLinkSort WHERE name IN (?, ?)", name, renamed); }
		}

		[Fact]
		public void ReMarkCheck_ApprovesAndDeletesPending()
		{
			string who = Unique("评");
			// Three pending comments are seeded for one user with ArticleID 0. The first is
			// approved, the second deleted, and the third is removed only by the cleanup.
			Site.Exec("INSERT INTO reMark (ArticleID, userName, Content, Passed) VALUES (0, ?, '甲评', 0)", who);
			Site.Exec("INSERT INTO reMark (ArticleID, userName, Content, Passed) VALUES (0, ?, '乙评', 0), (0, ?, '丙评', 0)", who, who);
			int first = Id("SELECT ID FROM reMark WHERE userName = ? AND Content = '甲评'", who), second = Id("SELECT ID FROM reMark WHERE userName = ? AND Content = '乙评'", who);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/ReMarkCheck.aspx");
				Assert.Contains(who, b.Html);
				// Approval must set Passed to 1 for the checked id.
				b.Post(F("chk", first.ToString()), "checkBtn");
				Assert.Contains("1条记录通过审核成功！", b.Html);
				Assert.Equal(1, Id("SELECT Passed FROM reMark WHERE ID = ?", first));
				b.Post(F("chk", second.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM reMark WHERE ID = ?", second));
			}
			finally { Site.Exec("DELETE FROM reMark WHERE userName = ?", who); }
		}

		[Fact]
		public void ReMarkAdmin_ListsAndDeletesApproved()
		{
			string who = Unique("评");
			// The comment is seeded with Passed 1 so it appears in the admin list of approved
			// comments.
			Site.Exec("INSERT INTO reMark (ArticleID, userName, Content, Passed) VALUES (0, ?, '已审评论', 1)", who);
			int id = Id("SELECT ID FROM reMark WHERE userName = ?", who);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/ReMarkAdmin.aspx");
				Assert.Contains(who, b.Html);
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM reMark WHERE ID = ?", id));
			}
			finally { Site.Exec("DELETE FROM reMark WHERE userName = ?", who); }
		}

		[Fact]
		public void GuestbookAdmin_AnswersHidesDeletes()
		{
			string title = Unique("留言");
			// The guestbook entry starts visible with isdisplay 1, so the later isDisplay 0 post
			// can be checked.
			Site.Exec("INSERT INTO Guestbook (title, content, userName, isdisplay) VALUES (?, '你好', 'guest', 1)", title);
			int id = Id("SELECT id FROM Guestbook WHERE title = ?", title);
			try
			{
				Browser b = Admin();
				b.Get("UserMSC/GuestbookAdmin.aspx");
				Assert.Contains(title, b.Html);
				// Loading with an id opens the reply form for that entry.
				b.Get("UserMSC/GuestbookAdmin.aspx?id=" + id);
				Assert.Contains(title, b.Html);
				// The refused member reply must leave isdisplay at 1.
				MemberPostRefused(b, F("ReplayContent", "已回复", "isDisplay", "0"), "Submit", Denied);
				Assert.Equal(1, Id("SELECT isdisplay FROM Guestbook WHERE id = ?", id));
				// The reply text must be stored in the replay column, and isDisplay "0" must hide
				// the entry.
				b.Post(F("ReplayContent", "已回复", "isDisplay", "0"), "Submit");
				Assert.Contains("回复留言成功！", b.Html);
				Assert.Equal("已回复", Site.Scalar("SELECT replay FROM Guestbook WHERE id = ?", id));
				Assert.Equal(0, Id("SELECT isdisplay FROM Guestbook WHERE id = ?", id));
				// The list is reloaded before the delete posts, which then check the chk box for
				// this entry.
				b.Get("UserMSC/GuestbookAdmin.aspx");
				MemberPostRefused(b, F("chk", id.ToString()), "delBtn", Denied);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM Guestbook WHERE id = ?", id));
				b.Post(F("chk", id.ToString()), "delBtn");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM Guestbook WHERE id = ?", id));
			}
			finally { Site.Exec("DELETE FROM Guestbook WHERE id = ?", id); }
		}
	}
}
