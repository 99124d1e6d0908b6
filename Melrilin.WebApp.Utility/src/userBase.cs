namespace Melrilin.WebApp.Utility
{
	using System;
	using System.Data;
	using System.Configuration;
	using System.Security;
	using System.Web;
	using System.Web.UI;
	using System.Text;
	using Melrilin.Strings;
	using Melrilin.FSO;
	using Melrilin.AdoProvider;
	using Melrilin.XML;
	using Melrilin.WebApp.HtmlControls;
	using System.Xml;
	using System.IO;
	
	/// <summary>
	/// userBase 的摘要说明。
	/// </summary>
	public class userBase
	{
		#region OfDataProvider

		private string _dataType;
		/// <summary>
		/// 获取或设置用于创建参数的数据访问提供者 dataType。默认值为 Microsoft SQL Server 数据访问提供者 SQLCLIENT。
		/// </summary>
		public string dataType
		{
			get{ return _dataType; }
			set{ _dataType = value; }
		}
		private string _connectionString;
		/// <summary>
		/// 用于或将用于数据库连接的字符串。
		/// </summary>
		public string connectionString
		{
			get{ return _connectionString; }
			set{ _connectionString = value; }
		}
		/// <summary>
		/// 只读；返回数据库连接类型的 AdoProviderType 枚举值。
		/// </summary>
		public AdoProviderType GetAdoDataType
		{
			get
			{
				AdoProviderType adoType = AdoProviderType.SQLCLIENT; // 先设置一个默认值
				switch( this.dataType.ToUpper() )
				{
					case "ODBC": adoType = AdoProviderType.ODBC; break;
					case "OLEDB": adoType = AdoProviderType.OLEDB; break;
					case "ORACLE": adoType = AdoProviderType.ORACLE; break;
					case "SQLCLIENT": adoType = AdoProviderType.SQLCLIENT; break;
					case "XML": adoType = AdoProviderType.XML; break;
					default :
						throw new DataException( this.dataType.ToUpper() + " 是未知的数据连接类型" );
				}
				return adoType;
			}
		}
		/// <summary>
		/// 创建一个 DataProvider 实例。
		/// </summary>
		/// <returns>DataProvider 实例。</returns >
		public DataProvider InstanceDataProvider()
		{
			if( object.Equals( this.dataType, null ) || object.Equals( this.dataType, "" ) )
				throw new DataException( "未定义数据库的连接类型，不能创建实例！" );

			if( object.Equals( this.connectionString, null ) || object.Equals( this.connectionString, "" ) )
				throw new DataException( "未定义数据库的连接字符串，不能创建实例！" );

			return DataProvider.Instance( this.GetAdoDataType, this.connectionString );
		}
		#endregion

		#region OfWebConfig
		/// <summary>
		/// 只读；返回 web.config 文件中添加的键值对，key 为 EncryptMethod 对应的 value 值。
		/// EncryptMethod 一般作为系统加密的方法描述。
		/// </summary>
		public int EncryptMethod
		{
			get
			{
				try{ return int.Parse( GetAppSettings("EncryptMethod") ); }
				catch{ return -1; }
			}
		}

		/// <summary>
		/// 只读；判断当前已通过验证的用户是否为 userID 指定的用户。
		/// </summary>
		public bool IsAdmin
		{
			get
			{
                System.Web.UI.Page page = new Page();
                if (page.User.Identity.IsAuthenticated && page.User.Identity.Name == this.userID)
                    return true;
                else
				    return false;
			}
		}

		/// <summary>
		/// 只读；返回 web.config 文件中添加的键值对，key 为 KeyValue 对应的 value 值。
		/// KeyValue 一般作为加密各种存储到 Cookie 数据时共用的钥匙。
		/// </summary>
		public string KeyValue
		{
			get
			{
				try{ return GetAppSettings("KeyValue"); }
				catch{ return string.Empty; }
			}
		}

		/// <summary>
		/// 只读；返回 web.config 文件中添加的键值对，key 为 PrivateKeyFilePath 对应的 value 值。
		/// PrivateKeyFilePath 一般作为加密、解密 Cookie 数据时所需的秘钥文件位置。
		/// </summary>
		public string PrivateKeyFilePath
		{
			get
			{
				try{ return GetAppSettings("PrivateKeyFilePath"); }
				catch{ return string.Empty; }
			}
		}

		/// <summary>
		/// 只读；返回 web.config 文件中添加的键值对，key 为 userInfos 对应的 value 值，并根据 web.config 文件中 userID 值的设置，获取相关目录。
		/// userInfos 一般返回用户相关信息存储文件夹的路径。
        /// 路径格式应为 /userInfos/userid/，当目录不存在时自动创建。
		/// </summary>
		public string userInfosFolder
		{
			get
			{
				string userInfoFolder = "";
				if( !CheckVariable( userID ) )
					throw new System.Exception("获取用户目录时用户未指定");
				userInfoFolder = Function.GetRealPath( Function.GetRealPath( GetAppSettings("userInfos") ) + userID );
				if( !FObject.IsExist( userInfoFolder, FsoMethod.Folder ) )
					FObject.Create( userInfoFolder, FsoMethod.Folder );
				return userInfoFolder;
			}
		}

		/// <summary>
		/// 只读；返回 web.config 文件中添加的键值对，key 为 userFiles 对应的 value 值，并根据 web.config 文件中 userID 值的设置，获取相关目录。
		/// userFiles 一般返回用户相关文件存储文件夹的路径。
        /// 路径格式应为 /userFiles/userid/，当目录不存在时自动创建。
		/// </summary>
		public string userFilesFolder
		{
			get
			{
				string userFileFolder = "";
				if( !CheckVariable( userID ) )
					throw new System.Exception("获取用户目录时用户未指定");
				userFileFolder = Function.GetRealPath( Function.GetRealPath( GetAppSettings("userFiles") ) + userID );
				if( !FObject.IsExist( userFileFolder, FsoMethod.Folder ) )
					FObject.Create( userFileFolder, FsoMethod.Folder );
				return userFileFolder;
			}
		}
		#endregion

		#region OfDataProcess
		private string _uID;
		/// <summary>
		/// 用户在数据库中使用的唯一的 ID，uniqueidentifier 类型，主要用于创建记录名称之类的参数，一般情况下用户名已经可以胜任。
		/// </summary>
		public string uID
		{
			get{ return _uID; }
			set{ _uID = value; }
		}

		private string _userID;
		/// <summary>
		/// 用户的登陆ID号。
		/// </summary>
		public string userID
		{
			get
			{
				if( this._userID == null )
					this._userID = "";
				return _userID;
			}
			set{ _userID = value; }
		}
		
		private int _userGroup;
		/// <summary>
		/// 用户所属的用户组。
		/// </summary>
		public int userGroup
		{
			get{ return _userGroup; }
			set{ _userGroup = value; }
		}

		/// <summary>
		/// 只读；返回已经配置的用户信息存储文件的路径。
		/// </summary>
		public string userInfoFilePath
		{
			get{
				return this.userInfosFolder + "userInfos.xml";
			}
		}

		private string _xfilePath;
		/// <summary>
		/// 配置进行处理的XML文件的路径，相对路径或绝对路径。
		/// </summary>
		public string xfilePath
		{
			get{ return _xfilePath; }
			set{ _xfilePath = value; }
		}

		private string _xfileContent;
		/// <summary>
		/// 配置进行处理的XML文件的内容，如果指定此参数，则不执行对XML文件的调用。
		/// </summary>
		public string xfileContent
		{
			get{ return _xfileContent; }
			set{ _xfileContent = value; }
		}
		private string _xPath;
		/// <summary>
		/// 进行XML文档节点操作的XPath路径。
		/// </summary>
		public string xPath
		{
			get{ return _xPath; }
			set{ _xPath = value; }
		}

		/// <summary>
		/// 验证一个变量是否被定义。
		/// </summary>
		/// <param name="obj">被验证的值</param>
		/// <returns>true 表示已被定义，false 表示未定义</returns>
		public bool CheckVariable( object obj )
		{
			return Function.CheckVariable( obj );
		}


		/// <summary>
		/// 根据调用的值转换为日期型数据。
		/// </summary>
		/// <param name="d">外部调用的值。</param>
		/// <returns>系统内部使用的日期值。</returns>
		public DateTime ConvertIntDateTime( double d )
		{
			return Function.ConvertIntDateTime( d );
		}
		/// <summary>
		/// 转换日期类型的时间为整型
		/// </summary>
		/// <param name="time">System.DateTime时间格式</param>
		/// <returns>double型数字</returns>
		public double ConvertDateTimeInt( System.DateTime time )
		{
			return Function.ConvertDateTimeInt( time );
		}
		/// <summary>
		/// 将 xfilePath 或者 xfileContent 配置参数返回的 XML 结构数据转换为 .NET 的 DataTable。
		/// </summary>
		/// <returns>返回的 DataTable 对象</returns>
		public DataTable ConvertXmlToDataTable()
		{
			if( !CheckVariable( this.xfilePath ) && !CheckVariable( this.xfileContent ) )
				throw new System.Exception("XML 文件路径或内容均未指定");
			if( !CheckVariable( this.xPath ) )
				throw new System.Exception("未指定操作的 xPath");
			
			OperateXml xml = new OperateXml();
			xml.fileContent = xfileContent;
			xml.filePath = xfilePath;
			xml.xPath = this.xPath;
			XmlNodeList nodeList = xml.GetXmlNodeList( xml.xPath, 1 );
            return xml.ConvertXmlNodeListDataTable(nodeList);
        }
		/// <summary>
        /// 将 xfilePath 或者 xfileContent 配置参数返回的 XML 结构数据转换为 .NET 的 DataTable。
		/// </summary>
		/// <param name="type">指定保存 XML 数据(以 &quot;&lt;![CDATA[ xml ]]&gt;&quot; 方式写入节点)到 DataTable 的方式，0 为用字符描述，1 为用 .NET 的 XmlNode[] 对象描述。</param>
		/// <returns>返回的 DataTable 对象</returns>
		public DataTable ConvertXmlToDataTable( int type )
		{
			if( !CheckVariable( this.xfilePath ) && !CheckVariable( this.xfileContent ) )
				throw new System.Exception("XML 文件路径或内容均未指定");
			if( !CheckVariable( this.xPath ) )
				throw new System.Exception("未指定操作的 xPath");
			
			OperateXml xml = new OperateXml();
			xml.fileContent = xfileContent;
			xml.filePath = xfilePath;
			xml.xPath = this.xPath;
			XmlNodeList nodeList = xml.GetXmlNodeList( xml.xPath, 1 );
			return xml.ConvertXmlNodeListDataTable( nodeList, type );
		}

		/// <summary>
		/// 在 web.config 文件的 appSettings 区域增加 key 键以及对应的值。
		/// </summary>
		/// <param name="keyName">节点的关键字</param>
		/// <param name="keyValue">自定义的键值</param>
		public void AddAppSettings(string keyName, string keyValue)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add( "@key" );
			dt.Columns.Add( "@value" );

			DataRow dr = dt.NewRow();
			dr["@key"] = keyName;
			dr["@value"] = keyValue;
			dt.Rows.Add(dr); 
			
			OperateXml xml = new OperateXml();
			xml.filePath = Function.GetRealFile("./web.config");
			xml.xPath = "//configuration/appSettings";
			xml.CreateNode("add",dt);	
		}

		/// <summary>
		/// 获取 web.config 文件的 appSetting 区域中，键为 keyName 对应的键值。
		/// </summary>
		/// <param name="keyName">appSetting 区域中键值的关键字。</param>
		/// <returns>appSetting 区域中对应于 keyName 值的自定义键。</returns>
		public string GetAppSettings(string keyName)
		{
			string value=ConfigurationSettings.AppSettings[keyName];
			if(!object.Equals(value,null))
				return value;
			else
				throw new System.Exception("您没有在 web.config 文件中设置 <add key=\"" + keyName  + "\" value=\"{customValue}\" /> ");
		}

		/// <summary>
		/// 获取 web.config 文件的 appSetting 区域中，键为 keyName 对应的键值。
		/// </summary>
		/// <param name="keyName">appSetting 区域中键值的关键字。</param>
		/// <returns>appSetting 区域中对应于 keyName 值的自定义键。</returns>
		internal static string AppSettings(string keyName)
		{
			string value=ConfigurationSettings.AppSettings[keyName];
			if(!object.Equals(value,null))
				return value;
			else
				throw new System.Exception("您没有在 web.config 文件中设置 <add key=\"" + keyName  + "\" value=\"{customValue}\" /> ");
		}

		/// <summary>
		/// 在 web.config 文件的 appSettings 区域为键为 keyName 的节点重新赋值 keyValue。
		/// </summary>
		/// <param name="keyName">作为修改对象的 add 的 key 对象的值。</param>
		/// <param name="keyValue">添加/修改的键值</param>
		public void SetAppSettings(string keyName, string keyValue)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add( "@value" );
			DataRow dr = dt.NewRow();
			dr["@value"] = keyValue;
			dt.Rows.Add(dr); 

			OperateXml xml = new OperateXml();
			xml.filePath = Function.GetRealFile("./web.config");
			xml.xPath = "//configuration/appSettings/add[@key='" + keyName + "']";
			xml.ChangeNode(dt);
		}

		/// <summary>
		/// 从 web.config 文件的 appSettings 区域中，删除 key 为 keyVale对应的添加项。
		/// </summary>
		/// <param name="keyName">删除节点的key值</param>
		public void RemoveAppSettings(string keyName)
		{
			OperateXml xml = new OperateXml();
			xml.filePath = Function.GetRealFile("./web.config");
			xml.xPath = "//configuration/appSettings";
			xml.DeleteNode( "add[@key='" + keyName + "']" );
		}

		/// <summary>
		/// 返回用于分页处理的样式代码
		/// </summary>
		/// <param name="pageurl">分页中每一页的超级链接所执行的URL</param>
		/// <param name="listpage">当前所处的页码</param>
		/// <param name="listpagenum">分页类的总页数</param>
		/// <param name="titlenum">分页类中总记录条数</param>
		/// <returns>返回分页样式HTML代码</returns>
		public string SplitPages(string pageurl, int listpage, int listpagenum, int titlenum)
		{
			string pagestr=" "; 
			int num;
			pagestr=pagestr+"<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr><td><table border='0' cellspacing='0' cellpadding='0'><tr><td class='num'>";
			num=listpage-3;
			if (listpage==4)
			{
				pagestr=pagestr+"";
			}
			else if (listpage==5)
			{
				pagestr=pagestr+" <a href="+pageurl+"page=1>[1]</a> ";
			}
			else if (listpage>5)
			{
				pagestr=pagestr+" <a href="+pageurl+"page=1>[1]</a> ...";
			}
				
			
			while(num>=listpage-3)
			{
				if (num<=0)
				{
					pagestr=pagestr+"";
				}
				else
				{
					pagestr=pagestr+" <a href="+pageurl+"page="+num+">["+num+"]</a> ";
				}
				num=num+1;
				
				if (num==listpage)
					break;
			}

			pagestr=pagestr+" <b><font color=red>["+listpage+"]</font></b> ";
			num=listpage+1;
			while(num>=listpage+1)
			{
				if (num>listpagenum)
				{
					pagestr=pagestr+"";
				}
				else
				{
					pagestr=pagestr+" <a href="+pageurl+"page="+num+">["+num+"]</a> ";
				}
				num=num+1;
				
				if (num==listpage+4)
					break;
			}

			if (listpage<=(listpagenum-5))
			{
				pagestr=pagestr+"... <a href="+pageurl+"page="+listpagenum+">["+listpagenum+"]</a> ";
			}
			else if (listpage==listpagenum-4)
			{
				pagestr=pagestr+" <a href="+pageurl+"page="+listpagenum+">["+listpagenum+"]</a> ";
			}
		
			return pagestr;
		}
		#endregion

		#region OfOvertUserSession
		/// <summary>
		/// 通过服务器端 cookie 变量获取当前用户的 userID 值并存放到 this.userID 中。
		/// </summary>
		public void GetUserID()
		{
			userCookie cookie = new userCookie();
			string ID=cookie["UserID"];
			try{ this.userID = Config.DecryptString(ID, this.PrivateKeyFilePath, this.KeyValue); }
			catch{ CloseSession(); }
		}
		/// <summary>
		/// 添加用户登陆会话，即添加 cookie 变量，名称为 UserID。
		/// </summary>
		public void AppendSession()
		{
			string ID=Config.EncryptString(this.userID, KeyValue, PrivateKeyFilePath);
			userCookie cookie = new userCookie();
			cookie.MultiDomainName = this.GetAppSettings( "MultiDomainName" );
			cookie.Add("UserID", ID);
		}

		/// <summary>
		/// 指定 cookie 变量的超时时间。
		/// </summary>
		/// <param name="dt">cookie 变量的超时时间。</param>
		public void AppendSession(DateTime dt)
		{
			string ID=Config.EncryptString(this.userID, KeyValue, PrivateKeyFilePath);
			userCookie cookie = new userCookie();
			cookie.MultiDomainName = this.GetAppSettings("MultiDomainName");
			cookie.CookieExpires = dt;
			cookie.Add("UserID",ID);
		}
		/// <summary>
		/// 结束当前用户会话，清除所有相关的 cookie 和 session。
		/// </summary>
		public void CloseSession()
		{
			userCookie cookie = new userCookie();
			cookie.RemoveAll();
			
			cookie = new userCookie("UserState");
			cookie.RemoveAll();

			HttpContext.Current.Session.Abandon();
			HttpContext.Current.Session.Clear();
		}
		/// <summary>
		/// 读取已经存在的用户会话时间。
		/// </summary>
		/// <returns>已经存在的用户会话时间。</returns>
		public DateTime GetLastSession()
		{
			DateTime dt = DateTime.Now;
			userCookie cookie = new userCookie("UserState");
			string Addtime=cookie["Addtime"];
			if(!CheckVariable(Addtime))
			{
				dt=this.UpdateSession();
			}
			else
			{
				try 
				{
					Addtime=Config.DecryptString(Addtime,"",KeyValue);
					dt=Convert.ToDateTime(Addtime);
				}
				catch
				{
					CloseSession();
				}
			}
			return dt;
		}
		/// <summary>
		/// 更新用户会话时间。
		/// </summary>
		/// <returns>已经存在的用户会话时间。</returns>
		public DateTime UpdateSession()
		{
			userCookie cookie = new userCookie("UserState");
			DateTime dt=DateTime.Now;
            string c = Config.EncryptString(dt.ToString(), KeyValue, "");
			cookie.MultiDomainName = this.GetAppSettings("MultiDomainName");
			cookie.CookieExpires = DateTime.MaxValue;
			cookie["Addtime"]=c;
			return dt;
		}
		#endregion

		#region OfResponseMessageControl
		/// <summary>
		/// 将 DataTable 转换为客户端脚本字符串并返回。
		/// </summary>
		/// <param name="dt">数据表</param>
		/// <param name="formatTableList">指定列(以 ',' 连接)是否进行转换处理，缺省情况下表示处理全部列。</param>
		/// <returns>数据表的客户端脚本</returns>
		private string ConvertDataTableToClientScript( DataTable dt, string formatTableList)
		{
			StringBuilder myScript = new StringBuilder();

			myScript.AppendFormat( "var my{0} = new My{1}();\n",dt.TableName,dt.TableName );
			myScript.Append( "function My"+ dt.TableName +"(){");
			for( int i = 0; i < dt.Columns.Count; i++ )
				myScript.Append("this." + dt.Columns[i] + " = new Array();");
			myScript.Append("}\n");
			//定义数组。
                
			for( int i=0; i < dt.Rows.Count; i++ )
			{
				for( int k=0; k < dt.Columns.Count; k++ )
					if( formatTableList == "" )
						myScript.AppendFormat( "my" + dt.TableName + "." + dt.Columns[k] + "[{0}]=\"{1}\";", i, dt.Rows[i][dt.Columns[k]].ToString() ); 
					else if( Function.InArray( dt.Columns[k].ToString(), formatTableList, ',' ) )
						myScript.AppendFormat( "my" + dt.TableName + "." + dt.Columns[k] + "[{0}]=\"{1}\";", i, Function.convertScript( dt.Rows[i][dt.Columns[k]].ToString() ) ); 
					else
						myScript.AppendFormat( "my" + dt.TableName + "." + dt.Columns[k] + "[{0}]=\"{1}\";", i, dt.Rows[i][dt.Columns[k]].ToString() ); 
			}
			dt.Clear();
			dt.Dispose();
			return myScript.ToString() ;
		}
		/// <summary>
		/// 返回一个弹出窗口型消息。
		/// </summary>
		/// <param name="Content">输出的消息 Content。</param>
		public void MessageShow( string Content )
		{
			string strScript = "<script language=\"javascript\">alert('" + Function.convertScript( Content ) + "');</script>" ;
			HttpResponse _response = HttpContext.Current.Response;
            _response.Write(strScript);
            _response.End();
		}
		/// <summary>
		/// 返回一个附带客户定义客户端脚本的弹出窗口型消息。
		/// </summary>
		/// <param name="Content">输出的消息 Content。</param>
		/// <param name="CustomScript">给出的客户端脚本。</param>
		public void MessageShow( string Content, string CustomScript )
		{
			string strScript = "<script language=\"javascript\">alert('" + Function.convertScript( Content ) + "');" + CustomScript + "</script>" ;
			HttpResponse _response = HttpContext.Current.Response;
            _response.Write(strScript);
            _response.End();
			
		}
		/// <summary>
		/// 返回一个弹出窗口型消息后返回。
		/// </summary>
		/// <param name="Content">输出的消息 Content。</param>
		public void MessageShowBack( string Content )
		{
			string strScript = "<script language=\"javascript\">alert('" + Function.convertScript( Content ) + "');window.history.back();</script>" ;

            HttpResponse _response = HttpContext.Current.Response;
            _response.Write(strScript);
            _response.End();
		}
		/// <summary>
		/// 返回一个弹出窗口型消息。
		/// </summary>
		/// <param name="Content">输出的消息 Content。</param>
        /// <param name="page">指定输出消息响应的 WebForm_Page 。</param>
		public void MessageShow( string Content, Page page )
		{
			string strScript = "<script language=\"javascript\">alert('" + Function.convertScript( Content ) + "');</script>" ;
            page.RegisterStartupScript( "message", strScript);
		}
		/// <summary>
		/// 返回一个附带客户定义客户端脚本的弹出窗口型消息。
		/// </summary>
		/// <param name="Content">输出的消息 Content。</param>
		/// <param name="CustomScript">给出的客户端脚本。</param>
        /// <param name="page">指定输出消息响应的 WebForm_Page 。</param>
		public void MessageShow( string Content, string CustomScript, Page page )
		{
            string strScript = "<script language=\"javascript\">alert('" + Function.convertScript( Content ) + "');" + CustomScript + "</script>";
			page.RegisterStartupScript( "message", strScript);
		}
		/// <summary>
		/// 返回一个弹出窗口型消息后返回。
		/// </summary>
		/// <param name="Content">输出的消息 Content。</param>
        /// <param name="page">指定输出消息响应的 WebForm_Page 。</param>
		public void MessageShowBack( string Content, Page page )
		{
			string strScript = "<script language=\"javascript\">alert('" + Function.convertScript( Content ) + "');window.history.back();</script>" ;
            page.RegisterStartupScript("message", strScript);
		}
		/// <summary>
		/// 为自定义控件呈现应用程序代码。为 Html32TextWriter 则返回 FormFixerHtml32TextWriter , 否则返回 FormFixerHtmlTextWriter 。
		/// </summary>
		/// <param name="writer">传递下来的整体页面的 Writer。</param>
		/// <returns>返回适合的 HtmlTextWriter 。</returns>
		public HtmlTextWriter RenderForm(HtmlTextWriter writer)
		{
			// 为自定义控件呈现应用程序代码
			if(writer is Html32TextWriter )
				writer = new FormFixerHtml32TextWriter(writer.InnerWriter);
			else                                                              
				writer = new FormFixerHtmlTextWriter(writer);
			
			return writer;
		}
		/// <summary>
		/// 将 ListBox 的 SelectedValues 组合成用逗号连起来的字符串返回。
		/// </summary>
		/// <param name="list">控件的 ID</param>
		/// <returns>SelectedValues 组合成用逗号连起来的字符串返回</returns>
		public string ListBox_SelectedValues(System.Web.UI.WebControls.ListBox list)
		{
			string sReturnString = "";
			int i = 0;
			foreach(System.Web.UI.WebControls.ListItem li in list.Items)
			{
				if(li.Selected)
				{
					sReturnString += i==0?li.Value:"," + li.Value;
					i++;
				}
			}
			return sReturnString;
		}
		#endregion
	}
}
