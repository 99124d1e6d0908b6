using System;
using System.IO;
using System.Web;
using System.Web.UI;

namespace Melrilin.WebApp.HtmlControls
{
	/// <summary>
	/// 修正 &lt;form&gt; 的 action 属性：写出请求的原始地址(Request.RawUrl，即 URL 重写前的友好地址)，
	/// 使回发仍经过 URL 重写模块，而不是直接提交到重写后的入口页。
	/// </summary>
	public class FormFixerHtmlTextWriter : HtmlTextWriter
	{
		/// <summary>
		/// 包装页面原有的 HtmlTextWriter。
		/// </summary>
		public FormFixerHtmlTextWriter(HtmlTextWriter writer) : base(writer)
		{
		}

		/// <summary>
		/// 写属性；action 属性改写为请求的原始地址。
		/// </summary>
		public override void WriteAttribute(string name, string value, bool fEncode)
		{
			base.WriteAttribute(name, FormAction.Fix(name, value), fEncode);
		}

		/// <summary>
		/// 不输出缩进：Mono 会把缩进写进多行文本框的内容，每次回发都多出制表符。
		/// </summary>
		protected override void OutputTabs()
		{
		}
	}

	/// <summary>
	/// Html32TextWriter 版本的 FormFixerHtmlTextWriter。
	/// </summary>
	public class FormFixerHtml32TextWriter : Html32TextWriter
	{
		/// <summary>
		/// 包装页面原有 Writer 的 InnerWriter。
		/// </summary>
		public FormFixerHtml32TextWriter(TextWriter writer) : base(writer)
		{
		}

		/// <summary>
		/// 写属性；action 属性改写为请求的原始地址。
		/// </summary>
		public override void WriteAttribute(string name, string value, bool fEncode)
		{
			base.WriteAttribute(name, FormAction.Fix(name, value), fEncode);
		}

		/// <summary>
		/// 不输出缩进：Mono 会把缩进写进多行文本框的内容，每次回发都多出制表符。
		/// </summary>
		protected override void OutputTabs()
		{
		}
	}

	static class FormAction
	{
		/// <summary>
		/// name 为 action 且处于请求中时返回 Request.RawUrl，否则返回 value。
		/// </summary>
		internal static string Fix(string name, string value)
		{
			HttpContext context = HttpContext.Current;
			return context != null && string.Equals(name, "action", StringComparison.OrdinalIgnoreCase) ? context.Request.RawUrl : value;
		}
	}
}
