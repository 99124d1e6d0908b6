namespace Melrilin.AdoProvider
{
	/// <summary>
	/// 数据库连接类型。
	/// </summary>
	public enum AdoProviderType
	{
		/// <summary>ODBC 数据源（System.Data.Odbc）。</summary>
		ODBC,
		/// <summary>OLE DB 数据源（System.Data.OleDb）。</summary>
		OLEDB,
		/// <summary>Oracle 数据库（System.Data.OracleClient）。</summary>
		ORACLE,
		/// <summary>SQL Server 数据库（System.Data.SqlClient）。</summary>
		SQLCLIENT,
		/// <summary>XML 数据文件（没有对应的 ADO.NET 提供程序，不支持）。</summary>
		XML
	}
}
