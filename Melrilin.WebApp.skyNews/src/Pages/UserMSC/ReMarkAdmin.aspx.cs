/*
 * Shows reMark rows queried with passed set to 1 in a paged grid for users who pass
 * power.GPB("Admin"), and deletes the checked ones. BindData picks the normal list when the "type"
 * query value is missing or empty, and the search path otherwise. The search path only echoes the
 * key in searchLabel and binds nothing, so the grid stays hidden there. Delete_OnClick reruns
 * BindData after a successful delete, so the current mode is kept.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Melrilin.Strings;
using Melrilin.WebApp.skyNews;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class RemarkAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label searchLabel;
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
			// COUNT and SELECT are separate commands, so each one is given its own passed
			// parameter.
			dp.Parameter.Add("passed", 1);
			bind.totalRecord = dp.ScalarSQL();
			// When no rows match, a red notice is shown and the grid and pager stay hidden.
			if(bind.totalRecord == 0)
			{
				label1.Text = "还没有任何评论信息";
				label1.ForeColor = System.Drawing.Color.Red;
				label1.Visible = true;
				return;
			}
			else
			{
				dp.CommandText = cmd["reMark", "SELECT"];
				dp.Parameter.Add("passed", 1);
				bind.BindInfo_SplitPageDataGrid(DataGrid1, dp, "");
				pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/ReMarkAdmin.aspx?");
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
					// Rebinding through BindData keeps the search mode set by the current URL.
					BindData();
				}
				else
				{
					label1.Text = "删除失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
					// The grid that InitPage hid is shown again without being rebound.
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
				// The key is HTML-encoded before it goes into the markup, so a character such as <
				// shows as text.
				searchLabel.Text = "搜索 &nbsp; <font color=red>" + Server.HtmlEncode(Request.QueryString["key"]) + "</font>";
				searchLabel.Visible = true;
			}
		}

		/// <summary>
		/// " 12 , 4x" gives "12", because "4x" fails to parse. Input with no valid id gives "0".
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
