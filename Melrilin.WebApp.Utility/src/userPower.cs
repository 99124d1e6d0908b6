/*
 * Holds a page permission table read from XML, one row per Power element keyed by @Path, and
 * cached per session under "userPowerCache". Callers load it with LoadFromXml or
 * LoadFromDataTable, then query by page path: either the Path property or an explicit argument,
 * lower-cased before lookup. GPV returns the raw value and GPB a boolean. Any lookup failure is
 * appended to Config.writeLine and returns an empty string or false.
 */
using System;
using System.Data;
using System.Collections;
using Melrilin.XML;
using Melrilin.Strings;

namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// 用户权限管理
	/// </summary>
	public sealed class userPower
	{
		userBase ubase = new userBase(); //Base类
		Hashtable IsChangedCollection = new Hashtable();//存储哪些元素被修改

		/// <summary>
		/// 存储用户权限信息
		/// </summary>
		System.Data.DataTable userPowerInfo = new System.Data.DataTable();
		string _Path = string.Empty; //当前页面的路径

		/// <summary>
		/// 构造函数
		/// </summary>
		public userPower()
		{}
	
		/// <summary>
		/// 保存需要修改的元素
		/// </summary>
		void AddChangedConfigCollection(string configName, string configValue)
		{
			if(!IsChangedCollection.Contains(configName))
				IsChangedCollection.Add(configName, configValue);
		}

		/// <summary> 
		/// 设置当前页面所对应的路径。
		/// </summary>
		public string Path
		{
			set { _Path = value; }
		}
		
		/// <summary>
		/// 从XML装载用户权限
		/// </summary>
		/// <param name="filePath">权限文件所对应的物理路径</param>
		public void LoadFromXml(string filePath)
		{
			// The first call in a session reads the file. Later calls ignore filePath and reuse
			// the session table, even when a different file is passed.
			if(System.Web.HttpContext.Current.Session["userPowerCache"] == null)
			{
				ubase.xfilePath = filePath;//文件路径
				ubase.xPath = "/GroupPower/Power";//查找路径
				DataTable dt = ubase.ConvertXmlToDataTable();
				DataColumn[] keys = new DataColumn[1];
				keys[0] = dt.Columns["@Path"];
				dt.PrimaryKey = keys;
				userPowerInfo = dt;
				System.Web.HttpContext.Current.Session.Add("userPowerCache", userPowerInfo);
				// Also writes an HTML comment into the page output.
				System.Web.HttpContext.Current.Response.Write("<!-- (User Cache)建立用户权限配置信息的缓存对象 -->\n");
				Config.writeLine.AppendFormat("(User Cache)建立用户权限配置信息的缓存对象 {0}\r\n",filePath);
			}
			else
				userPowerInfo = (DataTable)System.Web.HttpContext.Current.Session["userPowerCache"];
		}

		/// <summary>
		/// 从特定DataTable数据表装载用户权限
		/// </summary>
		/// <param name="dt">DataTable数据表</param>
		public void LoadFromDataTable(DataTable dt)
		{
			// Replaces the table for this instance only; the session cache is not touched.
			DataColumn[] keys = new DataColumn[1];
			keys[0] = dt.Columns["@Path"];
			dt.PrimaryKey = keys;
			userPowerInfo = dt;
		}
		
		/// <summary>
		/// 获取某页面指定权限的值
		/// </summary>
		/// <remarks>
		/// 要获取<value>AddGroup.aspx</value>页面的<value>VIEW</value>权限时，我们可以调用<value>userPowerINFO.GPV("AddGroup.aspx","VIEW")</value>
		/// 注：<value>VIEW</value>的大小写敏感性取决于XML文件
		/// </remarks>
		/// <param name="powerName">如果没有设置路径，则当前权限表中的某一权限名称</param>
		/// <returns>返回某权限的值</returns>
		public string GPV(string powerName)
		{
			string str =string.Empty;
			try
			{
				// Lower-cases _Path, which is empty unless Path was set. No match leads to a
				// null-row exception, logged here, and an empty result.
				DataRow row = userPowerInfo.Rows.Find(_Path.ToLower());
				str =row[powerName].ToString();
			}
			catch(Exception e)
			{
				Config.writeLine.Append(e.Message + "\r\n");
			}
			return str;
		}

		/// <summary>
		/// 获取某页面指定权限的值
		/// </summary>
		/// <remarks>
		/// 要获取<value>AddGroup.aspx</value>页面的<value>VIEW</value>权限时，我们可以调用<value>userPowerINFO.GPV("AddGroup.aspx","VIEW")</value>
		/// 注：<value>VIEW</value>的大小写敏感性取决于XML文件
		/// </remarks>
		/// <param name="path">如果没有设置路径，则当前权限表中的某一权限的路径</param>
		/// <param name="powerName">如果没有设置路径，则当前权限表中的某一权限名称</param>
		/// <returns>返回某权限的值</returns>
		public string GPV(string path, string powerName)
		{
			string str =string.Empty;
			try
			{
				// A null path throws on ToLower, which is caught and logged like any other
				// failure.
				DataRow row = userPowerInfo.Rows.Find(path.ToLower());
				str =row[powerName].ToString();
			}
			catch(Exception e)
			{
				Config.writeLine.Append(e.Message + "\r\n");
			}
			return str;
		}

		/// <summary>
		/// 获取某页面指定Bool权限的值
		/// </summary>
		/// <remarks>
		/// 要获取<value>AddGroup.aspx</value>页面的<value>VIEW</value>权限时，我们可以调用<value>userPowerINFO.GPB("AddGroup.aspx","VIEW")</value>
		/// 注：<value>VIEW</value>的大小写敏感性取决于XML文件
		/// </remarks>
		/// <param name="powerName">如果没有设置路径，则当前权限表中的某一权限名称</param>
		/// <returns>返回某权限的值</returns>
		public bool GPB(string powerName)
		{
			bool b = false;
			try
			{
				DataRow row = userPowerInfo.Rows.Find(_Path.ToLower());
				// "on" counts as true. Other values go through Convert.ToBoolean, which accepts
				// True or False in any case; text such as "1" or a DBNull throws, is logged, and
				// gives false.
				if(row[powerName].ToString()=="on")
					b = true;
				else
					b = Convert.ToBoolean(row[powerName]);
			}
			catch(Exception e)
			{
				Config.writeLine.Append(e.Message + "\r\n");
			}
			return b;
		}

		/// <summary>
		/// 获取某页面指定Bool权限的值
		/// </summary>
		/// <remarks>
		/// 要获取<value>AddGroup.aspx</value>页面的<value>VIEW</value>权限时，我们可以调用<value>userPowerINFO.GPB("AddGroup.aspx","VIEW")</value>
		/// 注：<value>VIEW</value>的大小写敏感性取决于XML文件
		/// </remarks>
		/// <param name="path">如果没有设置路径，则当前权限表中的某一权限的路径</param>
		/// <param name="powerName">如果没有设置路径，则当前权限表中的某一权限名称</param>
		/// <returns>返回某权限的值</returns>
		public bool GPB(string path, string powerName)
		{
			bool b = false;
			try
			{
				DataRow row = userPowerInfo.Rows.Find(path.ToLower());
				// Same conversion rules as the single-argument GPB, with the lookup keyed on the
				// lower-cased path argument.
				if(row[powerName].ToString()=="on")
					b = true;
				else
					b = Convert.ToBoolean(row[powerName]);
			}
			catch(Exception e)
			{
				Config.writeLine.Append(e.Message + "\r\n");
			}
			return b;
		}
	}	
}
