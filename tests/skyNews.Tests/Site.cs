using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// The tests share one running site and database, and some rewrite its config files: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace skyNews.Tests
{
	/// <summary>
	/// The running site (started by run.sh test) and its database.
	/// </summary>
	public static class Site
	{
		public const string BaseUrl = "http://127.0.0.1:8080/skyNews/";
		public const string ConnectionString = "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=skynews;User=skynews;Password=skynews;Option=2;InitStmt=SET sql_mode='MSSQL'";

		/// <summary>A browser signed in to the site (Index/Login.aspx).</summary>
		public static Browser SignedIn(string userID, string password)
		{
			Browser b = new Browser();
			b.Get("Index/Login.aspx");
			b.Post(new Dictionary<string, string> { { "UserID", userID }, { "UserPwd", password } }, "LoginButton");
			return b;
		}

		/// <summary>First column of the first row, or null.</summary>
		public static object Scalar(string sql, params object[] args)
		{
			using (OdbcConnection conn = Open())
			using (OdbcCommand cmd = Command(conn, sql, args))
			{
				object o = cmd.ExecuteScalar();
				return o == DBNull.Value ? null : o;
			}
		}

		public static int Exec(string sql, params object[] args)
		{
			using (OdbcConnection conn = Open())
			using (OdbcCommand cmd = Command(conn, sql, args))
				return cmd.ExecuteNonQuery();
		}

		static OdbcConnection Open()
		{
			OdbcConnection conn = new OdbcConnection(ConnectionString);
			conn.Open();
			return conn;
		}

		/// <summary>Values bind to the ? markers in order.</summary>
		static OdbcCommand Command(OdbcConnection conn, string sql, object[] args)
		{
			OdbcCommand cmd = new OdbcCommand(sql, conn);
			foreach (object a in args)
				cmd.Parameters.AddWithValue("p" + cmd.Parameters.Count, a);
			return cmd;
		}
	}

	/// <summary>
	/// Helpers shared by the HTTP tests.
	/// </summary>
	public abstract class WebTest
	{
		protected static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

		protected static int Id(string sql, params object[] args) { return Convert.ToInt32(Site.Scalar(sql, args)); }

		/// <summary>The __doPostBack target of the link whose text is <paramref name="text"/> in the first table row containing <paramref name="rowText"/>.</summary>
		protected static string PostBackTarget(string html, string rowText, string text)
		{
			foreach (Match row in Regex.Matches(html, "<tr[^>]*>(?:(?!<tr).)*?</tr>", RegexOptions.Singleline))
				if (row.Value.Contains(rowText))
				{
					Match link = Regex.Match(row.Value, "__doPostBack\\((?:'|&#39;)([^'&]+)(?:'|&#39;)[^>]*>" + Regex.Escape(text) + "<");
					Assert.True(link.Success, "no postback link " + text);
					return link.Groups[1].Value;
				}
			throw new InvalidOperationException("no row " + rowText);
		}

		/// <summary>
		/// Posts the page that <paramref name="from"/> shows back as the member, who lacks the rights
		/// the page needs, and checks that the member is refused with <paramref name="refusal"/>.
		/// </summary>
		protected static void MemberPostRefused(Browser from, Dictionary<string, string> fields, string button, string refusal)
		{
			Browser m = Site.SignedIn("member", "member888");
			m.Html = from.Html;
			m.Url = from.Url;
			m.Post(fields, button);
			Assert.Contains(refusal, m.Html);
		}

		/// <summary>Form fields from name, value pairs.</summary>
		protected static Dictionary<string, string> F(params string[] kv)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
			return d;
		}
	}

	/// <summary>
	/// A minimal browser: keeps cookies, follows redirects, posts the page's form back with its fields.
	/// </summary>
	public class Browser
	{
		public CookieContainer Cookies = new CookieContainer();
		public string Html = string.Empty;
		public Uri Url = new Uri(Site.BaseUrl);
		public HttpStatusCode Status;

		/// <summary>GET a path relative to /skyNews/, or an absolute path or URL.</summary>
		public string Get(string url)
		{
			return Send(new Uri(new Uri(Site.BaseUrl), url), null);
		}

		/// <summary>
		/// Posts the current page's first form: its inputs, checked boxes, selected options and
		/// textareas, then <paramref name="fields"/> over them, then the button (by name) if given.
		/// </summary>
		public string Post(IDictionary<string, string> fields, string button = null)
		{
			Dictionary<string, string> form = FormFields();
			List<string> order = new List<string>(form.Keys);
			if (fields != null)
				foreach (KeyValuePair<string, string> f in fields)
				{
					string name = FieldName(f.Key);
					if (!form.ContainsKey(name)) order.Add(name);
					form[name] = f.Value;
				}
			if (button != null)
			{
				string name = FieldName(button);
				Match m = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>", RegexOptions.IgnoreCase);
				if (!form.ContainsKey(name)) order.Add(name);
				form[name] = m.Success ? Attr(m.Value, "value") ?? "" : "";
			}
			StringBuilder body = new StringBuilder();
			foreach (string k in order)
				body.Append(body.Length > 0 ? "&" : "").Append(HttpUtility.UrlEncode(k)).Append('=').Append(HttpUtility.UrlEncode(form[k] ?? ""));
			Match action = Regex.Match(Html, "<form[^>]*>", RegexOptions.IgnoreCase);
			string target = action.Success ? HttpUtility.HtmlDecode(Attr(action.Value, "action") ?? "") : "";
			return Send(target.Length > 0 ? new Uri(Url, target) : Url, body.ToString());
		}

		/// <summary>The full name of a field whose name is or ends with <paramref name="id"/> (ASP.NET prefixes control names).</summary>
		public string FieldName(string id)
		{
			if (id.Contains("$") || id.StartsWith("__")) return id;
			Match m = Regex.Match(Html, "name=\"([^\"]*[$:])?" + Regex.Escape(id) + "\"", RegexOptions.IgnoreCase);
			return m.Success ? m.Value.Substring(6).TrimEnd('"') : id;
		}

		Dictionary<string, string> FormFields()
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
			{
				string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLower();
				if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
				if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, "\\schecked", RegexOptions.IgnoreCase)) continue;
				if (type == "checkbox" && form.ContainsKey(name)) { form[name] += "," + (Attr(m.Value, "value") ?? "on"); continue; }
				form[name] = Attr(m.Value, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "");
			}
			foreach (Match m in Regex.Matches(Html, "<select[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attr(m.Value, "name");
				if (name == null) continue;
				MatchCollection options = Regex.Matches(m.Groups[1].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
				string value = options.Count > 0 ? Attr(options[0].Value, "value") ?? "" : null;
				foreach (Match o in options)
					if (Regex.IsMatch(o.Value, "\\sselected", RegexOptions.IgnoreCase)) value = Attr(o.Value, "value") ?? "";
				if (value != null) form[name] = value;
			}
			foreach (Match m in Regex.Matches(Html, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attr(m.Value, "name");
				if (name != null) form[name] = HttpUtility.HtmlDecode(m.Groups[1].Value);
			}
			return form;
		}

		static string Attr(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\s" + name + "\\s*=\\s*(\"([^\"]*)\"|'([^']*)')", RegexOptions.IgnoreCase);
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
		}

		string Send(Uri url, string body)
		{
			for (int hop = 0; hop < 10; hop++)
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
				req.CookieContainer = Cookies;
				req.AllowAutoRedirect = false;
				req.Timeout = 120000;
				if (body != null)
				{
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";
					byte[] data = Encoding.UTF8.GetBytes(body);
					using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
				}
				HttpWebResponse res;
				try { res = (HttpWebResponse)req.GetResponse(); }
				catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
				using (res)
				{
					Status = res.StatusCode;
					Url = url;
					using (StreamReader r = new StreamReader(res.GetResponseStream(), Encoding.UTF8)) Html = r.ReadToEnd();
					int code = (int)res.StatusCode;
					if (code >= 300 && code < 400 && res.Headers["Location"] != null)
					{
						url = new Uri(url, res.Headers["Location"]);
						body = null;
						continue;
					}
				}
				return Html;
			}
			throw new InvalidOperationException("too many redirects");
		}
	}
}
