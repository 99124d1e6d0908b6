/*
 * Admin page that browses log files in one of three modes, picked from the query string. With no
 * usable fileName it lists the files in the log folder. With fileName and ID it shows one entry.
 * With fileName alone it shows a paged grid of that file's entries. Non-admins are stopped first
 * with an error in strError, and initPage then hides all three panels so each mode reveals only
 * its own. Each display method catches its own failures and reports them through user.MessageShow.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Melrilin.Strings;
using Melrilin.FSO;
using Melrilin.AdoProvider;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	/// <summary>
	/// LogAdmin 的摘要说明。
	/// </summary>
	public class LogAdmin : basePage
	{
		
		protected System.Web.UI.WebControls.Panel LogFileList;
		protected System.Web.UI.WebControls.Panel LogInfoList;
		protected System.Web.UI.WebControls.Panel ViewLogInfo;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Repeater Repeater1;
		protected System.Web.UI.WebControls.Label pageLabel;
		protected System.Web.UI.WebControls.DropDownList ListLogUrl;
		/// <summary>
		/// Set to the single matching row when DisplayLogInfo finds exactly one entry; otherwise it
		/// stays null.
		/// </summary>
		protected System.Data.DataRow logInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!user.IsAdmin)
			{
				strError.Add("您无权执行 “"+lang.AppName+"” 操作，详情请与管理员联系！");
				return;
			}
		
			initPage();

			string filePath = log.logFolderPath;
			string fileName = Request.QueryString["fileName"];
			if (!user.CheckVariable(fileName))
			{
				DisplayLogFileList(filePath);
				return;
			}

			// The full path is plain string concatenation, so log.logFolderPath must end with a
			// separator for folder plus fileName to form a valid path.
			if (user.CheckVariable(Request.QueryString["ID"]))
			{
				DisplayLogInfo(filePath + fileName, Request.QueryString["ID"]);
				return;
			}
			else
			{
				DisplayLogInfoList(filePath + fileName);
				return;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 初始化页面
		/// </summary>
		private void initPage()
		{
			LogFileList.Visible = false;
			LogInfoList.Visible = false;
			ViewLogInfo.Visible = false;
		}

		/// <summary>
		/// 显示日志文件列表
		/// </summary>
		/// <param name="filePath">日志文件存放路径</param>
		private void DisplayLogFileList(string filePath)
		{
			LogFileList.Visible = true;
			try 
			{
				// Entries come back sorted by name, descending; any exception here, such as an
				// unreadable folder, lands in the catch and shows the no-log-files message.
				DataTable dtList = DataProvider.ConvertDataTable(FObject.getDirectoryInfos(filePath, FsoMethod.Url), "", "name DESC", 0);
				Repeater1.DataSource = dtList.DefaultView;
				Repeater1.DataBind();
				dtList.Clear();
				dtList.Dispose();
			}
			catch
			{
				user.MessageShow("无任何日志文件！", this.Page);
			}
		}


		/// <summary>
		/// 显示日志信息列表
		/// </summary>
		/// <param name="file"></param>
		private void DisplayLogInfoList(string file)
		{
			LogInfoList.Visible = true;
			try
			{
				// The file path and XPath are set on user as state before ConvertXmlToDataTable is
				// called, so they must be assigned first.
				user.xfilePath = file;       
				user.xPath = "//logInfo/log";
				DataTable dt = user.ConvertXmlToDataTable();
				// totalRecord and PageSize are set before binding so the grid can be split at 20
				// rows a page; 45 entries would span three pages.
				bind.totalRecord = dt.Rows.Count;		
				bind.PageSize = 20;
				bind.BindInfo_SplitPageDataGrid(DataGrid1, dt, "");
				// The pager link keeps the current fileName and ends with '&' so a paging
				// parameter can follow.
				pageLabel.Text = GetSplitPageString("/skyNews/Admin/LogAdmin.aspx?fileName="+Request.QueryString["fileName"]+"&");
				pageLabel.Visible = true;
			}
			catch
			{
				user.MessageShow("无任何日志信息！", this.Page);
			}
		}

		
		/// <summary>
		/// 显示日志信息
		/// </summary>
		/// <param name="file"></param>
		/// <param name="ID"></param>
		private void DisplayLogInfo(string file,string ID)
		{
			ViewLogInfo.Visible = true;
			try
			{
				user.xfilePath = file; 
				user.xPath = "//logInfo/log[@ID='"+ID+"']";
				DataTable dt = user.ConvertXmlToDataTable();
				// Only an exact single match is shown; zero rows or several rows with the same ID
				// are both reported as not found.
				if (dt.Rows.Count == 1)
				{
					logInfo = dt.Rows[0];
				}
				else
				{
					user.MessageShow("您查看的日志不存在！", this.Page);
				}
			}
			catch
			{
				user.MessageShow("您查看的日志不存在！", this.Page);
			}
		}

		/// <summary>
		/// 格式化文件大小
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		protected string FormatNUM(string size)
		{
			// long.Parse throws on an empty or non-numeric size string, and nothing here catches
			// it.
			return Function.Str.FormatNUM(long.Parse(size));
		}

	}
}
