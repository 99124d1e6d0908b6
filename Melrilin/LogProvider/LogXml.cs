/*
 * Keeps a daily XML log under ~/Log/, with one file per date and a .config extension. Write takes
 * a lock shared by all instances and makes sure the day's file exists. It then loads the whole
 * document, appends a log element numbered one past the existing entries and saves it back, so
 * each call re-reads and rewrites the file. Nothing is logged unless IsEnabled is set.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using Melrilin.Strings;

namespace Melrilin.LogProvider
{
	/// <summary>
	/// 日志类型
	/// </summary>
	public enum LogType
	{
		/// <summary>系统错误</summary>
		Error,
		/// <summary>数据库操作</summary>
		Database,
		/// <summary>用户登录</summary>
		Login
	}

	/// <summary>
	/// XML 日志：每天一个文件，存放在站点的 Log 文件夹中，名为 yyyyMMdd.config
	/// (扩展名 .config 使日志文件不能被直接下载)。文件结构：
	/// &lt;logInfo&gt;&lt;log ID="1"&gt;&lt;title/&gt;&lt;content/&gt;&lt;ip/&gt;&lt;userID/&gt;&lt;type/&gt;&lt;time/&gt;&lt;/log&gt;...&lt;/logInfo&gt;
	/// </summary>
	public class LogXml
	{
		/// <summary>
		/// Static, so every instance in the process runs its load-modify-save cycle under the same
		/// lock object.
		/// </summary>
		static readonly object fileLock = new object();

		private bool _IsEnabled;

		/// <summary>
		/// 是否记录日志；为 false 时 CreateLog 与 Write 不做任何事。
		/// </summary>
		public bool IsEnabled
		{
			get { return _IsEnabled; }
			set { _IsEnabled = value; }
		}

		/// <summary>
		/// 日志文件夹的物理路径(以目录分隔符结尾)。
		/// </summary>
		public string logFolderPath
		{
			get { return Function.GetRealPath("~/Log/"); }
		}

		string logFile
		{
			// The date is read on each access, so entries written after midnight go to a new file.
			get { return logFolderPath + DateTime.Now.ToString("yyyyMMdd") + ".config"; }
		}

		/// <summary>
		/// 当天的日志文件不存在时建立它(及日志文件夹)。
		/// </summary>
		public void CreateLog()
		{
			if (!IsEnabled)
				return;
			lock (fileLock)
			{
				if (File.Exists(logFile))
					return;
				Directory.CreateDirectory(logFolderPath);
				File.WriteAllText(logFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<logInfo>\r\n</logInfo>");
			}
		}

		/// <summary>
		/// 写入一条日志，ID 为当天文件中的序号(从 1 开始)。
		/// </summary>
		public void Write(string title, string content, string ip, string userID, LogType type)
		{
			if (!IsEnabled)
				return;
			lock (fileLock)
			{
				// CreateLog takes the same lock again; Monitor locks are re-entrant, so this does
				// not block.
				CreateLog();
				XmlDocument doc = new XmlDocument();
				doc.Load(logFile);
				XmlElement log = doc.CreateElement("log");
				// The third entry of a day gets ID 3, and numbering restarts with each new file.
				log.SetAttribute("ID", (doc.SelectNodes("/logInfo/log").Count + 1).ToString());
				string[,] items = { { "title", title }, { "content", content }, { "ip", ip }, { "userID", userID },
					{ "type", type.ToString() }, { "time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } };
				for (int i = 0; i < items.GetLength(0); i++)
				{
					XmlNode item = log.AppendChild(doc.CreateElement(items[i, 0]));
					string value = Function.convertXmlString(items[i, 1]);
					if (value != "")
						item.InnerText = value;
				}
				doc.DocumentElement.AppendChild(log);
				doc.Save(logFile);
			}
		}

		/// <summary>
		/// 写入一条日志，内容为空，IP 取当前请求的客户端地址。
		/// </summary>
		public void Write(string title, string userID, LogType type)
		{
			HttpContext context = HttpContext.Current;
			// Outside a request there is no context, so the IP is recorded as empty.
			Write(title, "", context == null ? "" : context.Request.UserHostAddress, userID, type);
		}
	}
}
