/*
 * Loads the site configuration XML into a DataSet of five tables and shares it across requests
 * through the application cache under "configCache". The parameterless constructor reads
 * siteConfig first, because its moduleID, adocmdID and languageID values pick which module, adocmd
 * and language elements are loaded. The indexers read row 0 of a named table. Add and Set only
 * queue names and values in two hashtables, and nothing reaches the file until AcceptChanges.
 * AcceptChanges creates the queued nodes, writes every queued value under siteConfig and drops the
 * cached entries so the next constructor reloads; Remove deletes straight away.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using Melrilin.XML;
using Melrilin.Strings;

namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// 配置文件操作类
	/// </summary>
	public sealed class userConfig 
	{
		/// <summary>
		/// Reused for every read, so xfilePath and xPath are set before each ConvertXmlToDataTable
		/// call.
		/// </summary>
		userBase ubase = new userBase();
		/// <summary>
		/// Keys are siteConfig element names queued by Set; a repeated name keeps the last value.
		/// </summary>
		Hashtable IsChangedCollection = new Hashtable();//存储哪些元素被修改
		/// <summary>
		/// Names queued by Add; AcceptChanges creates one node per key and then moves its value
		/// into IsChangedCollection.
		/// </summary>
		Hashtable IsAddedCollection = new Hashtable();//存储哪些元素被新增
		/// <summary>
		/// The uncached load passes this through Function.GetRealFile, while Remove, AcceptChanges
		/// and the list readers use it as it is.
		/// </summary>
		string _filePath = string.Empty; //配置文件所对应的真实路径
		/// <summary>
		/// Holds the tables siteConfig, moduleConfig, adocmdConfig, languageConfig and
		/// systemConfig. When taken from the cache it is the shared instance, so edits to its
		/// tables are seen by every request.
		/// </summary>
		DataSet configDs = new DataSet();
		
		/// <summary>
		/// 构造函数
		/// </summary>
		public userConfig()
		{
			_filePath = ConfigPath + "Config.config";
			// The file is read only while the cache entry is absent; later instances reuse the
			// cached DataSet object.
			if(HttpContext.Current.Cache["configCache"] == null)
			{
				ubase.xfilePath = Function.GetRealFile(_filePath);//取得XML文件的真实物理地址

				//<siteConfig>
				ubase.xPath = "//Configs/siteConfig";
				// siteConfig must load first: row 0 supplies the IDs used in the next three XPath
				// predicates, and an empty table makes Rows[0] throw.
				DataTable siteDt = ubase.ConvertXmlToDataTable();
				siteDt.TableName = "siteConfig";
				configDs.Tables.Add(siteDt);
				//<moduleConfig>
				ubase.xPath = "//Configs/moduleConfig/module[@ID='" + siteDt.Rows[0]["moduleID"].ToString() + "']";
				DataTable moduleDt = ubase.ConvertXmlToDataTable();
				moduleDt.TableName = "moduleConfig";
				configDs.Tables.Add(moduleDt);
				//<adocmdConfig>
				ubase.xPath = "//Configs/adocmdConfig/adocmd[@ID='" + siteDt.Rows[0]["adocmdID"].ToString() + "']";
				DataTable adocmdDt = ubase.ConvertXmlToDataTable();
				adocmdDt.TableName = "adocmdConfig";
				configDs.Tables.Add(adocmdDt);
				//<languageConfig>
				ubase.xPath = "//Configs/languageConfig/language[@ID='" + siteDt.Rows[0]["languageID"].ToString() + "']";
				DataTable languageDt = ubase.ConvertXmlToDataTable();
				languageDt.TableName = "languageConfig";
				configDs.Tables.Add(languageDt);
				//<systemConfig>
				ubase.xPath = "//Configs/systemConfig";
				DataTable systemDt = ubase.ConvertXmlToDataTable();
				systemDt.TableName = "systemConfig";
				configDs.Tables.Add(systemDt);
				// Absolute expiry DateTime.MaxValue with no sliding window keeps the entry until
				// ClearCache removes it or the cache evicts it. Cache.Add leaves an existing entry
				// in place, so if another request stored one meanwhile, this instance keeps its
				// own freshly read DataSet.
				HttpContext.Current.Cache.Add("configCache",
					configDs, null, DateTime.MaxValue, TimeSpan.Zero,
					System.Web.Caching.CacheItemPriority.Normal,
					null);
				Config.writeLine.Append("(System Cache)建立系统配置信息缓存对象\r\n");
			}
			else
				configDs = (DataSet)HttpContext.Current.Cache["configCache"];
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="ds"></param>
		public userConfig(DataSet ds)
		{
			// Bypasses file and cache. _filePath stays empty, and it is used in error messages and
			// in file writes.
			configDs = ds;
		}

		/// <summary>
		/// 配置文件参数获取及设置的程序体
		/// </summary>
		public string this[string configName]
		{
			get
			{
				try
				{
					// Any failure here (missing table, no rows, unknown column) is replaced by one
					// exception naming the file and the node.
					DataRow row = configDs.Tables["siteConfig"].Rows[0];
					return row[configName].ToString();
				}
				catch
				{
					throw(new Exception("在配置文件(" + _filePath + ")中的配置节点“<siteConfig>”下不存在子节点“" + configName + "”"));
				}	
			}
			set
			{
				// Only queues the value; the file and configDs stay unchanged until AcceptChanges.
				Set(configName, value);
			}
		}
		
		/// <summary>
		/// 配置文件参数获取及设置的程序体
		/// </summary>
		public string this[ConfigType type, string name]
		{
			get
			{
				string sType = string.Empty;
				try
				{
					// AppSetting skips the DataSet and reads application settings. A value not
					// listed leaves sType empty, so the lookup below fails and reports an empty
					// node name.
					switch(type)
					{
						case ConfigType.SiteConfig:
							sType = "siteConfig";
							break;
						case ConfigType.Modules:
							sType = "moduleConfig";
							break;
						case ConfigType.AdoCmd:
							sType = "adocmdConfig";
							break;
						case ConfigType.Language:
							sType = "languageConfig";
							break;
						case ConfigType.System:
							sType = "systemConfig";
							break;
						case ConfigType.AppSetting:
							return ubase.GetAppSettings(name);
					}
					DataRow row = configDs.Tables[sType].Rows[0];
					return row[name].ToString();
				}
				catch
				{
					throw(new Exception("在配置文件(" + _filePath + ")中的配置节点“" + sType + "”下不存在子节点“" + name + "”"));
				}	
			}
		}

		/// <summary>
		/// 设置或者判断用户Session时间最大值
		/// </summary>
		public int AppTimeOut
		{
			get
			{
				int i = 0;
				HttpSessionState session = HttpContext.Current.Session;
				// Cached per session. The first read parses the AppTimeOut app setting with
				// int.Parse, which throws on non-numeric text, and stores the int. Later reads
				// parse the stored value's text.
				if(object.Equals(session["AppTimeOut"], null) || object.Equals(session["AppTimeOut"], ""))
				{
					i = int.Parse(ubase.GetAppSettings("AppTimeOut"));
					session.Add("AppTimeOut",i);
				}
				else
					i = int.Parse(session["AppTimeOut"].ToString());
				return(i);
			}
			set	
			{
				HttpSessionState session = HttpContext.Current.Session;
				HttpRequest request = HttpContext.Current.Request;
				HttpResponse response = HttpContext.Current.Response;
				// object.Equals compares the boxed int with the stored value, so assigning the
				// current value does nothing. A new value is stored, and Response.Redirect to the
				// same URL ends this response.
				if(!object.Equals(session["AppTimeOut"], value))
				{
					session["AppTimeOut"] = value;
					response.Redirect(request.Url.ToString());
				}
			}
		}

		/// <summary>
		/// 判断浏览器是否支持Cookie
		/// </summary>
		public bool IsCookieSupport
		{
			get
			{
				return HttpContext.Current.Request.Browser.Cookies;
			}
		}
		
		/// <summary>
		/// 配置文件所在目录的物理路径
		/// </summary>
		public string ConfigPath
		{
			get
			{
				// Read from application settings on every access, including each constructor call.
				return Function.GetRealPath(ubase.GetAppSettings("ConfigPath"));
			}
		}

		/// <summary>
		/// 判断设置是否存在
		/// </summary>
		/// <param name="configName">配置名称</param>
		public bool Contains(string configName)
		{
			// Checks only loaded siteConfig columns, so a name queued by Add returns false until
			// it is saved and reloaded.
			return configDs.Tables["siteConfig"].Columns.Contains(configName);
		}

		/// <summary>
		/// 新增配置元素
		/// </summary>
		/// <param name="configName">配置名称</param>
		public void Add(string configName, string configValue)
		{
			// The node is not created until AcceptChanges, and the indexer cannot read it before
			// then.
			AddedConfigCollection(configName, configValue);
		}

		/// <summary>
		/// 添加修改元素键值
		/// </summary>
		/// <param name="configName">配置名称</param>
		/// <param name="configValue">配置新值</param>
		public void Set(string configName, string configValue)
		{
			ChangedConfigCollection(configName, configValue);
		}

		/// <summary>
		/// 移除一个配置子元素
		/// </summary>
		/// <remarks>
		/// 使用此函数后，必须clear缓存，否则会出错
		/// </remarks>
		/// <param name="configName">配置名称</param>
		public void Remove(string configName)
		{
			// Unlike Add and Set this writes immediately, and queued changes stay queued. This
			// instance's configDs still holds the removed column.
			OperateXml operate = new OperateXml();
			operate.filePath = _filePath;
			operate.xPath = "//Configs/siteConfig";
			operate.DeleteNode(configName);
			ClearCache();
		}

		/// <summary>
		/// 保存一切修改
		/// </summary>
		public void AcceptChanges()
		{
			// CreateNode gets an empty DataTable, so the added value itself is written by the
			// ChangeNode step below, together with the Set values.
			if(IsAddedCollection.Count > 0)
			{
				System.Collections.IEnumerator idEnum = IsAddedCollection.Keys.GetEnumerator();
				while(idEnum.MoveNext())
				{
					DataTable Dt = new DataTable();
					OperateXml operate = new OperateXml();
					operate.filePath = _filePath;
					operate.xPath = "//Configs/siteConfig";
					operate.CreateNode(idEnum.Current.ToString(), Dt);	
					// A name that was also passed to Set keeps the value given to Set.
					if(!IsChangedCollection.Contains(idEnum.Current))
						IsChangedCollection.Add(idEnum.Current, IsAddedCollection[idEnum.Current]);		
				}
			}
			if(IsChangedCollection.Count > 0)
			{
				// Builds a one-row table with a column per queued name. For example, Set("a","1")
				// plus Add("b","2") gives columns a and b with row {1,2}. Hashtable order is not
				// defined, so column order can vary.
				DataTable dt = new DataTable();
				DataRow row = dt.NewRow();
				System.Collections.IEnumerator idEnum = IsChangedCollection.Keys.GetEnumerator();
				while(idEnum.MoveNext())
				{
					dt.Columns.Add(idEnum.Current.ToString());
					row[idEnum.Current.ToString()] = IsChangedCollection[idEnum.Current];
				}
				dt.Rows.Add(row);
				OperateXml operate = new OperateXml();
				operate.filePath = _filePath;
				operate.xPath = "//Configs/siteConfig";
				operate.ChangeNode(dt);
				// The cache is cleared only when something was written.
				ClearCache();
			}
			// Saved changes are not written again by a later AcceptChanges.
			IsAddedCollection.Clear();
			IsChangedCollection.Clear();
		}

		/// <summary>
		/// 返回XML文件中module节点的数据表
		/// </summary>
		public System.Data.DataTable GetModuleConfig()
		{
			// These list readers bypass the cache and read the file on each call. They return
			// every matching element, not just the one selected in siteConfig.
			ubase.xfilePath = _filePath;
			ubase.xPath = "//Configs/moduleConfig/module";
			return ubase.ConvertXmlToDataTable();
		}

		/// <summary>
		/// Returns the skinPath children of the module whose ID attribute equals ID. XPathLiteral
		/// quotes ID so quote marks inside it cannot end the predicate.
		/// </summary>
		public System.Data.DataTable GetModuleSkinConfig(string ID)
		{
			ubase.xfilePath = _filePath;
			ubase.xPath = "//Configs/moduleConfig/module[@ID=" + XPathLiteral(ID) + "]/skinPath";
			return ubase.ConvertXmlToDataTable();
		}

		/// <summary>
		/// 返回XML文件中adocmd结点的数据表
		/// </summary>
		public System.Data.DataTable GetAdoCmdConfigList()
		{
			ubase.xfilePath = _filePath;
			ubase.xPath = "//Configs/adocmdConfig/adocmd";
			return ubase.ConvertXmlToDataTable();
		}

		/// <summary>
		/// 返回XML文件中language结点的数据表
		/// </summary>
		public System.Data.DataTable GetLanguageConfig()
		{
			ubase.xfilePath = _filePath;
			ubase.xPath = "//Configs/languageConfig/language";
			return ubase.ConvertXmlToDataTable();
		}

		/// <summary>
		/// 保存一个修改
		/// </summary>
		private void AddedConfigCollection(string configName, string configValue)
		{
			// A later Add of the same name replaces the earlier value.
			if(IsAddedCollection.Contains(configName)) IsAddedCollection.Remove(configName);
			IsAddedCollection.Add(configName, configValue);
		}
		/// <summary>
		/// 保存一个修改
		/// </summary>
		private void ChangedConfigCollection(string configName, string configValue)
		{
			// A later Set of the same name replaces the earlier value.
			if(IsChangedCollection.Contains(configName)) IsChangedCollection.Remove(configName);
			IsChangedCollection.Add(configName, configValue);
		}

		/// <summary>
		/// 移除configInfo和languageInfo的缓存，以供下次程序更新自动更新
		/// </summary>
		private void ClearCache()
		{
			// Also removes languageCache, so the next userLanguage built from a userConfig rereads
			// its file too.
			HttpContext.Current.Cache.Remove("configCache");
			HttpContext.Current.Cache.Remove("languageCache");
		}

		/// <summary>
		/// 生成XPath字符串常量
		/// </summary>
		private static string XPathLiteral(string value)
		{
			// Chooses a form XPath 1.0 can parse: single quotes if the value has none, else double
			// quotes, else concat pieces. For example, a'b"c becomes concat('a',"'",'b"c'), and
			// null gives ''.
			if(value == null) value = string.Empty;
			if(value.IndexOf('\'') < 0) return "'" + value + "'";
			if(value.IndexOf('"') < 0) return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}
	}
}
