namespace Melrilin.WebApp.Utility
{
	using System;
	using System.Text;
	using System.Data;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using Melrilin.AdoProvider;
	using Melrilin.XML;
	using Melrilin.Strings;

	/// <summary>
	/// userBind 的摘要说明。
	/// </summary>
	public sealed class userBind
	{
		HttpResponse Response = HttpContext.Current.Response;	// 获取 HttpResponse 的实例。
		HttpRequest Request = HttpContext.Current.Request;		// 获取 HttpRequest 的实例。

		private int _totalRecord;
		private int _pageNum;
		private int _PageSize;

		#region OfConstructor
		/// <summary>
		/// 初始化类的新实例。
		/// </summary>
		public userBind()
		{
		}
		#endregion

		#region OfReturnSQLResult
		/// <summary>
		/// 执行 ScalarSQL() 方法，返回数据总数量到属性 totalRecord 进行处理，用于返回 SQL 语句的 Select Count(1) From TableName Where Condition 的结果到属性 totalRecord 。
		/// </summary>
		/// <param name="dp">数据连接器。</param>
		private void ReturnSplitInfo(DataProvider dp)
		{
			this.totalRecord = dp.ScalarSQL();
		}
		#endregion

		#region OfRunStatus
		/// <summary>
		/// 返回当前执行时间、内存消耗等运行状态。主要用于调试开发时查看。
		/// </summary>
		/// <returns>返回当前执行时间、内存消耗等运行状态。主要用于调试开发时查看。</returns>
		public string RunStatus()
		{
			IDictionaryEnumerator CacheEnum = HttpContext.Current.Cache.GetEnumerator();
			CacheEnum.Reset();
			CacheEnum.MoveNext();
			string cacheKey="";
			for(int i=0;i<HttpContext.Current.Cache.Count;i++)
			{
				cacheKey += CacheEnum.Key;
				if(i<HttpContext.Current.Cache.Count-1)
					cacheKey += "&#10;&#13;";
				CacheEnum.MoveNext();
			}
			StringBuilder strRunStatus = new StringBuilder();
			decimal dc = (decimal)(DateTime.Now - Config.dtStartTime).TotalMilliseconds; //计算程序运行时间
			strRunStatus.AppendFormat("程序执行时间：{0}毫秒 &nbsp; ",dc.ToString("0.0000")); // 程序执行时间
			strRunStatus.AppendFormat("内存使用量：{0}KB &nbsp; ", (GC.GetTotalMemory(false) / 1024).ToString("#,#")); // 当前内存使用占用情况
			strRunStatus.AppendFormat("共使用 <span title=\"{1}\">{0}</span> 个系统缓存对象",HttpContext.Current.Cache.Count,cacheKey); // 系统缓存记录调用
			return strRunStatus.ToString();
		}

		/// <summary>
		/// 返回当前执行时间、内存消耗等运行状态。主要用于调试开发时查看。
		/// </summary>
		/// <param name="dp">添加记录到数据库所用的数据连接对象。</param>
		/// <returns>返回当前执行时间、内存消耗等运行状态。主要用于调试开发时查看。</returns>
		public string RunStatus( DataProvider dp )
		{
			IDictionaryEnumerator CacheEnum = HttpContext.Current.Cache.GetEnumerator();
			CacheEnum.Reset();
			CacheEnum.MoveNext();
			string cacheKey="";
			for(int i=0;i<HttpContext.Current.Cache.Count;i++)
			{
				cacheKey += CacheEnum.Key;
				if(i<HttpContext.Current.Cache.Count-1)
					cacheKey += "&#10;&#13;";
				CacheEnum.MoveNext();
			}
			
			StringBuilder strRunStatus = new StringBuilder();
			decimal dc = (decimal)(DateTime.Now - Config.dtStartTime).TotalMilliseconds; //计算程序运行时间
			strRunStatus.AppendFormat("程序执行时间：{0}毫秒 &nbsp; ",dc.ToString("0.0000")); // 程序执行时间
			strRunStatus.AppendFormat("数据库请求：{0}次 &nbsp; ",dp.QueryTimes); // 数据库读取、操作次数
			strRunStatus.AppendFormat("内存使用量：{0}KB &nbsp; ", (GC.GetTotalMemory(false) / 1024).ToString("#,#")); // 当前内存使用占用情况
			strRunStatus.AppendFormat("共使用 <span title=\"{1}\">{0}</span> 个系统缓存对象",HttpContext.Current.Cache.Count,cacheKey); // 系统缓存记录调用
			return strRunStatus.ToString();
		}
		#endregion
		
