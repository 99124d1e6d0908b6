/*
 * Wraps one named cookie with sub-values, read through the indexer and written back on the
 * response. The constructor picks the cookie name from the "CookieName" app setting or an argument
 * and keeps the matching request cookie. Add, Remove and RemoveAll change that object, apply any
 * domain and expiry set through MultiDomainName and CookieExpires, and set it on Response.Cookies.
 * Domain and expiry therefore take effect only if they are set before the writing call.
 */
using System;
using System.Web;
using System.Web.Security;
using Melrilin.Strings;

namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// userCookie 的摘要说明。
	/// </summary>
	public sealed class userCookie
	{
		/// <summary>
		/// Null when the request has no cookie of that name; Add then creates a new one.
		/// </summary>
		HttpCookie cookie;
		string _CookieName = string.Empty;
		string _MultiDomainName = string.Empty;
		/// <summary>
		/// MinValue means Expires is left as it is.
		/// </summary>
		DateTime _CookieExpires = DateTime.MinValue;

		/// <summary>
		/// 构造函数。自动获取系统配置文件的默认cookie类名称("CookieName")
		/// </summary>
		public userCookie()
		{
			_CookieName = userBase.AppSettings("CookieName");
			cookie = HttpContext.Current.Request.Cookies[_CookieName];
		}

		/// <summary>
		/// 构造函数。自动将类名称设置为传入的 “CookieName”参数
		/// </summary>
		public userCookie(string cookieName)
		{
			_CookieName = cookieName;
			cookie = HttpContext.Current.Request.Cookies[_CookieName];
		}

		/// <summary>
		/// 获取和设置Cookie的类的成员
		/// </summary>
		/// <remarks>
		/// 如果<value>Request.Cookies</value>中无此Cookie，则cookie将会自动初始化
		/// </remarks>
		public string this[string Name]
		{
			get
			{
				string str = string.Empty;
				// Returns empty when the cookie is absent. NameValueCollection returns null for a
				// missing key, so the result can be null.
				if(Function.CheckVariable(cookie)) str = cookie.Values[Name];
				return(str);
			}
			set
			{
				Add(Name,value);
			}
		}

		/// <summary>
		/// 获取指定名称的Cookie的指定域的值
		/// </summary>
		public string this[string cookieName, string Name]
		{
			get
			{
				string str =string.Empty;
				// Reads any request cookie by name, independent of this instance's cookie.
				HttpCookie namedCookie = HttpContext.Current.Request.Cookies[cookieName];
				if(Function.CheckVariable(namedCookie)) str =namedCookie.Values[Name];
				return str;
			}
		}

		/// <summary>
		/// 设置Cookie的多域的属性
		/// </summary>
		public string MultiDomainName
		{
			set { _MultiDomainName = value; }
		}

		/// <summary>
		/// 设置Cookie的过期的属性
		/// </summary>
		public DateTime CookieExpires
		{
			set { _CookieExpires = value; }
		}

		/// <summary>
		/// 判断指定的Cookie的域的名称是否存在?
		/// </summary>
		bool Contains(string Name)
		{
			bool b = false;
			// Only called from Add after the null check; the comparison is case-sensitive.
			foreach(string key in cookie.Values.AllKeys)
				if(key == Name)
				{
					b = true;
					break;
				}
			return b;
		}

		/// <summary>
		/// 将cookie从对象转换为可以用于Response响应到Cookies的cookie
		/// </summary>
		HttpCookie ConvertCookie()
		{
			// Changes the held cookie in place and returns the same object.
			if(Function.CheckVariable(_MultiDomainName)) cookie.Domain = _MultiDomainName;
			if(_CookieExpires!=DateTime.MinValue) cookie.Expires=_CookieExpires;
			return cookie;
		}

		/// <summary>
		/// 增加一个键值对域属性到cookie下
		/// </summary>
		/// <remarks>
		/// 如果<value>Request.Cookies</value>中无此Cookie，则cookie将会自动初始化
		/// </remarks>
		public void Add(string Name,string Value)
		{
			if(Function.CheckVariable(cookie))
			{
				// Set replaces the existing value; Values.Add on an existing key would append a
				// second value to it.
				if(Contains(Name)) cookie.Values.Set(Name, Value);
				else cookie.Values.Add(Name, Value);
				cookie = ConvertCookie();
				// Set replaces a response cookie of the same name, so repeated Add calls in one
				// request send one cookie.
				HttpContext.Current.Response.Cookies.Set(cookie);
			}
			else
			{
				cookie = new HttpCookie(_CookieName);
				cookie.Values.Add(Name, Value);
				cookie = ConvertCookie();
				// After this the field is non-null, so later calls in this instance take the Set
				// branch.
				HttpContext.Current.Response.Cookies.Add(cookie);
			}
		}

		/// <summary>
		/// 删除cookie下的一个域
		/// </summary>
		public void Remove(string Name)
		{
			if(Function.CheckVariable(cookie))
			{
				// The request cookie is sent back with its other values, minus Name.
				cookie.Values.Remove(Name);
				cookie=ConvertCookie();
				HttpContext.Current.Response.Cookies.Set(cookie);
			}
		}

		/// <summary>
		/// 销毁该Cookie
		/// </summary>
		public void RemoveAll()
		{
			if(Function.CheckVariable(cookie))
			{
				// An expiry 30 days in the past makes the browser drop the cookie. Going through
				// the setter leaves _CookieExpires set for any later write by this instance.
				CookieExpires = DateTime.Now.AddDays(-30);
				cookie = ConvertCookie();
				HttpContext.Current.Response.Cookies.Set(cookie);
			}
		}
	}
}
