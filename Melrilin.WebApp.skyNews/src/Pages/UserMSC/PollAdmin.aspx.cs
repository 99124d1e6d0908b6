/*
 * Lists polls in a paged grid for users who pass power.GPB("Admin") and deletes the checked ones.
 * Page_Load hides the label, grid and pager on each request and binds only on the first load.
 * Delete_OnClick rebinds only after at least one row has been removed. CounterMethod turns a
 * stored vote type code into a display label.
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
	public class PollAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label pageLabel;
		protected System.Web.UI.WebControls.Button delBtn;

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
			if(!power.GPB("Admin"))
			{
				strError.Add(lang["sharePage", "denyViewErrorInfo"]);
				return;
			}
			InitPage();

			if(!Page.IsPostBack)
				GridBind();
		}

		private void InitPage()
		{
			label1.Visible = false;
			DataGrid1.Visible = false;
			pageLabel.Visible = false;
		}

		private void GridBind()
		{
			dp.CommandText = cmd["aPoll", "COUNT"];
			bind.totalRecord = dp.ScalarSQL();
			// With no polls, a red notice is shown and the grid stays hidden. Otherwise
			// cmd["aPoll","SELECT"] is bound one page at a time and the pager links are written.
			if(bind.totalRecord == 0)
			{
				label1.Text = "还没有添加任何调查";
				label1.ForeColor = System.Drawing.Color.Red;
				label1.Visible = true;
				return;
			}
			else
			{
				dp.CommandText = cmd["aPoll", "SELECT"];
				bind.BindInfo_SplitPageDataGrid(DataGrid1, dp, "");
				pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/PollAdmin.aspx?");
				pageLabel.Visible = true;
			}
		}

		protected void DataGrid1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
		}

		protected void Delete_OnClick(object sender, EventArgs e)
		{
			if(!power.GPB("Admin")) return;
			if(Request.Form["chk"] == null || Request.Form["chk"] == "")
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = System.Drawing.Color.Red;
				// With no selection, the grid that InitPage hid is shown again, but nothing is
				// rebound on this postback.
				DataGrid1.Visible = true;
			}
			else
			{
				dp.CommandText = string.Format(cmd["aPoll", "DELETE"], GetIdList(Request.Form["chk"].ToString()));
				int delCount = dp.NonQuerySQL();
				if(delCount > 0)
				{
					label1.Text = delCount + "条记录删除成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
					// Rebinding recounts the rows, so a table emptied by this delete shows the
					// no-polls notice.
					GridBind();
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

		protected string CounterMethod(string type)
		{
			string retVal = "";
			switch(type)
			{
				// Codes "0", "1" and "2" map to no limit, counting by cookie and counting by IP
				// address. Any other code, or null, yields an empty string.
				case "0" : retVal = "无限制"; break;
				case "1" : retVal = "记Cookie"; break;
				case "2" : retVal = "记IP地址"; break;
			}
			return retVal;
		}

		/// <summary>
		/// Non-numeric parts are dropped, so "5,,abc,9" gives "5,9", and "0" is returned when none
		/// remain.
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
