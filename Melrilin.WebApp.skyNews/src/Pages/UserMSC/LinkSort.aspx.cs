/*
 * Manages link categories in the aLinkSort table for users who pass power.GPB("Admin"). It lists
 * them in a paged grid, edits one name in place, inserts a new one and deletes the checked rows.
 * Page_Load hides every panel, label and the grid on each request and binds only on the first
 * load. Each postback handler therefore rebinds through BindDataGrid after it changes
 * EditItemIndex or the table. Results show in label1: red for a failure or empty input, BlueViolet
 * for success.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Melrilin.WebApp.skyNews;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class LinkSort : basePage
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.TextBox SortName;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label pageLabel;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;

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
			// The permission check runs before InitPage, so a denied request skips both the hiding
			// and the binding.
			if(!power.GPB("Admin"))
			{
				strError.Add(lang["sharePage", "denyViewErrorInfo"]);
				return;
			}
			InitPage();

			if(!Page.IsPostBack)
				BindDataGrid();
		}

		private void InitPage()
		{
			Panel1.Visible = false;
			Panel2.Visible = false;
			label1.Visible = false;
			DataGrid1.Visible = false;
			pageLabel.Visible = false;
		}

		/// <summary>
		/// Counts the rows first. With zero rows it shows a red notice and keeps the grid hidden.
		/// Otherwise it binds one page chosen by bind.PageIndex and bind.PageSize and writes the
		/// pager links. Panel1 is shown in both cases.
		/// </summary>
		private void BindDataGrid()
		{
			dp.CommandText = "SELECT COUNT(*) FROM aLinkSort";
			bind.totalRecord = dp.ScalarSQL();
			if(bind.totalRecord == 0)
			{
				label1.Text = "还没有添加任何链接分类";
				label1.ForeColor = System.Drawing.Color.Red;
				label1.Visible = true;
				DataGrid1.Visible = false;
			}
			else
			{
				dp.CommandText = Function.ConstructSplitSQL("aLinkSort", "id", bind.PageIndex, bind.PageSize, "*", 1, "");
				bind.BindInfo_DataGrid(DataGrid1, dp, "");
				pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/LinkSort.aspx?");
				pageLabel.Visible = true;
				// After binding, an index past the last page is pulled back: with pageNum 3, a
				// CurrentPageIndex of 5 becomes 2.
				if(DataGrid1.CurrentPageIndex > bind.pageNum - 1)
					DataGrid1.CurrentPageIndex = bind.pageNum - 1;
			}
			Panel1.Visible = true;
		}

		protected void DataGrid1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
		}

		protected void DataGrid1_Edit(object sender, DataGridCommandEventArgs e)
		{
			DataGrid1.EditItemIndex = e.Item.ItemIndex;
			// Setting EditItemIndex alone changes nothing on screen, because Page_Load does not
			// bind on postback. The rebind is what renders the chosen row in edit mode.
			BindDataGrid();
		}

		protected void DataGrid1_Cancel(object sender, DataGridCommandEventArgs e)
		{
			DataGrid1.EditItemIndex = -1;
			BindDataGrid();
		}

		protected void DataGrid1_Update(object sender, DataGridCommandEventArgs e)
		{
			if(!power.GPB("Admin")) return;
			// The edit template's TextBox is taken as the second control of cell 1, and the row id
			// comes from DataKeys at the same item index.
			string newSortName = ((TextBox)e.Item.Cells[1].Controls[1]).Text;

			int sortID = (int)DataGrid1.DataKeys[e.Item.ItemIndex];
			dp.CommandText = cmd["aLinkSort","UPDATE"];
			dp.Parameter.Add("name", newSortName);
			dp.Parameter.Add("id", sortID);
			// The update counts as successful only when exactly one row is affected.
			if(dp.NonQuerySQL() == 1)
			{
				label1.Text = "链接分类修改成功！";
				label1.ForeColor = System.Drawing.Color.BlueViolet;
			}
			else
			{
				label1.Text = "链接分类修改失败 ...";
				label1.ForeColor = System.Drawing.Color.Red;
			}
			label1.Visible = true;

			DataGrid1.EditItemIndex = -1;
			BindDataGrid();
		}

		protected void Delete_OnClick(object sender, EventArgs e)
		{
			if(!power.GPB("Admin")) return;
			// "chk" arrives as the comma-joined values of every checked box with that name, so a
			// missing or empty value means nothing was checked.
			if(Request.Form["chk"] == null || Request.Form["chk"] == "")
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = System.Drawing.Color.Red;
				DataGrid1.Visible = true;
			}
			else
			{
				dp.CommandText = string.Format(cmd["aLinkSort", "DELETE"], GetIdList(Request.Form["chk"].ToString()));
				int delCount = dp.NonQuerySQL();
				if(delCount > 0)
				{
					label1.Text = delCount + "条记录删除成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else
				{
					label1.Text = "删除失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
					DataGrid1.Visible = true;
				}
			}
			label1.Visible = true;
			BindDataGrid();
		}

		protected void DataGrid1_ItemCreated(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex >= 0)
			{
				e.Item.Attributes.Add("onmouseover", "this.className='tdbg-dark';");
				e.Item.Attributes.Add("onmouseout", "this.className='tdbg';");
			}
			// The first cell is made visible on every item, the header and footer included.
			e.Item.Cells[0].Visible = true;
		}

		protected void AddLinkSort_OnClick(object sender, EventArgs e)
		{
			if(!power.GPB("Admin")) return;
			string sortName = SortName.Text.Trim();
			// When user.CheckVariable rejects the trimmed name, nothing is inserted and a red
			// prompt is shown instead.
			if(!user.CheckVariable(sortName))
			{
				label1.Text = "请填写链接分类名称";
				label1.ForeColor = System.Drawing.Color.Red;
			}
			else
			{
				dp.CommandText = cmd["aLinkSort", "INSERT"];
				dp.Parameter.Add("name", sortName);
				if(dp.NonQuerySQL() == 1)
				{
					label1.Text = "链接分类“" + sortName + "”添加成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else
				{
					label1.Text = "链接分类“" + sortName + "”添加失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
				}
			}

			label1.Visible = true;
			BindDataGrid();
		}

		protected void Add_OnClick(object sender, EventArgs e)
		{
			// This handler runs after InitPage has hidden Panel2 and does not rebind. On this
			// postback the add form appears with an empty name box while the grid and Panel1 stay
			// hidden.
			Panel2.Visible = true;
			SortName.Text = "";
		}

		/// <summary>
		/// Keeps only the parts that parse as int and rejoins them with commas, so " 3, x,7" gives
		/// "3,7". When no part parses it returns "0", so the result is never empty.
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
