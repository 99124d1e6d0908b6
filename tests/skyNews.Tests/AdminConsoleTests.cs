/*
 * Runs end-to-end tests against the running site's admin console: each test drives a Browser
 * through pages and postbacks, then checks the returned HTML, the database through Site, and files
 * under the site's source folder. Admin signs in to the site first, then fills in the console
 * login form, reading the captcha by drawing each digit and comparing pixels. InputValue and
 * Textarea pull form values out of raw HTML, and SiteRoot finds the folder that holds the config,
 * page and log files. Anything a test changes is put back in a finally block, either by direct SQL
 * or by writing back the saved file bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace skyNews.Tests
{
	/// <summary>
	/// 管理控制台 (/skyNews/Admin/X.aspx)：每个任务一个测试，以 admin/admin888 登录；
	/// 改动的设置与命令在测试结束时恢复，增加的数据行在测试结束时删除。
	/// </summary>
	public class AdminConsoleTests : WebTest
	{
		/// <summary>
		/// The page text expected whenever a request is refused for lack of a console login.
		/// </summary>
		const string Refused = "只有授权用户登陆后才能管理。";

		#region 登录与验证码识别
		/// <summary>登录网站与管理控制台的浏览器。</summary>
		static Browser Admin()
		{
			// Console login needs a site login first; the captcha is fetched after Admin.aspx has
			// loaded, using the same cookies, so it belongs to this browser's session.
			Browser b = Site.SignedIn("admin", "admin888");
			b.Get("Admin.aspx");
			b.Post(F("Username", "admin", "Password", "admin888", "VertifyCode", ReadCode(Bytes(b, "SignCode.ashx"))), "LoginButton");
			// The link to the left frame appears only once the console has accepted the login.
			Assert.Contains("Admin/Main.aspx?Action=Left", b.Html);
			return b;
		}

		/// <summary>用浏览器的 Cookie 取得二进制内容(验证码图片)，不改变 b.Html。</summary>
		static byte[] Bytes(Browser b, string url)
		{
			// The URL is resolved against Site.BaseUrl, and b.Cookies is passed so the image is
			// issued for the browser's own session.
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(Site.BaseUrl), url));
			req.CookieContainer = b.Cookies;
			using (WebResponse res = req.GetResponse())
			using (MemoryStream ms = new MemoryStream())
			{
				res.GetResponseStream().CopyTo(ms);
				return ms.ToArray();
			}
		}

		/// <summary>按验证码的画法(每格 16x24，等宽粗体 14px，距顶 4px)画出 0-9，逐格取像素差最小者。</summary>
		static string ReadCode(byte[] png)
		{
			StringBuilder code = new StringBuilder();
			using (Bitmap img = new Bitmap(new MemoryStream(png)))
				for (int cell = 0; cell < img.Width / 16; cell++)
				{
					char best = '?';
					long bestDiff = long.MaxValue;
					foreach (char c in "0123456789")
						using (Bitmap glyph = new Bitmap(16, 24))
						{
							using (Graphics g = Graphics.FromImage(glyph))
							using (Font font = new Font(FontFamily.GenericMonospace, 14, FontStyle.Bold, GraphicsUnit.Pixel))
							{
								g.Clear(Color.White);
								// Each reference glyph is drawn the way the captcha is, on white
								// at offset (0, 4), so an exact match gives a difference of zero.
								g.DrawString(c.ToString(), font, Brushes.Black, 0, 4);
							}
							long diff = 0;
							for (int x = 0; x < 16; x++)
								for (int y = 0; y < 24; y++)
									diff += Math.Abs(img.GetPixel(cell * 16 + x, y).R - glyph.GetPixel(x, y).R);
							// A strict comparison keeps the earlier digit when two digits score
							// the same.
							if (diff < bestDiff) { bestDiff = diff; best = c; }
						}
					code.Append(best);
				}
			return code.ToString();
		}
		#endregion

		#region 工具
		/// <summary>名称以 id 结尾的 input 的 value。</summary>
		static string InputValue(string html, string id)
		{
			// The name may carry a naming-container prefix ending in '$' or ':', so
			// "ctl00$siteName" matches id "siteName"; if no input matches, an empty string is
			// returned.
			Match m = Regex.Match(html, "<input[^>]*name=\"([^\"]*[$:])?" + id + "\"[^>]*>");
			Match v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
			return HttpUtility.HtmlDecode(v.Groups[1].Value);
		}

		/// <summary>名称以 id 结尾的 textarea 的内容。</summary>
		static string Textarea(string html, string id)
		{
			Match m = Regex.Match(html, "<textarea[^>]*name=\"([^\"]*[$:])?" + id + "\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline);
			// Leading line breaks are removed because a textarea's markup usually begins with a
			// newline after the opening tag.
			return HttpUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\r', '\n');
		}

		static string SiteRoot
		{
			get
			{
				// Walks up from the test's base directory until it finds a folder containing
				// Melrilin.WebApp.skyNews, and returns that project's src folder.
				for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Melrilin.WebApp.skyNews")))
						return Path.Combine(d.FullName, "Melrilin.WebApp.skyNews", "src");
				throw new DirectoryNotFoundException("Melrilin.WebApp.skyNews");
			}
		}
		#endregion

		[Fact]
		public void SignIn_NeedsSiteLoginThenCodeAndPassword()
		{
			Browser visitor = new Browser();
			visitor.Get("Admin.aspx");
			// A visitor with no site login is redirected to the site login page before the console
			// form is shown.
			Assert.Contains("Index/Login.aspx", visitor.Url.ToString());

			Browser b = Site.SignedIn("admin", "admin888");
			b.Get("Admin.aspx");
			// Adds one to the real code modulo 10000 and pads it to four digits, so the value
			// always differs from the real code; for example "9999" becomes "0000".
			string wrong = ((int.Parse(ReadCode(Bytes(b, "SignCode.ashx"))) + 1) % 10000).ToString("0000");
			b.Post(F("Username", "admin", "Password", "admin888", "VertifyCode", wrong), "LoginButton");
			Assert.Contains("验证码输入错误", b.Html);

			b.Get("Admin.aspx");
			string used = ReadCode(Bytes(b, "SignCode.ashx"));
			// A correct code with a wrong password is used once here and then reused below with
			// the right password.
			b.Post(F("Username", "admin", "Password", "wrong", "VertifyCode", used), "LoginButton");
			Assert.Contains("密码错误！", b.Html);
			// 验证码只能用一次
			b.Get("Admin.aspx");
			b.Post(F("Username", "admin", "Password", "admin888", "VertifyCode", used), "LoginButton");
			Assert.Contains("验证码已失效，请刷新重试。", b.Html);

			b.Get("Admin.aspx");
			b.Post(F("Username", "admin", "Password", "admin888", "VertifyCode", ReadCode(Bytes(b, "SignCode.ashx"))), "LoginButton");
			// Success lands on Main.aspx, which is a frameset.
			Assert.Contains("Admin/Main.aspx", b.Url.ToString());
			Assert.Contains("frameset", b.Html);
		}

		[Fact]
		public void Main_ShowsFramesMenuTopAndWelcome()
		{
			// A fresh Browser with no login gets the refusal text.
			Assert.Contains(Refused, new Browser().Get("Admin/Main.aspx?Action=Left"));

			Browser b = Admin();
			Assert.Contains("Admin/Main.aspx?Action=Welcome", b.Get("Admin/Main.aspx"));
			Assert.Contains("/skyNews/Admin/SysConfig.aspx", b.Get("Admin/Main.aspx?Action=Left"));
			Assert.Contains("管理控制台", b.Get("Admin/Main.aspx?Action=Top"));
			b.Get("Admin/Main.aspx?Action=Welcome");
			// The welcome page's group count must equal the row count of UserGroup.
			Assert.Matches("用户组</td>\\s*<td>" + Site.Scalar("SELECT COUNT(*) FROM UserGroup") + "</td>", b.Html);
		}

		[Fact]
		public void SysConfig_SavesSettingsAndTheSiteShowsTheNewName()
		{
			Browser b = Admin();
			string file = Path.Combine(SiteRoot, "Config", "Config.config");
			// The raw bytes are kept so the file can be put back exactly.
			byte[] original = File.ReadAllBytes(file);
			b.Get("Admin/SysConfig.aspx");
			string old = InputValue(b.Html, "siteName");
			Assert.False(string.IsNullOrEmpty(old));
			string name = Unique("测试站点");
			try
			{
				b.Post(F("siteName", name), "Submit");
				Assert.Contains("系统设置修改成功！", b.Html);
				// The new name must reach both the config file and the public index page.
				Assert.Contains("<siteName>" + name + "</siteName>", File.ReadAllText(file));
				Assert.Contains(name, new Browser().Get("Index.aspx"));
			}
			finally
			{
				b.Get("Admin/SysConfig.aspx");
				b.Post(F("siteName", old), "Submit");
				// 保存会重写整个文件的格式：值已恢复，再放回原来的文件
				File.WriteAllBytes(file, original);
			}
			// After the restore, the form shows the old name again.
			Assert.Equal(old, InputValue(b.Get("Admin/SysConfig.aspx"), "siteName"));
		}

		[Fact]
		public void Classes_AddEditReorderAndDeleteWithArticles()
		{
			Browser b = Admin();
			// Every name made in this test ends with tag, so the cleanup can match them with LIKE
			// '%' + tag.
			string tag = Unique("");
			try
			{
				b.Get("Admin/ClassAdd.aspx");
				b.Post(F("className", "测试分类" + tag), "Button1");
				Assert.Contains("添加成功", b.Html);
				int parent = Id("SELECT ClassID FROM aClass WHERE className = ?", "测试分类" + tag);
				b.Get("Index/Catalog" + parent + "_1.aspx");
				Assert.Equal(HttpStatusCode.OK, b.Status);
				foreach (string child in new[] { "甲" + tag, "乙" + tag })
				{
					b.Get("Admin/ClassAdd.aspx");
					// Two child classes go under the new parent, each with an external cUrl; the
					// site map must link to it.
					b.Post(F("className", child, "parentID", parent.ToString(), "cUrl", "https://example.com/" + child), "Button1");
					Assert.Contains("添加成功", b.Html);
				}
				Assert.Contains("href=\"https://example.com/乙" + tag + "\"", b.Get("Index/SiteMap.aspx"));
				int a = Id("SELECT ClassID FROM aClass WHERE className = ?", "甲" + tag);
				int c = Id("SELECT ClassID FROM aClass WHERE className = ?", "乙" + tag);
				Assert.Equal(parent, Id("SELECT ParentID FROM aClass WHERE ClassID = ?", c));

				// 修改
				b.Get("Admin/ClassAdd.aspx?classid=" + a);
				Assert.Equal("甲" + tag, InputValue(b.Html, "className"));
				b.Post(F("className", "甲改" + tag), "Button1");
				Assert.Contains("修改成功", b.Html);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM aClass WHERE ClassID = ? AND className = ?", a, "甲改" + tag));

				// 排序：乙 上移到 甲 之前
				b.Get("Admin/ClassAdmin.aspx");
				// Selects class c for sorting through its row's postback target, moves it up and
				// submits; afterwards c's SortID must be below a's.
				b.Post(F("__EVENTTARGET", PostBackTarget(b.Html, ">" + c + "</td>", "排序"), "__EVENTARGUMENT", ""));
				b.Post(null, "UpSort");
				b.Post(null, "SortSubmit");
				Assert.Contains("分类更新成功！", b.Html);
				Assert.True(Id("SELECT SortID FROM aClass WHERE ClassID = ?", c) < Id("SELECT SortID FROM aClass WHERE ClassID = ?", a));

				// 删除父分类及下级分类和其中的新闻；被改动的编号被拒绝
				Site.Exec("INSERT INTO Article (ClassID, Title) VALUES (?, ?)", c, "测试新闻" + tag);
				b.Get("Admin/ClassAdmin.aspx");
				string delete = PostBackTarget(b.Html, ">" + parent + "</td>", "删除");
				b.Post(F("__EVENTTARGET", delete, "__EVENTARGUMENT", ""));
				// A classid value changed to "1 OR 1=1" must be refused; the delete form is then
				// loaded again before the real delete.
				b.Post(F("classid", "1 OR 1=1"), "DeleSubmit");
				Assert.Contains("分类删除失败！", b.Html);
				b.Get("Admin/ClassAdmin.aspx");
				b.Post(F("__EVENTTARGET", delete, "__EVENTARGUMENT", ""));
				b.Post(F("delenewsCheck", "on"), "DeleSubmit");
				Assert.Contains("分类及其相关新闻删除成功！", b.Html);
				// The parent and both children must all be gone.
				Assert.Equal(0, Id("SELECT COUNT(*) FROM aClass WHERE ClassID IN (?, ?, ?)", parent, a, c));
				Assert.Equal(0, Id("SELECT COUNT(*) FROM Article WHERE Title = ?", "测试新闻" + tag));
			}
			finally
			{
				Site.Exec("DELETE FROM Article WHERE Title = ?", "测试新闻" + tag);
				// The cache is cleared only when this cleanup actually removed leftover classes.
				if (Site.Exec("DELETE FROM aClass WHERE className LIKE ?", "%" + tag) > 0)
				{
					b.Get("Admin/SysConfig.aspx");
					b.Post(null, "ClearCache");
				}
			}
		}

		[Fact]
		public void Templates_RegisterListEditFileAndDelete()
		{
			Browser b = Admin();
			string tag = Unique("");
			// The file path matches the tFile value posted below, resolved under SiteRoot.
			string file = Path.Combine(SiteRoot, "Pages", "AdminTest" + tag + ".ascx");
			try
			{
				b.Get("Admin/TemplateAdd.aspx");
				b.Post(F("newSort", "admintest" + tag + ".ascx", "tName", "测试模板" + tag, "tFile", "Pages/AdminTest" + tag + ".ascx"), "Submit");
				Assert.Contains("添加成功", b.Html);
				int id = Id("SELECT ID FROM Template WHERE Name = ?", "测试模板" + tag);

				Assert.Contains("测试模板" + tag, b.Get("Admin/TemplateAdmin.aspx"));

				b.Get("Admin/TemplateAdd.aspx?templateID=" + id);
				b.Post(F("tName", "测试模板改" + tag), "Submit");
				Assert.Contains("修改成功", b.Html);

				// 文件不存在时创建，之后读出
				b.Get("Admin/TemplateEdit.aspx?templateID=" + id);
				// Before the first save, the editor reports that the template file is missing;
				// saving creates it.
				Assert.Contains("您要找的模板文件不存在", b.Html);
				string body = "<%@ Control Language=\"C#\" %>\n<p>测试模板" + tag + "</p>";
				b.Post(F("Body", body), "Submit");
				Assert.Contains("操作成功", b.Html);
				Assert.Equal(body, File.ReadAllText(file));
				Assert.Equal(body, Textarea(b.Get("Admin/TemplateEdit.aspx?templateID=" + id), "Body"));

				// 未选中时删除被拒绝，选中后删除
				b.Get("Admin/TemplateAdmin.aspx");
				// Posting Delete with nothing checked is refused with a prompt.
				b.Post(null, "Delete");
				Assert.Contains("请先选中要删除的记录(可多选)", b.Html);
				b.Get("Admin/TemplateAdmin.aspx");
				// The checked delete is first sent through MemberPostRefused, expecting the
				// refusal text, and the row must still be there.
				MemberPostRefused(b, F("chk", id.ToString()), "Delete", Refused);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM Template WHERE ID = ?", id));
				b.Post(F("chk", id.ToString()), "Delete");
				Assert.Contains("1条记录删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM Template WHERE ID = ?", id));
			}
			finally
			{
				// Cleanup is keyed on the type value, so it still finds the row after its name has
				// been changed.
				Site.Exec("DELETE FROM Template WHERE `type` = ?", "admintest" + tag + ".ascx");
				File.Delete(file);
			}
		}

		[Fact]
		public void Groups_AddEditGrantPowerAndDelete()
		{
			Browser b = Admin();
			string tag = Unique("");
			// Picks a GroupID from 900 to 999 and steps past any id already in use.
			int group = 900 + new Random().Next(100);
			while (Id("SELECT COUNT(*) FROM UserGroup WHERE GroupID = ?", group) > 0) group++;
			string user = "grp" + tag;
			try
			{
				b.Get("Admin/GroupAdd.aspx");
				// GroupID 1 already exists and must be rejected.
				b.Post(F("GroupID", "1", "GroupName", "测试组" + tag), "Submit");
				Assert.Contains("组ID “1” 已经存在！", b.Html);
				b.Get("Admin/GroupAdd.aspx");
				b.Post(F("GroupID", group.ToString(), "GroupName", "测试组" + tag), "Submit");
				Assert.Contains("添加成功！", b.Html);
				b.Get("Admin/GroupAdd.aspx?groupid=" + group);
				b.Post(F("GroupName", "测试组改" + tag), "Submit");
				Assert.Contains("修改成功！", b.Html);
				Assert.Equal("测试组改" + tag, Site.Scalar("SELECT GroupName FROM UserGroup WHERE GroupID = ?", group));

				// 组员：密码同 admin
				Site.Exec("INSERT INTO ssUser (UserID, UserPwd, UserMail, Addtime) SELECT ?, UserPwd, '', 0 FROM ssUser WHERE UserID = 'admin'", user);
				Site.Exec("INSERT INTO UserInfo (UID, UserID, GroupID, UserStatus) SELECT UID, UserID, ?, 0 FROM ssUser WHERE UserID = ?", group, user);
				const string denied = "对不起，您没有访问此页面的权限！";
				Assert.Contains(denied, Site.SignedIn(user, "admin888").Get("UserMSC/ControlPanel.aspx"));

				b.Get("Admin/GroupAdmin.aspx?Action=ManagePower&groupid=" + group + "&groupname=" + HttpUtility.UrlEncode("测试组'" + tag));
				Assert.Contains("power0usermsc_controlpanel0View", b.Html);
				// Checking this PowerItem grants View on UserMSC/ControlPanel; the member must
				// then see the page without the denial.
				b.Post(F("PowerItem:power0usermsc_controlpanel0View", "on"), "Submit");
				Assert.Contains("alert('为授权组 “测试组\\u0027" + tag + "” 成功！')", b.Html);
				Assert.DoesNotContain(denied, Site.SignedIn(user, "admin888").Get("UserMSC/ControlPanel.aspx"));

				b.Get("Admin/GroupAdmin.aspx");
				b.Post(null, "Delete");
				Assert.Contains("请选择您要删除的组(可多选)。", b.Html);
				b.Get("Admin/GroupAdmin.aspx");
				b.Post(F("chk", group.ToString()), "Delete");
				Assert.Equal(0, Id("SELECT COUNT(*) FROM UserGroup WHERE GroupID = ?", group));
				Assert.DoesNotContain("测试组改" + tag, b.Html);
			}
			finally
			{
				// Rows are removed in the order UserInfo, ssUser, UserGroup.
				Site.Exec("DELETE FROM UserInfo WHERE UserID = ?", user);
				Site.Exec("DELETE FROM ssUser WHERE UserID = ?", user);
				Site.Exec("DELETE FROM UserGroup WHERE GroupID = ?", group);
			}
		}

		[Fact]
		public void Members_ListPagedChangeMoveAndDelete()
		{
			Browser b = Admin();
			string tag = Unique("");
			// UIDs first to first + 10, all above 900000.
			int first = 900000 + new Random().Next(90000);
			try
			{
				// Eleven members are enough for the list to link a second page.
				for (int i = 0; i < 11; i++)
					Site.Exec("INSERT INTO UserInfo (UID, UserID, GroupID, UserStatus) VALUES (?, ?, 2, 0)", first + i, "mem" + tag + i);

				b.Get("Admin/MemberAdmin.aspx");
				Assert.Contains("mem" + tag + "10", b.Html);
				Assert.Contains("/skyNews/Admin/MemberAdmin.aspx?page=2", b.Html);
				Assert.Contains("第 2/", b.Get("Admin/MemberAdmin.aspx?page=2"));

				b.Get("Admin/MemberAdmin.aspx?Action=Modi&UID=" + first);
				Assert.Equal("mem" + tag + "0", InputValue(b.Html, "username"));
				b.Post(F("usergroup", "3", "userstatus", "1"), "Modi");
				Assert.Contains("用户信息修改成功！", b.Html);
				Assert.Equal(1, Id("SELECT COUNT(*) FROM UserInfo WHERE UID = ? AND GroupID = 3 AND UserStatus = 1", first));

				b.Get("Admin/MemberAdmin.aspx");
				b.Post(null, "DelBtn");
				Assert.Contains("请先选中要删除的记录(可多选)", b.Html);

				b.Get("Admin/MemberAdmin.aspx");
				// Several checked boxes are posted as one comma-separated value, so UIDs first + 1
				// and first + 2 move to group 3 together.
				b.Post(F("chk", (first + 1) + "," + (first + 2), "ModiGroup", "3"), "MultiModiBtn");
				Assert.Contains("2 个会员信息修改成功！", b.Html);
				Assert.Equal(2, Id("SELECT COUNT(*) FROM UserInfo WHERE UID IN (?, ?) AND GroupID = 3", first + 1, first + 2));

				b.Get("Admin/MemberAdmin.aspx");
				b.Post(F("chk", (first + 3) + "," + (first + 4)), "DelBtn");
				Assert.Contains("2个会员删除成功！", b.Html);
				Assert.Equal(0, Id("SELECT COUNT(*) FROM UserInfo WHERE UID IN (?, ?)", first + 3, first + 4));
			}
			finally
			{
				// The LIKE pattern covers all eleven rows, including any a test step failed to
				// delete.
				Site.Exec("DELETE FROM UserInfo WHERE UserID LIKE ?", "mem" + tag + "%");
			}
		}

		[Fact]
		public void LogAdmin_ListsFilesEntriesAndOneEntry()
		{
			string tag = Unique("");
			// 出错的请求(无效的 __VIEWSTATE)，地址里带有标记
			using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("127.0.0.1", 8080))
			using (Stream stream = client.GetStream())
			{
				// Content-Length is 19: "__VIEWSTATE" is 11 characters, "=" is 1 and "garbage" is
				// 7.
				byte[] request = Encoding.ASCII.GetBytes("POST /skyNews/Index/Login.aspx?x=<b>NoSuchPage" + tag + "</b> HTTP/1.0\r\nHost: 127.0.0.1\r\n"
					+ "Content-Type: application/x-www-form-urlencoded\r\nContent-Length: 19\r\n\r\n__VIEWSTATE=garbage");
				stream.Write(request, 0, request.Length);
				new StreamReader(stream).ReadToEnd();
			}
			// The log file for today is named yyyyMMdd plus ".config", in local time.
			string fileName = DateTime.Now.ToString("yyyyMMdd") + ".config";
			// Finds the log entry that contains the tag without crossing a closing </log>, and
			// captures its ID.
			Match entry = Regex.Match(File.ReadAllText(Path.Combine(SiteRoot, "Log", fileName)), "<log ID=\"(\\d+)\">(?:(?!</log>).)*NoSuchPage" + tag, RegexOptions.Singleline);
			Assert.True(entry.Success);

			Browser b = Admin();
			Assert.Contains("fileName=" + fileName, b.Get("Admin/LogAdmin.aspx"));
			Assert.Contains("&amp;ID=1'", b.Get("Admin/LogAdmin.aspx?fileName=" + fileName));
			// In the page source the logged <b> appears encoded twice, as &amp;lt;b&amp;gt;.
			Assert.Contains("&amp;lt;b&amp;gt;NoSuchPage" + tag, b.Get("Admin/LogAdmin.aspx?fileName=" + fileName + "&ID=" + entry.Groups[1].Value));
			// An ID that does not exist is reported as missing.
			Assert.Contains("您查看的日志不存在！", b.Get("Admin/LogAdmin.aspx?fileName=" + fileName + "&ID=999999"));
		}

		[Fact]
		public void SqlCommand_RunsQueriesAndShowsStructure()
		{
			Browser b = Admin();
			b.Get("Admin/SqlCommand.aspx?action=console");
			Assert.Contains("commandScreen", b.Html);
			b.Post(F("body", "SELECT * FROM UserGroup ORDER BY GroupID"));
			// A SELECT reports its row count, which must equal the database count.
			Assert.Contains("共提取符合条件的记录 <font color=red>" + Site.Scalar("SELECT COUNT(*) FROM UserGroup") + "</font> 条", b.Html);
			Assert.Contains("['1_output']", b.Html);

			b.Get("Admin/SqlCommand.aspx?action=console");
			b.Post(F("body", "STRUCT * FROM UserGroup"));
			// The STRUCT form lists fields instead of rows; UserGroup is expected to have 7.
			Assert.Contains("共提取符合条件的字段 <font color=red>7</font> 个", b.Html);

			b.Get("Admin/SqlCommand.aspx?action=console");
			b.Post(F("body", "SELECT * FROM NoSuchTable"));
			Assert.Contains("数据库操作错误！", b.Html);
		}

		[Fact]
		public void AdoCmdManager_EditsCommandsTheSiteUses()
		{
			Browser b = Admin();
			string tag = Unique("");
			Assert.Contains("AdoCmdManager.aspx?tableName=UserInfo", b.Get("Admin/AdoCmdManager.aspx"));
			Assert.Contains("UPDATE_Group", b.Get("Admin/AdoCmdManager.aspx?tableName=UserInfo"));

			string file = Path.Combine(SiteRoot, "Config", "AdoCmd.config");
			byte[] original = File.ReadAllBytes(file);
			string id = "TEST_" + tag;
			try
			{
				// 修改网站使用的命令，再改回
				b.Get("Admin/AdoCmdManager.aspx?tableName=UserInfo&indexID=COUNT");
				// The current COUNT command is saved; replacing it with SELECT 0 makes the member
				// page report no members until it is restored.
				string old = Textarea(b.Html, "sqlStr").Trim();
				Assert.Contains("COUNT(*)", old);
				b.Post(F("sqlStr", "SELECT 0"), "Submit");
				Assert.Contains("还没有添加任何会员", b.Get("Admin/MemberAdmin.aspx"));
				b.Get("Admin/AdoCmdManager.aspx?tableName=UserInfo&indexID=COUNT");
				b.Post(F("sqlStr", old), "Submit");
				Assert.DoesNotContain("还没有添加任何会员", b.Get("Admin/MemberAdmin.aspx"));

				// 新建、重复的命令ID被拒绝、复制、删除
				b.Get("Admin/AdoCmdManager.aspx?Action=AddNew&tableName=UserInfo");
				b.Post(F("CmdID", id, "sqlStr", "SELECT 1", "description", "测试命令"), "Submit");
				Assert.Contains(id, b.Html);
				b.Get("Admin/AdoCmdManager.aspx?Action=AddNew&tableName=UserInfo");
				b.Post(F("CmdID", id, "sqlStr", "SELECT 1"), "Submit");
				Assert.Contains("您所添加的命令ID “" + id + "”在表“UserInfo”中已经存在。", b.Html);
				b.Get("Admin/AdoCmdManager.aspx?tableName=UserInfo&indexID=" + id);
				b.Post(null, "Copy");
				// Copying again from the same command gives 复件_复件_ because the name 复件_ is already
				// taken; all three are then deleted together.
				Assert.Contains("复件_" + id, b.Html);
				b.Get("Admin/AdoCmdManager.aspx?tableName=UserInfo&indexID=" + id);
				b.Post(null, "Copy");
				Assert.Contains("复件_复件_" + id, b.Html);
				b.Post(F("chk", id + ",复件_" + id + ",复件_复件_" + id), "Delete");
				Assert.DoesNotContain(id, b.Html);
			}
			finally
			{
				// 保存会重写整个文件的格式：放回原来的文件
				File.WriteAllBytes(file, original);
			}
		}

		[Fact]
		public void EncryptSQLString_EncryptsAndDecryptsBack()
		{
			Browser b = Admin();
			b.Get("Admin/EncryptSQLString.aspx");
			// The connection string must survive a round trip through Encrypt and Decrypt.
			b.Post(F("beforeString", Site.ConnectionString), "Encrypt");
			string encrypted = Textarea(b.Html, "afterString");
			Assert.False(string.IsNullOrEmpty(encrypted));
			Assert.NotEqual(Site.ConnectionString, encrypted);
			b.Post(F("beforeString", encrypted), "Decrypt");
			Assert.Equal(Site.ConnectionString, Textarea(b.Html, "afterString"));
		}

		[Fact]
		public void Update_FindsTheNewVersionAndInstallsItsFiles()
		{
			string installed = Path.Combine(SiteRoot, "UpdateReadme.txt");
			Browser b = Admin();
			try
			{
				b.Get("Admin/Update.aspx");
				// Port 1 gives the unreachable-server message; a wrong path gives the missing-file
				// message; the stub server on port 8080 offers version 1.2.0.0.
				b.Post(F("updateServer", "127.0.0.1:1"), "Submit1");
				Assert.Contains("请确定您已经联网，或检查升级服务器的IP地址是否正确", b.Html);
				b.Get("Admin/Update.aspx");
				b.Post(F("updateServer", "127.0.0.1:8080/update-server/nope"), "Submit1");
				Assert.Contains("升级失败，找不到服务器上的升级文件。", b.Html);

				b.Get("Admin/Update.aspx");
				b.Post(F("updateServer", "127.0.0.1:8080/update-server"), "Submit1");
				Assert.Contains("1.2.0.0", b.Html);
				MemberPostRefused(b, null, "BeginUpdate", Refused);
				Assert.False(File.Exists(installed));
				b.Post(null, "BeginUpdate");
				Assert.Contains("在线升级成功", b.Html);
				// The installed file must match the stub server's copy byte for byte as text.
				Assert.Equal(File.ReadAllText(Path.Combine(SiteRoot, "..", "..", "stubs", "update-server", "skyNews", "ODBC", "files", "UpdateReadme.txt")), File.ReadAllText(installed));
			}
			finally
			{
				File.Delete(installed);
			}
		}

		[Fact]
		public void ResetData_RecountsTopicNewsForAdminOnly()
		{
			int old = Id("SELECT newsnum FROM aTopic WHERE topicid = 1");
			// newsnum is set to 99 so that a recount shows up; a refused post must leave it at 99.
			Site.Exec("UPDATE aTopic SET newsnum = 99 WHERE topicid = 1");
			try
			{
				Browser b = Admin();
				b.Get("Admin/ResetData.aspx");
				MemberPostRefused(b, null, "ResetTopic", Refused);
				Assert.Equal(99, Id("SELECT newsnum FROM aTopic WHERE topicid = 1"));
				b.Post(null, "ResetTopic");
				Assert.Equal(Id("SELECT COUNT(*) FROM Article WHERE TopicID = 1"), Id("SELECT newsnum FROM aTopic WHERE topicid = 1"));
			}
			finally { Site.Exec("UPDATE aTopic SET newsnum = ? WHERE topicid = 1", old); }
		}

		[Fact]
		public void DataBackup_RefusesOnThisProvider()
		{
			// Backup is supported only for the Access provider, so this setup gets the refusal.
			Assert.Contains("对不起，该操作只支持Access版本！", Admin().Get("Admin/DataBackup.aspx"));
		}

		[Fact]
		public void Logout_EndsTheConsoleSession()
		{
			Browser b = Admin();
			b.Get("Admin/Logout.aspx");
			// Logout redirects to Index.aspx, and afterwards the console refuses the same browser.
			Assert.EndsWith("/skyNews/Index.aspx", b.Url.AbsolutePath);
			Assert.Contains(Refused, b.Get("Admin/Main.aspx?Action=Left"));
		}
	}
}