		#region OfProcessingData
		/// <summary>
		/// 返回对 DataTable 进行赛选排序返回的新 DataTable .
		/// </summary>
		/// <param name="dt">需要进行T-SQL 预处理的 DataTable 。</param>
		/// <param name="filterExpression">查询条件。</param>
		/// <param name="sort">排序。</param>
		/// <param name="topRecord">返回总记录数，相应于SQLServer语句的 SELECT TOP {topRecord} Statement。 </param>
		/// <returns>处理后的 DataTable，T-SQL 预处理中的 Select Statement 部分</returns>
		public DataTable returnDataTable( DataTable dt, string filterExpression, string sort, int topRecord )
		{
			return DataProvider.ConvertDataTable( dt, filterExpression, sort, topRecord );
		}

        /// <summary>
        /// 执行查询语句并返回结果。
        /// </summary>
        /// <param name="dp">数据连接对象。</param>
        /// <returns>返回一个 DataTable 对象。</returns>
		/// <param name="strCmd">是SQL查询语句（可以包含查询参数）。</param>
		public DataTable returnDataTable( DataProvider dp, string strCmd )
		{
			dp.CommandText = strCmd;
			return dp.DataTableSQL();
		}
		#endregion

		#region OfSplitPage
		/// <summary>
		/// 读取分页时的页码。
		/// </summary>
		public int PageIndex
		{
			get
			{
				if( ! Function.Str.IsNum(Request.QueryString["page"]) )
					return 1;
				else if (int.Parse(Request.QueryString["page"]) < 1 )
					return 1;
				else if( int.Parse(Request.QueryString["page"]) > Math.Max(this.pageNum, 1) )
				{
					HttpContext.Current.Response.StatusCode = 404;
					return Math.Max(this.pageNum, 1);
				}
				else
					return int.Parse(Request.QueryString["page"]);
			}
		}

		/// <summary>
		/// 设置分页大小属性。
		/// </summary>
		public int PageSize
		{
			get
			{
				if( Function.CheckVariable( Request.QueryString["pagesize"] ) )
					_PageSize = int.Parse( Request.QueryString["pageSize"] );
				else if( object.Equals(_PageSize, null) || object.Equals(_PageSize, 0) )
					_PageSize = 10; //默认情况10条记录一页
				return this._PageSize;
			}
			set
			{
				this._PageSize = value;
			}
		}
		/// <summary>
		/// 设置/获取总记录数。
		/// </summary>
		public int totalRecord
		{
			get
			{
				if( object.Equals(this._totalRecord, null) )
					return 0;
				else
					return this._totalRecord;
			}
			set
			{
				this._totalRecord = value;
			}
		}
		/// <summary>
		/// 获取总页数。
		/// </summary>
		public int pageNum
		{
			get
			{
				if(totalRecord % PageSize == 0)
					_pageNum=totalRecord/PageSize;
				else
					_pageNum=totalRecord/PageSize+1;
				
				if( object.Equals(this._pageNum, null) )
					return 0;
				else
					return this._pageNum;
			}
			set
			{
				this._pageNum = value;
			}
		}
		#endregion

