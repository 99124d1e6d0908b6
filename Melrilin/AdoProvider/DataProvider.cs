namespace Melrilin.AdoProvider
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Data.Odbc;
	using System.Data.OleDb;
	using System.Data.OracleClient;
	using System.Data.SqlClient;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// 数据库访问类：一个实例保持一个连接，执行 CommandText 中的 SQL 语句。
	/// 参数在 SQL 中写作 @参数名，每次执行后自动清空。
	/// </summary>
	public class DataProvider
	{
		private readonly AdoProviderType type;
		private readonly DbProviderFactory factory;
		private readonly DbConnection conn;
		private readonly ParameterList parameter = new ParameterList();
		private string commandText;
		private int queryTimes;

		// ODBC：语句开头的 SELECT TOP n … 改成 SELECT … LIMIT n
		private static readonly Regex topRegex = new Regex(@"^(\s*SELECT\s+)TOP\s+(\d+)\s+(.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		#region OfConstructor
		private DataProvider(AdoProviderType type, DbProviderFactory factory, string connectionString)
		{
			this.type = type;
			this.factory = factory;
			this.conn = factory.CreateConnection();
			this.conn.ConnectionString = connectionString;
		}

		/// <summary>
		/// 创建一个 DataProvider 实例。
		/// </summary>
		/// <param name="type">数据库连接类型。</param>
		/// <param name="connectionString">数据库连接字符串。</param>
		/// <returns>DataProvider 实例。</returns>
		public static DataProvider Instance(AdoProviderType type, string connectionString)
		{
			switch (type)
			{
				case AdoProviderType.ODBC: return new DataProvider(type, OdbcFactory.Instance, connectionString);
				case AdoProviderType.OLEDB: return new DataProvider(type, OleDbFactory.Instance, connectionString);
				case AdoProviderType.ORACLE: return new DataProvider(type, OracleClientFactory.Instance, connectionString);
				case AdoProviderType.SQLCLIENT: return new DataProvider(type, SqlClientFactory.Instance, connectionString);
				default: throw new NotSupportedException(type + " 数据连接类型没有可用的 ADO.NET 提供程序，不能创建实例！");
			}
		}
		#endregion

		#region OfProperty
		/// <summary>
		/// 设置要执行的 SQL 语句，参数写作 @参数名。
		/// </summary>
		public string CommandText
		{
			set { commandText = value; }
		}

		/// <summary>
		/// 查询参数集合，每次执行后清空。
		/// </summary>
		public ParameterList Parameter
		{
			get { return parameter; }
		}

		/// <summary>
		/// 只读；本实例执行 SQL 语句的次数。
		/// </summary>
		public int QueryTimes
		{
			get { return queryTimes; }
		}
		#endregion

		#region OfExecute
		/// <summary>
		/// 执行 SQL 语句，返回受影响的行数。
		/// </summary>
		public int NonQuerySQL()
		{
			using (DbCommand cmd = CreateCommand())
				return cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// 返回第一行第一列的整数值；没有记录或为 NULL 时返回 0。
		/// </summary>
		public int ScalarSQL()
		{
			object value = Scalar();
			return value == null ? 0 : Convert.ToInt32(value);
		}

		/// <summary>
		/// 返回第一行第一列的字符串值；没有记录或为 NULL 时返回 ""。
		/// </summary>
		public string ReaderSQL()
		{
			object value = Scalar();
			return value == null ? "" : value.ToString();
		}

		/// <summary>
		/// 返回打开的 IDataReader，由调用者关闭。
		/// </summary>
		public IDataReader ReaderExecuteSQL()
		{
			return CreateCommand().ExecuteReader();
		}

		/// <summary>
		/// 返回全部查询结果。
		/// </summary>
		public DataTable DataTableSQL()
		{
			DataTable dt = new DataTable();
			if (type == AdoProviderType.ODBC)
				return FillOdbc(dt, 0, int.MaxValue);
			using (DbDataAdapter da = CreateAdapter())
			using (da.SelectCommand)
				da.Fill(dt);
			return dt;
		}

		/// <summary>
		/// 返回分页后的查询结果：Tables[0] 只含第 start 条起的 count 条记录（从 0 开始计数）。
		/// </summary>
		/// <param name="start">起始记录序号。</param>
		/// <param name="count">记录条数。</param>
		public DataSet DataSetSQL(int start, int count)
		{
			DataSet ds = new DataSet();
			if (type == AdoProviderType.ODBC)
			{
				ds.Tables.Add(FillOdbc(new DataTable("Table"), start, count));
				return ds;
			}
			using (DbDataAdapter da = CreateAdapter())
			using (da.SelectCommand)
				da.Fill(ds, start, count, "Table");
			return ds;
		}

		/// <summary>
		/// 返回第一行记录；没有记录时返回 null。
		/// </summary>
		public DataRow ReaderDataRowSQL()
		{
			DataTable dt = DataTableSQL();
			return dt.Rows.Count > 0 ? dt.Rows[0] : null;
		}

		/// <summary>
		/// 返回描述查询结果各字段的结构表（每个字段一行）。
		/// </summary>
		public DataTable StructSQL()
		{
			using (DbCommand cmd = CreateCommand())
			using (DbDataReader dr = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
				return dr.GetSchemaTable();
		}

		/// <summary>
		/// 关闭数据库连接；之后再执行时重新打开。
		/// </summary>
		public void Dispose()
		{
			conn.Close();
		}

		private object Scalar()
		{
			using (DbCommand cmd = CreateCommand())
			{
				object value = cmd.ExecuteScalar();
				return value is DBNull ? null : value;
			}
		}

		/// <summary>
		/// ODBC：MariaDB Connector/ODBC 按 Unicode 返回某些中文字符串时长度有误，会丢失末尾的字符，
		/// 所以逐行读取，字符串列按字节取回 UTF-8 再解码。只保留第 start 条起的 count 条记录。
		/// </summary>
		private DataTable FillOdbc(DataTable dt, int start, int count)
		{
			using (DbCommand cmd = CreateCommand())
			using (DbDataReader dr = cmd.ExecuteReader())
			{
				for (int i = 0; i < dr.FieldCount; i++)
				{
					string name = dr.GetName(i);
					dt.Columns.Add(dt.Columns.Contains(name) ? name + i : name, dr.GetFieldType(i));
				}
				object[] values = new object[dr.FieldCount];
				for (long row = 0; row < (long)start + count && dr.Read(); row++)
				{
					if (row < start) continue;
					for (int i = 0; i < values.Length; i++)
						values[i] = dt.Columns[i].DataType == typeof(string) ? ReadUtf8(dr, i) : dr.GetValue(i);
					dt.Rows.Add(values);
				}
			}
			return dt;
		}

		private static string ReadUtf8(DbDataReader dr, int i)
		{
			MemoryStream ms = new MemoryStream();
			byte[] buffer = new byte[4096];
			long n;
			try
			{
				while ((n = dr.GetBytes(i, ms.Length, buffer, 0, buffer.Length)) > 0)
				{
					ms.Write(buffer, 0, (int)n);
					if (n < buffer.Length) break;
				}
			}
			catch (InvalidCastException)
			{
				// Mono 对 NULL 和空字符串都抛出此异常，两者都作为空字符串
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		private DbDataAdapter CreateAdapter()
		{
			DbDataAdapter da = factory.CreateDataAdapter();
			da.SelectCommand = CreateCommand();
			return da;
		}

		/// <summary>
		/// 建立命令：改写 SQL、绑定参数，然后清空参数集合并计数。
		/// </summary>
		private DbCommand CreateCommand()
		{
			if (conn.State != ConnectionState.Open) conn.Open();
			DbCommand cmd = conn.CreateCommand();
			List<string> names = new List<string>();
			cmd.CommandText = Rewrite(names);
			// ODBC、OLE DB 按 ? 的位置绑定，同名参数出现几次就绑定几次；其余按名称绑定
			bool positional = type == AdoProviderType.ODBC || type == AdoProviderType.OLEDB;
			foreach (string name in positional ? names : new List<string>(parameter.Items.Keys))
			{
				DbParameter p = cmd.CreateParameter();
				p.ParameterName = (type == AdoProviderType.SQLCLIENT ? "@" : "") + name;
				object value = parameter.Items[name];
				DataBuilder builder = value as DataBuilder;
				p.Value = (builder == null ? value : builder.Value) ?? DBNull.Value;
				if (builder != null) p.DbType = builder.Type;
				// MariaDB Connector/ODBC 转换某些中文字符串时长度有误（末尾多出 \0），ODBC 下字符串按 UTF-8 字节传送
				if (type == AdoProviderType.ODBC && p.Value is string)
				{
					p.DbType = DbType.Binary;
					p.Value = Encoding.UTF8.GetBytes((string)p.Value);
				}
				cmd.Parameters.Add(p);
			}
			parameter.Clear();
			queryTimes++;
			return cmd;
		}
		#endregion

		#region OfRewrite
		/// <summary>
		/// 把 CommandText 改写为所用数据库能执行的语句（引号、方括号内的文本不动）：
		/// 已添加的 @参数名 改为 ?（Oracle 为 :参数名），names 按出现顺序收集参数名；@@ 开头的变量和未添加的名称不动。
		/// ODBC 另外把开头的 SELECT TOP n … 改为 SELECT … LIMIT n，把 Access 日期 #…# 改为字符串 '…'。
		/// </summary>
		private string Rewrite(List<string> names)
		{
			string sql = commandText;
			if (type == AdoProviderType.SQLCLIENT) return sql;
			bool odbc = type == AdoProviderType.ODBC;
			if (odbc) sql = topRegex.Replace(sql, "$1$3 LIMIT $2");

			StringBuilder sb = new StringBuilder(sql.Length);
			for (int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				int j = i + 1;
				if (c == '\'' || c == '"' || c == '`' || c == '[')
				{
					char close = c == '[' ? ']' : c;
					for (; j < sql.Length; j++)
					{
						if (odbc && close == '\'' && sql[j] == '\\') j++;	// MariaDB 字符串中的 \ 转义
						else if (sql[j] == close && (j + 1 >= sql.Length || sql[j + 1] != close)) break;
						else if (sql[j] == close) j++;	// 两个引号表示一个引号
					}
					sb.Append(sql, i, Math.Min(j + 1, sql.Length) - i);
					i = j;
				}
				else if (c == '@')
				{
					while (j < sql.Length && (sql[j] == '@' || sql[j] == '_' || char.IsLetterOrDigit(sql[j]))) j++;
					string name = sql.Substring(i + 1, j - i - 1);
					if (parameter.Items.ContainsKey(name))
					{
						names.Add(name);
						sb.Append(type == AdoProviderType.ORACLE ? ":" + name : "?");
					}
					else
						sb.Append('@').Append(name);
					i = j - 1;
				}
				else if (c == '#' && odbc && (j = sql.IndexOfAny(new char[] { '#', '\'', '\n' }, i + 1)) > i + 1 && sql[j] == '#')
				{
					sb.Append('\'').Append(sql, i + 1, j - i - 1).Append('\'');
					i = j;
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		#endregion

		#region OfDataTable
		/// <summary>
		/// 对 DataTable 进行筛选、排序，返回前 top 条记录组成的新表。
		/// </summary>
		/// <param name="dt">源数据表。</param>
		/// <param name="filter">筛选条件（DataTable.Select 语法，"" 为全部）。</param>
		/// <param name="sort">排序（"" 为原顺序）。</param>
		/// <param name="top">返回记录数，0 为全部。</param>
		public static DataTable ConvertDataTable(DataTable dt, string filter, string sort, int top)
		{
			return CopyRows(dt, dt.Select(filter, sort), 0, top > 0 ? top : int.MaxValue);
		}

		/// <summary>
		/// 返回 DataTable 中第 start 条起的 count 条记录组成的新表（从 0 开始计数）。
		/// </summary>
		/// <param name="dt">源数据表。</param>
		/// <param name="start">起始记录序号。</param>
		/// <param name="count">记录条数。</param>
		public static DataTable ConvertSplitPageDataTable(DataTable dt, int start, int count)
		{
			return CopyRows(dt, dt.Select(), start, count);
		}

		private static DataTable CopyRows(DataTable dt, DataRow[] rows, int start, int count)
		{
			DataTable result = dt.Clone();
			for (int i = Math.Max(start, 0); i < rows.Length && i - start < count; i++)
				result.ImportRow(rows[i]);
			return result;
		}
		#endregion
	}
}
