/*
 * Lists links whose passed value is "1" for administrators and deletes the checked ones. Page_Load
 * checks the GPB "Admin" right, hides output through InitPage and binds only on the first request,
 * so on postbacks Delete_OnClick either re-shows or rebinds the grid. GridBind counts with passed
 * "1" and binds the SELECT_STR page with the same value; the search branch only echoes the key.
 */
namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	using System;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	/// LinkAdmin 的摘要说明。
	/// </summary>
	public class LinkAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label searchLabel;	
    
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label pageLabel;
		protected System.Web.UI.WebControls.Button delBtn;
    
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!power.GPB("Admin"))
			{
				strError.Add(lang["sharePage","denyViewErrorInfo"]);
        return; 
			}
			
      InitPage();			
			if(!this.Page.IsPostBack)
			{
			    BindData();
			}
		}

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void InitPage()
		{			
      label1.Visible = false;
			DataGrid1.Visible = false;
			pageLabel.Visible = false;
		}

		private void BindData()
		{
			// The branch is chosen with user.CheckVariable on type, rather than the null-or-empty
			// test used on the other list pages.
			if(!user.CheckVariable(Request.QueryString["type"]))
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
			dp.CommandText = cmd["aLink", "COUNT"];
			// The same "1" is added again for SELECT_STR below; if only one changed, the record
			// count would no longer match the rows being paged.
			dp.Parameter.Add("passed", "1");
			bind.totalRecord = dp.ScalarSQL();
			// Zero matching links shows a red notice instead of the grid and pager.
			if (bind.totalRecord == 0)
			{
				label1.Text = "还没有添加任何链接";
				label1.ForeColor = Color.Red;
				label1.Visible = true;
			}
			else
			{
				dp.CommandText = cmd["aLink","SELECT_STR"];
				dp.Parameter.Add("passed", "1");
				bind.BindInfo_SplitPageDataGrid(DataGrid1,dp,"");
				pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/LinkAdmin.aspx?");
				pageLabel.Visible = true;
			}
		}


		protected void DataGrid1_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{

		}

		protected void Delete_OnClick(Object sender,EventArgs e)
		{
			if(!power.GPB("Admin")) return;
			if (Object.Equals(Request.Form["chk"], null) || Object.Equals(Request.Form["chk"], ""))
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = Color.Red;
				// Re-shows the grid that InitPage hid when nothing was checked.
				DataGrid1.Visible = true;
			}
			else
			{
				string chk = Request.Form["chk"].ToString();
				int rows = 0;
				// The posted ids must look like "5, 8, 13"; other text skips the DELETE, so rows
				// stays 0 and the failure notice shows.
				if (Regex.IsMatch(chk, @"^\d+(\s*,\s*\d+)*$"))
				{
					dp.CommandText = String.Format(cmd["aLink","DELETE"],chk);
					rows = dp.NonQuerySQL();
				}
				if (rows > 0)
				{
					label1.Text = rows.ToString() + "条记录删除成功！";
					label1.ForeColor = Color.BlueViolet;
					// BindData rebuilds the list and the record count after the rows are removed.
					BindData();
				}
				else
				{
					label1.Text = "删除失败 ...";
					label1.ForeColor = Color.Red;
					DataGrid1.Visible = true;
				}
			}
			label1.Visible = true;
		}

		protected void DataGrid1_ItemCreated(System.Object sender,System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// The hover class swap applies only to data rows; header, footer and pager items have
			// ItemIndex -1.
			if (e.Item.ItemIndex >= 0)
			{
				e.Item.Attributes.Add("onmouseover",@"this.className='tdbg-dark';");
				e.Item.Attributes.Add("onmouseout",@"this.className='tdbg';");
			}
		}

		private void SearchGridBind()
		{
			if(!Object.Equals(Request.QueryString["key"], null) && !Object.Equals(Request.QueryString["key"], ""))
			{
				// HTML-encoding keeps the raw key from being read as markup inside the font tag.
				searchLabel.Text = "搜索 &nbsp; <font color=red>" + HttpUtility.HtmlEncode(Request.QueryString["key"]) + "</font>";								
				searchLabel.Visible = true;
			}
		}
	}
}
