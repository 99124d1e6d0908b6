/*
 * Rewrites friendly request paths according to the RewriterConfig section.
 * RewriterConfigSectionHandler turns each Rules/RewriterRule node into a {LookFor, SendTo} string
 * pair. On every request the BeginRequest handler reads that list, tries the pairs in order and
 * rewrites to the target of the first one that matches. The target's own query string is merged
 * with the request's original one, and RewriterUtils.RewriterMark flags the request before
 * RewritePath.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace Melrilin.WebApp.Utility.URLRewriter
{
	/// <summary>
	/// URL 重写模块：按 web.config 中 &lt;RewriterConfig&gt; 的规则，把友好地址转交给入口页
	/// </summary>
	/// <example>
	/// &lt;RewriterRule&gt;&lt;LookFor&gt;~/Index/(\w+)\.aspx&lt;/LookFor&gt;&lt;SendTo&gt;~/Index.aspx?g=$1&lt;/SendTo&gt;&lt;/RewriterRule&gt;
	/// 规则按顺序匹配请求路径（不含查询串），第一个匹配的规则生效，原查询串附加在转交地址之后。
	/// </example>
	public class ModuleRewriter : IHttpModule
	{
		/// <summary>
		/// 在每个请求开始时按规则重写地址
		/// </summary>
		public void Init(HttpApplication app)
		{
			app.BeginRequest += new EventHandler(this.ModuleRewriter_BeginRequest);
		}

		/// <summary>
		/// 模块不持有资源
		/// </summary>
		public void Dispose()
		{
		}

		private void ModuleRewriter_BeginRequest(object sender, EventArgs e)
		{
			HttpApplication app = (HttpApplication)sender;
			HttpRequest request = app.Context.Request;
			ArrayList rules = (ArrayList)ConfigurationSettings.GetConfig("RewriterConfig");
			if (rules == null)
				return;
			foreach (string[] rule in rules)
			{
				// LookFor is anchored at both ends, so it must match the whole path; with
				// application path /site, ~/Index/(\w+)\.aspx becomes ^/site/Index/(\w+)\.aspx$.
				Regex re = new Regex("^" + RewriterUtils.ResolveUrl(request.ApplicationPath, rule[0]) + "$", RegexOptions.IgnoreCase);
				if (!re.IsMatch(request.Path))
					continue;
				// For /site/Index/news.aspx, SendTo ~/Index.aspx?g=$1 becomes ~/Index.aspx?g=news
				// and then /site/Index.aspx?g=news.
				string sendTo = RewriterUtils.ResolveUrl(request.ApplicationPath, re.Replace(request.Path, rule[1]));
				string query = string.Empty;
				int q = sendTo.IndexOf('?');
				if (q >= 0)
				{
					query = sendTo.Substring(q + 1);
					sendTo = sendTo.Substring(0, q);
				}
				string original = request.Url.Query.TrimStart('?');
				// The original parameters follow the target's own, so a request ending in ?p=2
				// gives g=news&p=2.
				if (original.Length > 0)
					query = query.Length > 0 ? query + "&" + original : original;
				RewriterUtils.RewriterMark();
				app.Context.RewritePath(sendTo, string.Empty, query);
				return;
			}
		}
	}

	/// <summary>
	/// 读取 &lt;RewriterConfig&gt; 配置节，返回 {LookFor, SendTo} 数组的列表
	/// </summary>
	public class RewriterConfigSectionHandler : IConfigurationSectionHandler
	{
		/// <summary>
		/// 由配置节的 Rules/RewriterRule 建立规则列表
		/// </summary>
		public object Create(object parent, object configContext, XmlNode section)
		{
			ArrayList rules = new ArrayList();
			foreach (XmlNode rule in section.SelectNodes("Rules/RewriterRule"))
				rules.Add(new string[] { rule.SelectSingleNode("LookFor").InnerText, rule.SelectSingleNode("SendTo").InnerText });
			return rules;
		}
	}
}
