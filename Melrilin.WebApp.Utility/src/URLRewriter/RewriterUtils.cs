using System;
using System.Web;

namespace Melrilin.WebApp.Utility.URLRewriter
{
	/// <summary>
	/// URL 重写辅助方法
	/// </summary>
	public static class RewriterUtils
	{
		/// <summary>
		/// 标记当前请求已经过 URL 重写，页面据此接受地址栏中的 g 参数
		/// </summary>
		public static void RewriterMark()
		{
			HttpContext.Current.Items["UrlRewriter"] = true;
		}

		/// <summary>
		/// 将以“~”开头的地址转换为以应用程序根目录开头的地址
		/// </summary>
		/// <param name="appPath">应用程序根目录</param>
		/// <param name="url">地址</param>
		public static string ResolveUrl(string appPath, string url)
		{
			if (url.Length == 0 || url[0] != '~')
				return url;
			if (url.Length == 1)
				return appPath;
			return appPath.TrimEnd('/') + "/" + url.Substring(1).TrimStart('/');
		}
	}
}