		#region OfBindInfo
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataGrid 上。
		/// </summary>
		/// <param name="dt">存储记录的 DataTable.</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		/// <param name="datagrid">数据显示控件。</param>
		public void BindInfo_DataGrid( DataGrid datagrid, DataTable dt, string errInfo )
		{
			if( dt.Rows.Count > 0 )
			{
				datagrid.DataSource = dt.DefaultView;
				datagrid.DataBind();
				datagrid.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
		}						
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataGrid 上。
		/// </summary>
		/// <param name="datagrid">数据显示控件。</param>
		/// <param name="dp">查询数据记录所用的数据连接对象。</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_DataGrid( DataGrid datagrid, DataProvider dp, string errInfo )
		{
			DataTable dt = dp.DataTableSQL();
			if( dt.Rows.Count > 0 )
			{
				datagrid.DataSource = dt.DefaultView;
				datagrid.DataBind();
				datagrid.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
			dt.Clear();
		}					
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataGrid 上。
		/// </summary>
		/// <param name="datagrid">数据显示控件。</param>
		/// <param name="dt">存储记录的 DataTable.</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_SplitPageDataGrid( DataGrid datagrid, DataTable dt, string errInfo )
		{
			dt = DataProvider.ConvertSplitPageDataTable( dt, (PageSize * (PageIndex - 1)), PageSize);
			if( dt.Rows.Count > 0 )
			{
				datagrid.DataSource = dt.DefaultView;
				datagrid.DataBind();
				datagrid.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
			dt.Clear();
		}					
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataGrid 上。
		/// </summary>
		/// <param name="datagrid">数据显示控件。</param>
		/// <param name="dp">查询数据记录所用的数据连接对象。</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_SplitPageDataGrid( DataGrid datagrid, DataProvider dp, string errInfo )
		{
			DataSet ds= dp.DataSetSQL( PageSize * (PageIndex - 1), PageSize );	
			if( ds.Tables[0].Rows.Count > 0 )
			{
				datagrid.DataSource = ds.Tables[0].DefaultView;
				datagrid.DataBind();
				datagrid.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			ds.Dispose();
			ds.Clear();
		}					
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataList 上。
		/// </summary>
		/// <param name="datalist">数据显示控件。</param>
		/// <param name="dt">存储记录的 DataTable.</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_DataList( DataList datalist, DataTable dt, string errInfo )
		{
			if( dt.Rows.Count > 0 )
			{
				datalist.DataSource = dt.DefaultView;
				datalist.DataBind();
				datalist.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
		}					
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataList 上。
		/// </summary>
		/// <param name="datalist">数据显示控件。</param>
		/// <param name="dp">查询数据记录所用的数据连接对象。</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_DataList( DataList datalist, DataProvider dp, string errInfo )
		{
			DataTable dt = dp.DataTableSQL();
			if( dt.Rows.Count > 0 )
			{
				datalist.DataSource = dt.DefaultView;
				datalist.DataBind();
				datalist.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
		}						
		/// <summary>
		/// 将 DataTable 绑定到指定的 DataList 上。
		/// </summary>
		/// <param name="datalist">数据显示控件。</param>
		/// <param name="dp">查询数据记录所用的数据连接对象。</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_SplitPageDataList( DataList datalist, DataProvider dp, string errInfo )
		{
			DataSet ds= dp.DataSetSQL( PageSize * (PageIndex - 1), PageSize );	
			if( ds.Tables[0].Rows.Count > 0 )
			{
				datalist.DataSource = ds.Tables[0].DefaultView;
				datalist.DataBind();
				datalist.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			ds.Dispose();
			ds.Clear();
		}						
		/// <summary>
		/// 将 DataTable 绑定到指定的 Repeater 上。
		/// </summary>
		/// <param name="repeater">数据显示控件。</param>
		/// <param name="dt">存储记录的 DataTable.</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_Repeater( Repeater repeater, DataTable dt, string errInfo )
		{
			if( dt.Rows.Count > 0 )
			{
				repeater.DataSource = dt.DefaultView;
				repeater.DataBind();
				repeater.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
		}					
		/// <summary>
		/// 将 DataTable 绑定到指定的 Repeater 上。
		/// </summary>
		/// <param name="repeater">数据显示控件。</param>
		/// <param name="dp">查询数据记录所用的数据连接对象。</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_Repeater( Repeater repeater, DataProvider dp, string errInfo )
		{
			DataTable dt = dp.DataTableSQL();
			if( dt.Rows.Count > 0 )
			{
				repeater.DataSource = dt.DefaultView;
				repeater.DataBind();
				repeater.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			dt.Dispose();
		}					
		/// <summary>
		/// 将 DataTable 绑定到指定的 Repeater 上。
		/// </summary>
		/// <param name="repeater">数据显示控件。</param>
		/// <param name="dp">查询数据记录所用的数据连接对象。</param>
		/// <param name="errInfo">在获取不到数据记录时返回的错误信息.</param>
		public void BindInfo_SplitPageRepeater( Repeater repeater, DataProvider dp, string errInfo )
		{
			DataSet ds= dp.DataSetSQL( PageSize * (PageIndex - 1), PageSize );	
			if( ds.Tables[0].Rows.Count > 0 )
			{
				repeater.DataSource = ds.Tables[0].DefaultView;
				repeater.DataBind();
				repeater.Visible = true;
			}
			else
			{
				Response.Write( errInfo );
			}
			ds.Dispose();
			ds.Clear();
		}						
		#endregion
	}
}
