/*
 * Lists site templates in a paged grid for administrators and deletes the ones whose checkboxes
 * are ticked. Every request first hides the label, pager and grid. The first load counts rows and
 * either shows an empty-list message or binds one page of rows. A delete postback removes the
 * selected ids and rebinds. Both Page_Load and Delete_OnClick refuse non-admin users, because
 * Page_Load only returns early and the click event still fires after Load on the same postback.
 */
using System;
using System.Drawing ;
using System.Web;
using System.Web.UI.WebControls;
using Melrilin.FSO;
using Melrilin.Strings;
using Melrilin.WebApp.Utility;
using Melrilin.WebApp.skyNews.Custom;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	public class TemplateAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label searchLabel;
		protected System.Web.UI.WebControls.Label label1,pageLabel;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置用户代码以初始化页面
			if( ! user.IsAdmin )
			{
				strError.Add( "您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！" );
				return;
			}		
			initPage();
			
			if( ! Page.IsPostBack )
			{
				GridBind() ;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void initPage()
		{
			label1.Visible = false ;
			pageLabel.Visible = false ;
			DataGrid1.Visible = false ;
		}
		private void GridBind() 
		{					
			
			// The count is stored in bind.totalRecord before the paged bind and the pager text are
			// produced. A zero count stops here and leaves the grid hidden.
			dp.CommandText = cmd["Template","COUNT"];
			bind.totalRecord = dp.ScalarSQL();
			if( bind.totalRecord == 0 )
			{
				label1.Text = "还没有添加任何模板" ;
				label1.ForeColor = Color.Red ;
				label1.Visible = true ;
				return ;
			}
			
			
			dp.CommandText = cmd["Template","SELECT"];			
			
			bind.BindInfo_SplitPageDataGrid(DataGrid1,dp,"" ) ;
			pageLabel.Text = GetSplitPageString("/skyNews/Admin/TemplateAdmin.aspx?");
			pageLabel.Visible = true ;
			
		}

		protected void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		protected void Delete_OnClick(object sender,System.EventArgs e)
		{
			if( ! user.IsAdmin ) return;
			// Request.Form["chk"] holds the ticked checkbox values joined with commas, such as
			// "3,7,12". The pattern accepts only such digit lists, with optional spaces around the
			// commas. "3, 7" passes, while "", "3,,7" or "a" fall into this branch.
			if(! user.CheckVariable( Request.Form["chk"]) || ! System.Text.RegularExpressions.Regex.IsMatch( "" + Request.Form["chk"] , @"^\s*\d+(\s*,\s*\d+)*\s*$" ) )
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = Color.Red;
				// initPage hid the grid earlier in this postback, so it is turned back on to show
				// the rows again.
				DataGrid1.Visible = true ;
			}
			else 
			{
				// The validated id list is placed into the {0} slot of the stored DELETE command
				// text.
				dp.CommandText = string.Format(cmd["Template","DELETE"] , Request.Form["chk"].ToString() );
				int delCount = dp.NonQuerySQL(); 
				
				if(delCount > 0 ) 
				{
					label1.Text = delCount + "条记录删除成功！" ;
					label1.ForeColor = Color.BlueViolet ;
					GridBind();
				}
				else 
				{
					label1.Text = "删除失败 ..." ;
					label1.ForeColor = Color.Red;
					DataGrid1.Visible = true ;
				}			
			}
			label1.Visible = true ;
		}

		protected void DataGrid1_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		  // Header, footer and pager rows have an ItemIndex of -1, so only data rows get the hover
		  // class swap.
		  if(e.Item.ItemIndex >= 0)
		  {
			e.Item.Attributes.Add("onmouseover","this.className='tdbg-dark';");
			e.Item.Attributes.Add("onmouseout" ,"this.className='tdbg';");
		  }
		}
}
}
