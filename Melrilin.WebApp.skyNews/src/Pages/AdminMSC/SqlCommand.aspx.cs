/*
 * Runs administrator-entered SQL from a web console and reports the result into another frame.
 * Page_Load first checks the "Manage" permission or admin status, hides all three panels, then
 * shows the one picked by the "action" query value. The "dosql" path reads the "body" parameter
 * and dispatches on its leading keyword to a helper that runs it through the shared dp object. The
 * helper writes to pageinfo and selectGrid, and a script placed in Label1 copies the rendered
 * "info" element into the parent frame's "commandScreen" output.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	public class SqlCommand : basePage
	{
		/// <summary>
		/// Only one of these three panels is shown per request, after initPage has hidden all of
		/// them.
		/// </summary>
		protected System.Web.UI.WebControls.Panel ScreenForm;
		protected System.Web.UI.WebControls.Panel ConsoleForm;
		protected System.Web.UI.WebControls.Panel DoSqlForm;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label pageinfo;
		protected System.Web.UI.HtmlControls.HtmlGenericControl info;
		protected System.Web.UI.WebControls.DataGrid selectGrid;

        /// <summary>
        /// strSql keeps the submitted command text for the current request.
        /// </summary>
        protected string errmsg = "", str_sbody = "", strSql = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
            // A user lacking both rights only gets an error added to strError, and the page
            // returns before any panel is toggled or SQL is read.
            if (!power.GPB("Manage") && !user.IsAdmin)
            {
                this.strError.Add("您无权执行 “" + this.lang.AppName + "” 操作，详情请与管理员联系！");
                return;
            }
			initPage();
			// A missing or unknown action falls through to the console panel.
			switch(Request.QueryString["action"]) {
				case "screen":
					ScreenPage();
					break;
				case "console":
					ConsolePage();
					break;
				case "dosql":
					DoSqlPage();
					break;
				default:
					ConsolePage();
					break;
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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

		private void initPage() {
			ScreenForm.Visible = false;
			ConsoleForm.Visible = false;
			DoSqlForm.Visible = false;
		}
		
		private void ScreenPage(){
			ScreenForm.Visible = true;
		}

		private void ConsolePage(){
			ConsoleForm.Visible = true;
		}

		private void DoSqlPage() {
			DoSqlForm.Visible = true;

			strSql = Request.Params["body"];

            // If CheckVariable rejects the text, the method returns before the frame script is
            // written and before dp is disposed.
            if (!user.CheckVariable(strSql)) return;
			// Matching is on the lowercased start of the text, so "SELECT …" takes this branch.
			// Text with leading spaces or an unknown keyword runs nothing but still reaches the
			// script below.
			if(strSql.ToLower().StartsWith("select")) {
				doSelect(strSql);
			} else if(strSql.ToLower().StartsWith("update")) {
				doUpdate(strSql);
			} else if(strSql.ToLower().StartsWith("insert")) {
				doInsert(strSql);
			} else if(strSql.ToLower().StartsWith("delete")) {
				doDelete(strSql);
			} else if(strSql.ToLower().StartsWith("struct")) {
				doStruct(strSql);
			} else if(strSql.ToLower() == "cls") {
				doCLS();
				return;
			}

			// The cmd value is inserted inside single-quoted JavaScript, so it is escaped first.
			// For example, cmd "3" appends to element "3_output" and scrolls the screen frame to
			// "#3".
			string cmdNo = HttpUtility.JavaScriptStringEncode(Request.QueryString["cmd"]);
			Label1.Text = "<script>parent.commandScreen.document.all['" + cmdNo + "_output'].innerHTML += '' + info.innerHTML + ''; " +
				"parent.commandScreen.location.href = '/skyNews/Admin/SqlCommand.aspx?&action=screen#" + cmdNo + "';</script>";

			// dp is released here, after the chosen helper has finished with it.
			dp.Dispose(); 
		}

		/// <summary>
		/// Binds the query result to the grid and reports the row count. On any exception it hides
		/// the grid and shows the HTML-encoded exception text.
		/// </summary>
		protected void doSelect(string sql) {
			try {
				dp.CommandText = sql;
                DataTable ds = dp.DataTableSQL();

				selectGrid.DataSource = ds.DefaultView;
				selectGrid.DataBind();
				selectGrid.Visible = true;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=blue>操作成功！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br>共提取符合条件的记录 <font color=red>"
					+ ds.Rows.Count + "</font> 条";
				// The grid has already built its rows during DataBind, so clearing the table
				// afterwards does not blank the output.
				ds.Clear();
                ds.Dispose();
			} catch(Exception e) {
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=red>数据库操作错误！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br><table cellSpacing=\"1\" cellPadding=\"5\" width=\"95%\" align=\"center\" border=\"0\" bgcolor=#0099CC>"
					+ "<tr><td bgcolor=#F2F8FF>" + HttpUtility.HtmlEncode(e.ToString())
					+ "</td></tr></table>";
			}
		}

		protected void doUpdate(string sql) {
			try {
				dp.CommandText = sql;
				// NonQuerySQL's return value is reported as the number of updated records.
				int j = dp.NonQuerySQL();
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=blue>更新数据操作成功！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br>共更新符合条件的记录 <font color=red>"
					+ j + "</font> 条";
			} catch(Exception e) {
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=red>数据库操作错误！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br><table cellSpacing=\"1\" cellPadding=\"5\" width=\"95%\" align=\"center\" border=\"0\" bgcolor=>"
					+ "<tr><td bgcolor=>" + HttpUtility.HtmlEncode(e.ToString())
					+ "</td></tr></table>";
			}
		}

		protected void doInsert(string sql) {
			try {
				dp.CommandText = sql;
				// The count returned here is shown as the number of added records.
				int j = dp.NonQuerySQL();
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=blue>添加数据操作成功！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br>共添加 <font color=red>"
					+ j + "</font> 条记录";
			} catch(Exception e) {
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=red>数据库操作错误！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br><table cellSpacing=\"1\" cellPadding=\"5\" width=\"95%\" align=\"center\" border=\"0\" bgcolor=>"
					+ "<tr><td bgcolor=>" + HttpUtility.HtmlEncode(e.ToString())
					+ "</td></tr></table>";
			}
		}

		protected void doDelete(string sql) {
			try {
				dp.CommandText = sql;
				// The count returned here is shown as the number of deleted records.
				int j = dp.NonQuerySQL();
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=blue>删除操作成功！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br>共删除符合条件的记录 <font color=red>"
					+ j + "</font> 条";
			} catch(Exception e) {
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=red>数据库操作错误！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br><table cellSpacing=\"1\" cellPadding=\"5\" width=\"95%\" align=\"center\" border=\"0\" bgcolor=>"
					+ "<tr><td bgcolor=>" + HttpUtility.HtmlEncode(e.ToString())
					+ "</td></tr></table>";
			}
		}

		protected void doStruct(string sql) {
			try {
				Regex r = new Regex("struct", RegexOptions.IgnoreCase|RegexOptions.Compiled);
				// Only the first match is replaced, and DoSqlPage guarantees it is the leading
				// keyword. For example, "STRUCT * from news" becomes "select top 1 * from news".
				dp.CommandText = r.Replace(sql, "select top 1", 1);
                DataTable ds = dp.StructSQL();

				selectGrid.DataSource = ds.DefaultView;
				selectGrid.DataBind();
				selectGrid.Visible = true;
				pageinfo.Visible = true;
				// The rows returned by StructSQL are counted and reported as fields.
				pageinfo.Text  = "<font color=blue>操作成功！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br>共提取符合条件的字段 <font color=red>"
					+ ds.Rows.Count + "</font> 个";
				ds.Clear();
				ds.Dispose();
			} catch(Exception e) {
				selectGrid.Visible = false;
				pageinfo.Visible = true;
				pageinfo.Text  = "<font color=red>数据库操作错误！ </font>操作语句："
					+ HttpUtility.HtmlEncode(sql)
					+ "<br><br><table cellSpacing=\"1\" cellPadding=\"5\" width=\"95%\" align=\"center\" border=\"0\" bgcolor=#0099CC>"
					+ "<tr><td bgcolor=#F2F8FF>" + HttpUtility.HtmlEncode(e.ToString())
					+ "</td></tr></table>";
			}
		}

		protected void doCLS(){
			// Reloading the screen frame without an anchor discards the output that earlier
			// commands appended to its document.
			Label1.Text = "<script>parent.commandScreen.location.href = '/skyNews/Admin/SqlCommand.aspx?action=screen';</script>";
		}
	}
}
