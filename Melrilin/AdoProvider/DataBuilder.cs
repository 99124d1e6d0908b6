namespace Melrilin.AdoProvider
{
	using System.Data;
	using System.Data.SqlClient;

	/// <summary>
	/// 指定了数据类型的参数值，例如以 SqlDbType.Image 绑定的二进制数据。
	/// </summary>
	public class DataBuilder
	{
		internal readonly object Value;
		internal readonly DbType Type;

		/// <summary>
		/// 初始化类的新实例。
		/// </summary>
		/// <param name="value">参数值。</param>
		/// <param name="type">参数的 SQL Server 数据类型，按对应的 DbType 绑定到各类数据库。</param>
		public DataBuilder(object value, SqlDbType type)
		{
			this.Value = value;
			this.Type = new SqlParameter { SqlDbType = type }.DbType;
		}
	}
}
