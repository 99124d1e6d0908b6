using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace Melrilin.Strings
{
	/// <summary>
	/// 常用字符串、路径、日期处理函数
	/// </summary>
	public static class Function
	{
		#region 路径
		/// <summary>
		/// 将路径转换为文件的物理路径。
		/// 支持 "~/x"、"/skyNews/x"(应用程序虚拟路径)、"./x" 及相对路径(相对于应用程序根目录)，已是物理路径的原样返回；
		/// 不在 Web 环境中时，以 AppDomain 的基目录作为根目录。空值原样返回。
		/// </summary>
		/// <param name="path">虚拟路径、相对路径或物理路径</param>
		/// <returns>物理路径</returns>
		public static string GetRealFile(string path)
		{
			if (!CheckVariable(path))
				return path;
			string root = HostingEnvironment.IsHosted ? HttpRuntime.AppDomainAppPath : AppDomain.CurrentDomain.BaseDirectory;
			if (HostingEnvironment.IsHosted && !path.StartsWith(root)
				&& (path.StartsWith("~") || path.StartsWith(AddLast(HttpRuntime.AppDomainAppVirtualPath, "/"))))
				return HostingEnvironment.MapPath(path);
			if (path.StartsWith("~"))
				path = path.Substring(1).TrimStart('/', '\\');
			if (Path.IsPathRooted(path))
				return path;
			return Path.GetFullPath(Path.Combine(root, path));
		}

		/// <summary>
		/// 将路径转换为文件夹的物理路径，结尾总带目录分隔符，可直接与文件名连接。
		/// </summary>
		/// <param name="path">虚拟路径、相对路径或物理路径</param>
		/// <returns>以目录分隔符结尾的物理路径</returns>
		public static string GetRealPath(string path)
		{
			string real = GetRealFile(path);
			if (!real.EndsWith(Path.DirectorySeparatorChar.ToString()) && !real.EndsWith("/"))
				real += Path.DirectorySeparatorChar;
			return real;
		}

		/// <summary>
		/// 取得 URL 或路径中的文件名部分(不含查询串)。
		/// </summary>
		public static string GetFileName(string url)
		{
			string path = url.Split('?', '#')[0];
			return path.Substring(path.LastIndexOf('/') + 1);
		}
		#endregion

		#region 验证、配置
		/// <summary>
		/// 验证一个变量是否被定义：null、DBNull 与空字符串为未定义。
		/// </summary>
		public static bool CheckVariable(object obj)
		{
			return obj != null && obj != DBNull.Value && obj.ToString() != "";
		}

		/// <summary>
		/// 读取 web.config 中 appSettings 的键值，不存在时返回 null。
		/// </summary>
		public static string GetAppSettings(string key)
		{
			return ConfigurationManager.AppSettings[key];
		}

		/// <summary>
		/// 判断 item 是否为 list 中以 sep 分隔的某一项(区分大小写)。
		/// </summary>
		public static bool InArray(string item, string list, char sep)
		{
			return list != null && Array.IndexOf(list.Split(sep), item) >= 0;
		}

		/// <summary>
		/// 以 sep 分隔字符串，保留空项(各项位置不变)；null 返回空数组。
		/// </summary>
		public static string[] SplitArray(string s, char sep)
		{
			return s == null ? new string[0] : s.Split(sep);
		}
		#endregion

		#region 日期
		static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// 将自 1970-01-01 (UTC) 起的秒数转换为本地时间。
		/// </summary>
		public static DateTime ConvertIntDateTime(double d)
		{
			return epoch.AddSeconds(d).ToLocalTime();
		}

		/// <summary>
		/// 将时间转换为自 1970-01-01 (UTC) 起的秒数，ConvertIntDateTime 的逆运算。
		/// </summary>
		public static double ConvertDateTimeInt(DateTime time)
		{
			return (time.ToUniversalTime() - epoch).TotalSeconds;
		}
		#endregion

		#region 字符串首尾
		/// <summary>
		/// s 不以 tail 结尾时在末尾加上 tail，如 "/news" → "/news/"，"/" 不变。
		/// </summary>
		public static string AddLast(string s, string tail)
		{
			s = s ?? "";
			return s.EndsWith(tail, StringComparison.Ordinal) ? s : s + tail;
		}

		/// <summary>
		/// s 不以 head 开头时在开头加上 head。
		/// </summary>
		public static string AddFirst(string s, string head)
		{
			s = s ?? "";
			return s.StartsWith(head, StringComparison.Ordinal) ? s : head + s;
		}

		/// <summary>
		/// 去掉末尾的一个 tail，如 "1,2,3," → "1,2,3"，"" 不变。
		/// </summary>
		public static string DelLast(string s, string tail)
		{
			return s != null && s.EndsWith(tail, StringComparison.Ordinal) ? s.Substring(0, s.Length - tail.Length) : s;
		}

		/// <summary>
		/// 去掉开头的一个 head。
		/// </summary>
		public static string DelFirst(string s, string head)
		{
			return s != null && s.StartsWith(head, StringComparison.Ordinal) ? s.Substring(head.Length) : s;
		}
		#endregion

		#region 编码转换
		/// <summary>
		/// 转换为可放入客户端脚本字符串("..." 或 '...')中的内容。
		/// </summary>
		public static string convertScript(string s)
		{
			return HttpUtility.JavaScriptStringEncode(s);
		}

		/// <summary>
		/// HTML 编码，换行转为 &lt;br&gt;(用于在日志中显示堆栈信息)。
		/// </summary>
		public static string strEncode(string s)
		{
			return HttpUtility.HtmlEncode(s ?? "").Replace("\r\n", "<br>").Replace("\n", "<br>");
		}

		/// <summary>
		/// 去掉 XML 1.0 不允许的字符，使文本可以写入 XML 配置文件(其余字符由 XML 写入时转义)。
		/// </summary>
		public static string convertXmlString(string s)
		{
			return Regex.Replace(s ?? "", "[^\t\n\r\u0020-\uFFFD]", "");
		}

		/// <summary>
		/// HTML 转为纯文本：去掉脚本、样式及标记，&lt;br&gt;、段落结束转为换行，解码实体。
		/// </summary>
		public static string convertText(string html)
		{
			string s = Regex.Replace(html ?? "", @"<(script|style)[^>]*>[\s\S]*?</\1\s*>", "", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, @"<br\s*/?>|</p\s*>|</div\s*>", "\r\n", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, "<[^>]*>", "");
			return HttpUtility.HtmlDecode(s).Trim();
		}

		/// <summary>
		/// 取得 HTML 中所有 img 标记的绝对地址(http:// 或 https://)，不重复。
		/// </summary>
		public static ArrayList GetImgFileUrl(string html)
		{
			ArrayList list = new ArrayList();
			foreach (Match m in Regex.Matches(html ?? "", @"<img\b[^>]*?\bsrc\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase))
			{
				string url = m.Groups[1].Value;
				if (Regex.IsMatch(url, "^https?://", RegexOptions.IgnoreCase) && !list.Contains(url))
					list.Add(url);
			}
			return list;
		}
		#endregion

		#region 加密
		/// <summary>
		/// 不可逆加密(用于密码)，结果为大写十六进制字符串。
		/// method：2 = SHA1(40 位)；1 及其他值(含未设置时的 -1) = MD5(32 位)。文本按 UTF-8 编码。
		/// </summary>
		public static string NoneEncrypt(string text, int method)
		{
			using (HashAlgorithm hash = method == 2 ? (HashAlgorithm)SHA1.Create() : MD5.Create())
				return BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
		}
		#endregion

		#region 分页 SQL
		/// <summary>
		/// 构造取一页记录的 SQL (MariaDB)：
		/// SELECT {fields} FROM {from} [WHERE {where}] ORDER BY {table}.{key} DESC|ASC LIMIT {offset},{pageSize}
		/// </summary>
		/// <param name="table">排序键所在的表</param>
		/// <param name="key">排序键</param>
		/// <param name="from">FROM 子句(可含连接)</param>
		/// <param name="pageIndex">页码，从 1 开始</param>
		/// <param name="pageSize">每页记录数</param>
		/// <param name="fields">查询的字段</param>
		/// <param name="order">1 为降序，0 为升序</param>
		/// <param name="where">条件(不含 WHERE)，空为全部</param>
		public static string ConstructSplitSQL(string table, string key, string from, int pageIndex, int pageSize, string fields, int order, string where)
		{
			return "SELECT " + fields + " FROM " + from
				+ (CheckVariable(where) ? " WHERE " + where : "")
				+ " ORDER BY " + table + "." + key + (order == 1 ? " DESC" : " ASC")
				+ " LIMIT " + (pageIndex - 1) * pageSize + "," + pageSize;
		}

		/// <summary>
		/// 构造取一页记录的 SQL，FROM 为 table 本身。
		/// </summary>
		public static string ConstructSplitSQL(string table, string key, int pageIndex, int pageSize, string fields, int order, string where)
		{
			return ConstructSplitSQL(table, key, table, pageIndex, pageSize, fields, order, where);
		}
		#endregion

		/// <summary>
		/// 字符串判断与格式化
		/// </summary>
		public static class Str
		{
			/// <summary>
			/// 是否为非空的数字串(仅 0-9)。
			/// </summary>
			public static bool IsNum(string s)
			{
				return s != null && Regex.IsMatch(s, "^[0-9]+$");
			}

			/// <summary>
			/// 按显示宽度截取(大于 0xFF 的字符计 2)，超出 len 时截断并加“…”，否则原样返回。
			/// </summary>
			public static string CutLen(string s, int len)
			{
				int width = 0;
				for (int i = 0; s != null && i < s.Length; i++)
				{
					width += s[i] > 0xFF ? 2 : 1;
					if (width > len)
						return s.Substring(0, i) + "…";
				}
				return s;
			}

			/// <summary>
			/// 格式化文件大小，如 512 → "512 B"，1536 → "1.5 KB"。
			/// </summary>
			public static string FormatNUM(long n)
			{
				string[] units = { "B", "KB", "MB", "GB", "TB" };
				double d = n;
				int i = 0;
				for (; d >= 1024 && i < units.Length - 1; i++)
					d /= 1024;
				return d.ToString("0.##") + " " + units[i];
			}
		}
	}
}
