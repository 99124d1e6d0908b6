/*
 * Runs DataProvider's ODBC path against a live database. The constructor rebuilds dp_test with
 * seven parameterized inserts, each test sets CommandText, adds named parameters and calls one
 * execute method, and Dispose drops the table. The tests rely on the execute call consuming the
 * parameters. Their assertions fix how SQL written for other dialects is rewritten and how empty
 * results come back.
 */
using System;
using System.Data;
using System.Linq;
using Melrilin.AdoProvider;
using Melrilin.Strings;
using Xunit;

namespace skyNews.Tests
{
	/// <summary>
	/// Rule tests of DataProvider's ODBC branch (and ConstructSplitSQL) on a scratch table dp_test:
	/// ids 1..7, name 新闻{id}, grp = id % 2, d = 2025-12-29 .. 2026-01-04.
	/// </summary>
	public class DataProviderTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so the constructor and Dispose run around
		/// every test with this one provider.
		/// </summary>
		readonly DataProvider dp = DataProvider.Instance(AdoProviderType.ODBC, Site.ConnectionString);

		public DataProviderTests()
		{
			Scalar("CREATE TABLE IF NOT EXISTS dp_test (id INT NOT NULL PRIMARY KEY, name NVARCHAR(50) NOT NULL, grp INT NOT NULL, d DATETIME NOT NULL)");
			// Clears any rows left by a run that stopped before Dispose, so the inserts never hit
			// a duplicate id.
			Scalar("DELETE FROM dp_test");
			for (int i = 1; i <= 7; i++)
			{
				dp.CommandText = "INSERT INTO [dp_test] (id, name, grp, d) VALUES (@ID, @Name, @Grp, @D)";
				dp.Parameter.Add("ID", i);
				dp.Parameter.Add("Name", "新闻" + i);
				dp.Parameter.Add("Grp", i % 2);
				// One day per id after the base date, so d rises with id and the date filters
				// below count rows by id.
				dp.Parameter.Add("D", new DateTime(2025, 12, 28).AddDays(i).ToString("yyyy-MM-dd HH:mm:ss"));
				// NonQuerySQL's result is taken as the affected-row count; each insert must report
				// exactly one row.
				Assert.Equal(1, dp.NonQuerySQL());
			}
		}

		public void Dispose()
		{
			Scalar("DROP TABLE dp_test");
			dp.Dispose();
		}

		int Scalar(string sql)
		{
			dp.CommandText = sql;
			return dp.ScalarSQL();
		}

		static int[] Ids(DataTable dt) => dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["id"])).ToArray();

		[Fact]
		public void NamedParametersBindInTheOrderTheyAppear()
		{
			// added in another order than they appear; @Grp appears twice
			dp.CommandText = "SELECT COUNT(*) FROM [dp_test] WHERE (grp = @Grp AND id > @Min) OR (grp = @Grp AND name = @Name)";
			// Values are bound by name, not in add order. Grp 1 with id > 4 gives ids 5 and 7, and
			// id 3 matches by name, for a count of 3.
			dp.Parameter.Add("Name", "新闻3");
			dp.Parameter.Add("Min", 4);
			dp.Parameter.Add("Grp", 1);
			Assert.Equal(3, dp.ScalarSQL());

			// quoted text and @@ variables stay as written
			dp.CommandText = "SELECT CONCAT('a@Grp #1# ', @Grp, @@auto_increment_increment)";
			// Only the bare @Grp becomes 7. The quoted text passes through unchanged, and so does
			// @@auto_increment_increment, which returns 1 here.
			dp.Parameter.Add("Grp", 7);
			Assert.Equal("a@Grp #1# 71", dp.ReaderSQL());
		}

		[Fact]
		public void SelectTopBecomesLimit()
		{
			dp.CommandText = "SELECT TOP 2 id FROM [dp_test] WHERE grp = @Grp ORDER BY id DESC";
			dp.Parameter.Add("Grp", 1);
			Assert.Equal(new[] { 7, 5 }, Ids(dp.DataTableSQL()));
		}

		[Fact]
		public void AccessDateLiteralBecomesString()
		{
			Assert.Equal(4, Scalar("SELECT COUNT(*) FROM [dp_test] WHERE d >= #2026-01-01#"));
			Assert.Equal(3, Scalar("SELECT COUNT(*) FROM [dp_test] WHERE d >= #2026-01-01 00:00:01# AND name <> '#2026-01-01#'"));
		}

		[Fact]
		public void DataSetSQLReturnsOnlyThePage()
		{
			dp.CommandText = "SELECT id FROM [dp_test] ORDER BY id";
			// From ids 1..7 in order, the arguments (2, 3) must give ids 3, 4, 5 and nothing more
			// in the first table.
			Assert.Equal(new[] { 3, 4, 5 }, Ids(dp.DataSetSQL(2, 3).Tables[0]));
		}

		[Fact]
		public void ParametersAreClearedAfterEachExecute()
		{
			dp.CommandText = "SELECT COUNT(*) FROM [dp_test] WHERE grp = @Grp";
			dp.Parameter.Add("Grp", 1);
			Assert.Equal(4, dp.ScalarSQL());
			// not added again: @Grp is left to MariaDB as an (unset) user variable
			Assert.Equal(0, Scalar("SELECT COUNT(*) FROM [dp_test] WHERE grp = @Grp"));
		}

		[Fact]
		public void NoRowGivesEmptyStringOrNull()
		{
			dp.CommandText = "SELECT name FROM [dp_test] WHERE id = @ID";
			dp.Parameter.Add("ID", 99);
			// Both a missing row and a single NULL from MAX come back as an empty string.
			Assert.Equal("", dp.ReaderSQL());
			dp.CommandText = "SELECT MAX(id) FROM [dp_test] WHERE id > 99";
			Assert.Equal("", dp.ReaderSQL());
			dp.CommandText = "SELECT * FROM [dp_test] WHERE id = @ID";
			dp.Parameter.Add("ID", 99);
			Assert.Null(dp.ReaderDataRowSQL());
			dp.CommandText = "SELECT * FROM [dp_test] WHERE id = @ID";
			dp.Parameter.Add("ID", 3);
			Assert.Equal("新闻3", dp.ReaderDataRowSQL()["name"]);
		}

		[Fact]
		public void ConstructSplitSQLPagesRealRows()
		{
			// Seven ids in descending order with three per page make page 2 ids 4, 3, 2.
			dp.CommandText = Function.ConstructSplitSQL("dp_test", "id", 2, 3, "*", 1, "");
			Assert.Equal(new[] { 4, 3, 2 }, Ids(dp.DataTableSQL()));

			// Each row joins the row one id lower, so id 5 carries the name 新闻4. The condition grp
			// = 1 leaves ids 1, 3, 5, 7, and page 2 of size 2 in ascending order is 5, 7.
			dp.CommandText = Function.ConstructSplitSQL("dp_test", "id", "[dp_test] LEFT OUTER JOIN [dp_test] p ON (p.id = dp_test.id - 1)", 2, 2, "dp_test.id, p.name", 0, "dp_test.grp = @Grp");
			dp.Parameter.Add("Grp", 1);
			DataTable dt = dp.DataTableSQL();
			Assert.Equal(new[] { 5, 7 }, Ids(dt));
			Assert.Equal("新闻4", dt.Rows[0]["name"]);
		}
	}
}
