/*
 * Reads remote resources with WebClient. LoadPageContent returns a page as text, decoded by the
 * charset in its Content-Type header. RemoteGetFile saves a remote file locally and reports
 * success as a boolean.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// 远程网页与文件的读取
	/// </summary>
	public static class WebUtility
	{
		/// <summary>
		/// 读取远程网页的 HTML 内容（按页面声明的编码解码，未声明时使用 UTF-8）
		/// </summary>
		/// <param name="url">网页地址</param>
		public static string LoadPageContent(string url)
		{
			using (WebClient client = new WebClient())
			{
				byte[] data = client.DownloadData(url);
				Encoding encoding = Encoding.UTF8;
				string contentType = client.ResponseHeaders[HttpResponseHeader.ContentType];
				int i = contentType == null ? -1 : contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
				if (i >= 0)
				{
					// The text after charset= is trimmed of spaces, quotes and semicolons, so
					// charset="gbk" gives gbk; an unrecognised name leaves UTF-8 in use.
					try { encoding = Encoding.GetEncoding(contentType.Substring(i + 8).Trim(' ', '"', ';')); }
					catch (ArgumentException) { }
				}
				return encoding.GetString(data);
			}
		}

		/// <summary>
		/// 下载远程文件到本地路径，所在目录不存在时自动建立
		/// </summary>
		/// <param name="url">远程文件地址</param>
		/// <param name="localPath">本地文件物理路径</param>
		/// <returns>下载成功返回 true</returns>
		public static bool RemoteGetFile(string url, string localPath)
		{
			// The folder is created outside the try, so a bad path throws; only a WebException
			// yields false.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(localPath)));
			try
			{
				using (WebClient client = new WebClient())
				{
					client.DownloadFile(url, localPath);
				}
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}
	}
}
