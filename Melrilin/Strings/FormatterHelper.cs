using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Melrilin.Strings
{
	/// <summary>
	/// 对象的二进制序列化(用于把权限表 DataTable 存入数据库的二进制字段)
	/// </summary>
	public static class FormatterHelper
	{
		/// <summary>
		/// 将可序列化的对象序列化为字节数组。
		/// </summary>
		public static byte[] Serialize(object o)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, o);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// 由 Serialize 得到的字节数组还原对象。
		/// </summary>
		public static object Deserialize(byte[] b)
		{
			using (MemoryStream ms = new MemoryStream(b))
				return new BinaryFormatter().Deserialize(ms);
		}
	}
}
