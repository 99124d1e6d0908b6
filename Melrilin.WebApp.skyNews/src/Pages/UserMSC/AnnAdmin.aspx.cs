/*
 * Lists announcements in a paged grid for users with the "Admin" permission and deletes the ticked
 * ones. The type query value chooses between the plain listing and the search view. A successful
 * delete reruns the same choice through BindData. Every request hides the label, grid and pager
 * first, and each step turns on only what it fills.
 */
using System;
using System.Drawing ;


namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class AnnAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label searchLabel;
		protected System.Web.UI.WebControls.Label label1,pageLabel;
		protected System.Web.UI.WebControls.Button delBtn;
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( ! power.GPB("Admin") )
			{
				strError.Add( lang["sharePage","denyViewErrorInfo"] );
				return ;
			}
			InitPage();
			
			if( ! Page.IsPostBack )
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void InitPage()
		{
			label1.Visible = false ;
			DataGrid1.Visible = false ;
			pageLabel.Visible = false ;
		}
		
		private void BindData()
		{
			// An absent or empty type value means the plain listing; any other value goes to the
			// search view.
			if ( Request.QueryString["type"] == null || Request.QueryString["type"].ToString() =="" )
			{
				GridBind() ; //绑定内容
			}
			else
			{
				SearchGridBind(); //搜索内容
			}
		}

		private void GridBind() 
		{			
			dp.CommandText = cmd["aBulletin","COUNT"];
			bind.totalRecord = dp.ScalarSQL();
			// With a zero count, the grid and pager stay hidden and only the message shows.
			if( bind.totalRecord == 0 )
			{
				label1.Text = "还没有添加任何公告"  ;
				label1.ForeColor = Color.Red ;
				label1.Visible = true ;
				return ;
			}
			
			
			dp.CommandText = cmd["aBulletin","SELECT"];			
			// bind.totalRecord, set from the count above, goes with this paged bind. The pager
			// links are built on the given address, which ends in "?".
			bind.BindInfo_SplitPageDataGrid(DataGrid1,dp,"" ) ;
			pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/AnnAdmin.aspx?");
			pageLabel.Visible = true ;
			
		}

		protected void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		protected void Delete_OnClick(object sender,System.EventArgs e)
		{
			if(!power.GPB("Admin")) return;
			// Null and empty values are tested before the pattern, which accepts only
			// comma-separated digits such as "4,9" or "4 , 9". Anything else shows the selection
			// prompt.
			if ( Request.Form["chk"] == null || Request.Form["chk"].ToString() =="" || ! System.Text.RegularExpressions.Regex.IsMatch( Request.Form["chk"] , @"^\s*\d+(\s*,\s*\d+)*\s*$" ) )
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = Color.Red;
				DataGrid1.Visible = true ;
			}
			else 
			{
				// The validated id list fills the {0} slot in the stored DELETE command.
				dp.CommandText = string.Format( cmd["aBulletin","DELETE"] , Request.Form["chk"].ToString() );
				int delCount = dp.NonQuerySQL(); 
				
				if(delCount > 0 ) 
				{
					label1.Text = delCount + "条记录删除成功！" ;
					label1.ForeColor = Color.BlueViolet ;
					BindData();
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
		  // Data rows have an ItemIndex of 0 or more; header, footer and pager rows are -1 and get
		  // no hover effect.
		  if(e.Item.ItemIndex >= 0)
		  {
			e.Item.Attributes.Add("onmouseover","this.className='tdbg-dark';");
			e.Item.Attributes.Add("onmouseout" ,"this.className='tdbg';");
		  }
		}
		
		private void SearchGridBind()
		{
			if ( Request.QueryString["key"] != null && Request.QueryString["key"] != "" )
			{
				// The key is HTML-encoded, so any markup typed into the search shows as text
				// inside the red label.
				searchLabel.Text = "搜索 &nbsp; <font color=red>" + Server.HtmlEncode( Request.QueryString["key"] ) + "</font>";
				searchLabel.Visible = true;
			}
		}
}
}
