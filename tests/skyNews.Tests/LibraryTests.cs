/*
 * Calls Melrilin helpers directly, with no site or database. It covers XML command files edited
 * through OperateXml, DataTable serialization, cookie encryption keyed by a string plus a key
 * file, one-way hashing and small string and date helpers. File-based tests write a temp file and
 * delete it in finally. Each assertion pins one input case, including null, empty and boundary
 * values.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using Melrilin.Strings;
using Melrilin.WebApp;
using Melrilin.XML;
using Xunit;

namespace skyNews.Tests
{
	/// <summary>
	/// Rule tests of the base library (Melrilin), called directly.
	/// </summary>
	public class LibraryTests
	{
		/// <summary>
		/// Takes alternating column names and values. OperateXml reads a name starting with @ as an
		/// attribute rather than a child element, as the XML test shows.
		/// </summary>
		static DataTable OneRow(params string[] namesAndValues)
		{
			DataTable dt = new DataTable();
			DataRow row = dt.NewRow();
			for (int i = 0; i < namesAndValues.Length; i += 2)
				dt.Columns.Add(namesAndValues[i]);
			for (int i = 0; i < namesAndValues.Length; i += 2)
				row[namesAndValues[i]] = namesAndValues[i + 1];
			dt.Rows.Add(row);
			return dt;
		}

		[Fact]
		public void OperateXmlCreateChangeDeleteRoundTrip()
		{
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><AdoCmd><Table Name=\"T\"><Command ID=\"A\"><sqlStr>SELECT 1</sqlStr></Command></Table></AdoCmd>");
				Func<string, DataTable> read = xp =>
				{
					OperateXml r = new OperateXml { filePath = file, xPath = xp };
					return r.ConvertXmlNodeListDataTable(r.GetXmlNodeList(r.xPath, 1));
				};

				OperateXml x = new OperateXml { filePath = file, xPath = "//AdoCmd/Table[@Name='T']" };
				// sqlStr holds < and &, so reading it back unchanged shows that CreateNode escaped
				// it on write.
				x.CreateNode("Command", OneRow("@ID", "B", "sqlStr", "SELECT * FROM [a] WHERE x < @X & 1", "description", "说明"));
				DataTable dt = read("//AdoCmd/Table[@Name='T']/Command[@ID='B']");
				Assert.Equal(1, dt.Rows.Count);
				Assert.Equal("SELECT * FROM [a] WHERE x < @X & 1", dt.Rows[0]["sqlStr"]);
				Assert.Equal("说明", dt.Rows[0]["description"]);

				// change: attribute renamed, child replaced, missing child created, other command untouched
				x.xPath = "//AdoCmd/Table[@Name='T']/Command[@ID='B']";
				// Only the given columns are touched: @ID goes from B to C, sqlStr is replaced,
				// extra is added and description keeps its earlier value.
				x.ChangeNode(OneRow("@ID", "C", "sqlStr", "SELECT 2", "extra", "e"));
				dt = read("//AdoCmd/Table[@Name='T']/Command");
				Assert.Equal(new object[] { "A", "C" }, new object[] { dt.Rows[0]["@ID"], dt.Rows[1]["@ID"] });
				Assert.Equal("SELECT 2", dt.Rows[1]["sqlStr"]);
				Assert.Equal("说明", dt.Rows[1]["description"]);
				Assert.Equal("e", dt.Rows[1]["extra"]);
				Assert.Equal("SELECT 1", dt.Rows[0]["sqlStr"]);

				// delete by a relative path under the context node; "AdoCmd" is relative to the document
				x.xPath = "//AdoCmd/Table[@Name='T']";
				// The relative path is resolved under the node that xPath selects.
				x.DeleteNode("Command[@ID='A']");
				Assert.Equal("C", read("//AdoCmd/Table/Command").Rows[0]["@ID"]);
				x.xPath = "AdoCmd";
				x.DeleteNode("Table[@Name='T']");
				Assert.Equal(0, read("//AdoCmd/Table").Rows.Count);

				// content instead of a file; element text as "#text"
				OperateXml c = new OperateXml { fileContent = "<m><skinPath skinName=\"默认\">/skin/</skinPath></m>", xPath = "//m/skinPath" };
				dt = c.ConvertXmlNodeListDataTable(c.GetXmlNodeList(c.xPath, 1));
				// Element text shows up as the #text column, and attributes carry an @ prefix.
				Assert.Equal("/skin/", dt.Rows[0]["#text"]);
				Assert.Equal("默认", dt.Rows[0]["@skinName"]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void FormatterHelperRoundTripsAPermissionTable()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("@Path");
			dt.Columns.Add("View");
			dt.Columns.Add("Add");
			dt.Rows.Add("list.ascx", "on", null);
			dt.Rows.Add("usermsc/articleadd.ascx", "on", "on");

			DataTable back = (DataTable)FormatterHelper.Deserialize(FormatterHelper.Serialize(dt));
			// The key is set on the copy only, so that Rows.Find can look rows up by path. The
			// null cell comes back as DBNull.
			back.PrimaryKey = new[] { back.Columns["@Path"] };
			Assert.Equal(2, back.Rows.Count);
			Assert.Equal("on", back.Rows.Find("usermsc/articleadd.ascx")["Add"]);
			Assert.Equal(DBNull.Value, back.Rows.Find("list.ascx")["Add"]);
		}

		[Fact]
		public void ConfigEncryptDecrypt()
		{
			string keyFile = Path.GetTempFileName();
			try
			{
				File.WriteAllText(keyFile, "private key");
				// The argument order differs: EncryptString takes text, key, key file, while
				// DecryptString takes text, key file, key.
				string c = Config.EncryptString("管理员 admin", "key", keyFile);
				Assert.Matches("^[A-Za-z0-9_-]+$", c); // safe in a cookie as is
				Assert.Equal("管理员 admin", Config.DecryptString(c, keyFile, "key"));

				Assert.Throws<CryptographicException>(() => Config.DecryptString(c, keyFile, "other"));
				Assert.Throws<CryptographicException>(() => Config.DecryptString(c, "", "key")); // key file is part of the key
				// Changing the character at index 20 must make decryption throw rather than return
				// altered text.
				Assert.Throws<CryptographicException>(() => Config.DecryptString(c.Substring(0, 20) + (c[20] == 'A' ? 'B' : 'A') + c.Substring(21), keyFile, "key"));

				Assert.Equal("", Config.DecryptString(null, "", "key")); // no cookie yet
				// An empty key file path works when both calls use it.
				Assert.Equal("2024-01-02", Config.DecryptString(Config.EncryptString("2024-01-02", "key", ""), "", "key"));
			}
			finally
			{
				File.Delete(keyFile);
			}
		}

		[Fact]
		public void NoneEncryptIsAStableOneWayHash()
		{
			// Mode 1 gives 32 uppercase hex digits and mode 2 gives 40. Mode -1 is expected to
			// match mode 1.
			string md5 = Function.NoneEncrypt("admin888", 1);
			Assert.Equal(md5, Function.NoneEncrypt("admin888", 1));
			Assert.Matches("^[0-9A-F]{32}$", md5);
			Assert.NotEqual(md5, Function.NoneEncrypt("admin889", 1));
			Assert.Matches("^[0-9A-F]{40}$", Function.NoneEncrypt("admin888", 2));
			Assert.Equal(md5, Function.NoneEncrypt("admin888", -1));
		}

		[Fact]
		public void ListAndEdgeHelpers()
		{
			Assert.True(Function.InArray("2", "1,2,3", ','));
			// Only whole items match, so 2 is not found inside 22. A null list gives false.
			Assert.False(Function.InArray("2", "1,22,3", ','));
			Assert.False(Function.InArray("a.com", null, ','));

			Assert.Equal("/news/", Function.AddLast("/news", "/"));
			// AddLast and DelLast change a string only when the mark is missing from, or present
			// at, that end.
			Assert.Equal("/", Function.AddLast("/", "/"));
			Assert.Equal("§a§b§", Function.AddLast(Function.AddFirst("a§b", "§"), "§"));
			Assert.Equal("1,2,3", Function.DelLast("1,2,3,", ","));
			Assert.Equal("1,2", Function.DelLast("1,2", ","));
			Assert.Equal("a§b", Function.DelLast(Function.DelFirst("§a§b§", "§"), "§"));

			Assert.Empty(Function.SplitArray(null, ','));
			// A trailing separator yields a trailing empty item, and null yields an empty array.
			Assert.Equal(new[] { "1", "2", "" }, Function.SplitArray("1,2,", ','));

			Assert.True(Function.Str.IsNum("12"));
			Assert.False(Function.Str.IsNum(null));
			// Text with spaces and operators, as in this SQL fragment, does not count as a number.
			Assert.False(Function.Str.IsNum("1 OR 1=1"));
			Assert.Equal("短标题", Function.Str.CutLen("短标题", 6));
			// CutLen keeps a short title as it is and changes one longer than the limit.
			Assert.NotEqual("很长的新闻标题", Function.Str.CutLen("很长的新闻标题", 6));

			Assert.False(Function.CheckVariable(DBNull.Value));
			Assert.False(Function.CheckVariable(""));
			DateTime t = new DateTime(2024, 5, 6, 7, 8, 9);
			// Converting to the integer form and back returns the same time to the second.
			Assert.Equal(t, Function.ConvertIntDateTime(Function.ConvertDateTimeInt(t)));
		}

		/// <summary>
		/// This subclass exposes the protected OnLoad so the test can raise Load.
		/// </summary>
		class UrlPageContentProbe : Melrilin.WebApp.Utility.WebControls.UrlPageContent
		{
			public void RaiseLoad() { OnLoad(EventArgs.Empty); }
		}

		[Fact]
		public void UrlPageContentRaisesLoad()
		{
			UrlPageContentProbe page = new UrlPageContentProbe();
			bool loaded = false;
			page.Load += delegate { loaded = true; };
			page.RaiseLoad();
			Assert.True(loaded);
		}
	}
}
