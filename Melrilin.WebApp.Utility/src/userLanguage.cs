/*
 * Serves per-page text resources from the language XML file named by languageConfig's @Path, one
 * row per page element, keyed by @Path. The table is shared across requests through the
 * "languageCache" application cache entry until userConfig's ClearCache removes it. Callers set
 * Path and then read values by name. A missing page or name yields an empty string rather than an
 * exception.
 */
using System;
using System.Data;
using System.Collections;
using Melrilin.Strings;

namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// 多语言操作
	/// </summary>
	public sealed class userLanguage
	{
		Hashtable IsChangedCollection = new Hashtable();//存储哪些元素被修改
		userBase ubase = new userBase();//Base类，用户操作XML文件
		System.Data.DataTable languageInfo = new System.Data.DataTable();//存储当前文件的多语言环境
		string _Path = string.Empty; //语言环境文件的XPath
		string _filePath = string.Empty; //语言环境文件所对应的真实路径
		
		/// <summary>
		/// 构造函数
		/// </summary>
		public userLanguage(userConfig config)
		{
			// The config indexer throws if languageConfig has no @Path value.
			_filePath = Function.GetRealFile(config[ConfigType.Language,"@Path"]);
			if(System.Web.HttpContext.Current.Cache["languageCache"] == null)
			{
				ubase.xfilePath = _filePath;//文件路径
				ubase.xPath = "//language/page";//查找路径
				DataTable dt = ubase.ConvertXmlToDataTable();
				DataColumn[] keys = new DataColumn[1];
				// The @Path key is what Rows.Find searches. Duplicate @Path values make assigning
				// PrimaryKey throw.
				keys[0] = dt.Columns["@Path"];
				dt.PrimaryKey = keys;
				languageInfo = dt;
				dt.Dispose();
				// Cached with no expiry until removed; Cache.Add leaves an existing entry
				// untouched.
				System.Web.HttpContext.Current.Cache.Add("languageCache",
					languageInfo, null, DateTime.MaxValue, TimeSpan.Zero,
					System.Web.Caching.CacheItemPriority.Normal,
					null);
				Config.writeLine.Append("(System Cache)建立多语言环境配置信息的缓存对象\r\n");
			}
			else
				languageInfo = (DataTable)System.Web.HttpContext.Current.Cache["languageCache"];
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="dt">从 Xml 文件中读取的多语言环境表</param>
		public userLanguage(DataTable dt)
		{
			// Bypasses the cache; the table passed in gets @Path as its primary key.
			DataColumn[] keys = new DataColumn[1];
			keys[0] = dt.Columns["@Path"];
			dt.PrimaryKey = keys;
			languageInfo = dt;
			dt.Dispose();
		}

		/// <summary>
		/// 保存需要修改的元素
		/// </summary>
		void AddChangedConfigCollection(string configName, string configValue)
		{
			// The first value queued for a name is kept and later ones are ignored.
			if(!IsChangedCollection.Contains(configName))
				IsChangedCollection.Add(configName, configValue);
		}
	
		/// <summary>
		/// 提取某页面的语言资源
		/// </summary>
		/// <remarks>
		/// 例如：要提取语言类的当前页面或者与该语言类相关联的页面的<value>name</value>语言项的时候，
		/// 可以调用this["name"]
		/// </remarks>
		public string this[string languageName]
		{
			get
			{
				string str =string.Empty;
				try
				{
					// _Path is empty unless Path was set. No matching row gives a null row, and
					// the resulting exception is swallowed, as is an unknown column.
					DataRow row = languageInfo.Rows.Find(_Path);
					str =row[languageName].ToString();
				}
				catch{}
				return str;
			}
		}

		/// <summary>
		/// 提取某页面的语言资源
		/// </summary>
		/// <remarks>
		/// 例如：要提取语言类的当前页面或者与该语言类相关联的页面的<value>name</value>语言项的时候，
		/// 可以调用this["name"]
		/// </remarks>
		public string this[string pathName, string languageName]
		{
			get
			{
				string str =string.Empty;
				try
				{
					DataRow row = languageInfo.Rows.Find(pathName);
					str =row[languageName].ToString();
				}
				catch{}
				return str;
			}
		}

		/// <summary>
		/// 获取当前应用程序的名称
		/// </summary>
		/// <returns></returns>
		public string AppName
		{
			get
			{
				// A missing row, a missing column and an empty value all give the fallback text.
				string str =this["@AppName"];
				if(str=="") return("未知页面");
				else return str;
			}
		}

		/// <summary> 
		/// 设置当前语言环境所对应的路径。
		/// </summary>
		public string Path
		{
			set { _Path = value; }
		}
	}
}
