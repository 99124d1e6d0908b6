namespace Melrilin.AdoProvider
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// 查询参数集合。参数名不带 @，SQL 语句中写作 @参数名；名称不区分大小写，重复添加时替换原值。
	/// </summary>
	public class ParameterList
	{
		internal readonly Dictionary<string, object> Items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// 添加参数。
		/// </summary>
		/// <param name="name">参数名（不带 @）。</param>
		/// <param name="value">参数值，可以是 DataBuilder。</param>
		public void Add(string name, object value)
		{
			Items[name] = value;
		}

		/// <summary>
		/// 清除全部参数。
		/// </summary>
		public void Clear()
		{
			Items.Clear();
		}
	}
}
