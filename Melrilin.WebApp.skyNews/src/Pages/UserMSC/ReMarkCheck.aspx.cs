/*
 * Lists reMark rows queried with passed set to 0 for users who pass power.GPB("Check"). It lets
 * them run the PASSED or the DELETE command on the checked rows. Each command receives the ids
 * from GetIdList, inserted into its text with string.Format. Page_Load hides the label, grid and
 * pager and binds only on the first load. BindData chooses between the list and the search label
 * by the "type" query value, and either action rebinds only when at least one row was affected.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Melrilin.WebApp.skyNews;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class RemarkCheck : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label searchLabel;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label pageLabel;
		
		#region Web 窗体设计器生成的代码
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This page uses the "Check" permission rather than "Admin", and both action buttons
			// check it again.
			if(!power.GPB("Check"))
			{
				strError.Add(lang["sharePage", "denyViewErrorInfo"]);
				return;
			}
			InitPage();

			if(!Page.IsPostBack)
				BindData();
		}

		private void InitPage()
		{
			label1.Visible = false;
			DataGrid1.Visible = false;
			pageLabel.Visible = false;
		}

		private void BindData()
		{
			if(Request.QueryString["type"] == null || Request.QueryString["type"] == "")
			{
				GridBind();
			}
			else
			{
				SearchGridBind();
			}
		}

		private void GridBind()
		{
			dp.CommandText = cmd["reMark", "COUNT"];
			// The COUNT and SELECT commands are both given passed = 0, so the count and the listed
			// page cover the same rows.
			dp.Parameter.Add("passed", 0);
			bind.totalRecord = dp.ScalarSQL();
			if(bind.totalRecord == 0)
			{
				label1.Text = "不存在未审核的评论";
				label1.ForeColor = System.Drawing.Color.Red;
				label1.Visible = true;
			}
			else
			{
				dp.CommandText = cmd["reMark", "SELECT"];
				dp.Parameter.Add("passed", 0);
				bind.BindInfo_SplitPageDataGrid(DataGrid1, dp, "");
				pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/ReMarkCheck.aspx?");
				pageLabel.Visible = true;
			}
		}

		protected void DataGrid1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
		}

		protected void Check_OnClick(object sender, EventArgs e)
		{
			if(!power.GPB("Check")) return;
			if(Request.Form["chk"] == null || Request.Form["chk"] == "")
			{
				label1.Text = "请先选中要审核的记录(可多选)";
				label1.ForeColor = System.Drawing.Color.Red;
				DataGrid1.Visible = true;
			}
			else
			{
				// The comma list from GetIdList fills the command's format placeholder, and the
				// number of affected rows decides which message is shown.
				dp.CommandText = string.Format(cmd["reMark", "PASSED"], GetIdList(Request.Form["chk"].ToString()));
				int passCount = dp.NonQuerySQL();
				if(passCount > 0)
				{
					label1.Text = passCount + "条记录通过审核成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
					// Rebinding recounts the rows. When none remain with passed 0, the empty-list
					// notice appears instead of the grid.
					BindData();
				}
				else
				{
					label1.Text = "审核失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
					DataGrid1.Visible = true;
				}
			}
			label1.Visible = true;
		}

		protected void Delete_OnClick(object sender, EventArgs e)
		{
			if(!power.GPB("Check")) return;
			// Follows the same steps as Check_OnClick, but with the DELETE command and its own
			// messages.
			if(Request.Form["chk"] == null || Request.Form["chk"] == "")
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = System.Drawing.Color.Red;
				DataGrid1.Visible = true;
			}
			else
			{
				dp.CommandText = string.Format(cmd["reMark", "DELETE"], GetIdList(Request.Form["chk"].ToString()));
				int delCount = dp.NonQuerySQL();
				if(delCount > 0)
				{
					label1.Text = delCount + "条记录删除成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
					BindData();
				}
				else
				{
					label1.Text = "删除失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
					DataGrid1.Visible = true;
				}
			}
			label1.Visible = true;
		}

		protected void DataGrid1_ItemCreated(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex >= 0)
			{
				e.Item.Attributes.Add("onmouseover", "this.className='tdbg-dark';");
				e.Item.Attributes.Add("onmouseout", "this.className='tdbg';");
			}
		}

		private void SearchGridBind()
		{
			if(Request.QueryString["key"] != null && Request.QueryString["key"] != "")
			{
				// Only the HTML-encoded key is shown; no grid is bound in search mode.
				searchLabel.Text = "搜索 &nbsp; <font color=red>" + Server.HtmlEncode(Request.QueryString["key"]) + "</font>";
				searchLabel.Visible = true;
			}
		}

		/// <summary>
		/// Returns the ints that parse, joined by commas. "7,8" stays "7,8", "-1,a" gives "-1", and
		/// "0" is returned when nothing parses.
		/// </summary>
		private static string GetIdList(string value)
		{
			ArrayList ids = new ArrayList();
			foreach(string part in value.Split(','))
			{
				int id;
				if(int.TryParse(part.Trim(), out id))
					ids.Add(id.ToString());
			}
			if(ids.Count == 0)
				return "0";
			return string.Join(",", (string[])ids.ToArray(typeof(string)));
		}
	}
}
