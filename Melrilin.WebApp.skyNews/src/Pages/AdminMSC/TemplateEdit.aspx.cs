/*
 * Lets an administrator view and save the contents of one template file. On first load, the
 * templateID query value selects a database row whose Path column names the file. The virtual path
 * is kept in labelPath so it survives to the save postback. There Submit_OnClick maps it again and
 * writes the text box contents back to disk.
 */
using System;
using System.Web;
using System.Data ;
using System.IO ;
using System.Drawing ;

using Melrilin.FSO ;
using Melrilin.Strings ;

using Melrilin.WebApp.Utility ;
using Melrilin.WebApp.skyNews.Custom ;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	public class TemplateEdit : basePage
	{
		protected System.Web.UI.WebControls.TextBox Body;
		protected System.Web.UI.WebControls.Label label1, labelPath ;
		protected System.Web.UI.WebControls.Button Submit;
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置用户代码以初始化页面
			if( ! user.IsAdmin )
			{
				strError.Add( "您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！" );
				return;
			}
			
			if( ! Page.IsPostBack )
			{
				TempDataBind();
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

		protected void Submit_OnClick(object sender, System.EventArgs e)
		{
			// Page_Load's admin check only returns early and the click event still fires
			// afterwards, so the check repeats here.
			if( ! user.IsAdmin ) return;
			string filePath = Server.MapPath( labelPath.Text );
			
			try
			{
				FObject.WriteFile( filePath , Body.Text );
				// After a successful write, the message script sends the browser back to the
				// template list.
				user.MessageShow( "操作成功","location.href='" + basePath + "Admin/TemplateAdmin.aspx';") ;

			}
			catch 
			{
				// Any exception raised by the write lands here and shows the failure text.
				label1.Text = "操作失败" ;
				label1.ForeColor = System.Drawing.Color.Red ;
			}
			label1.Visible = true ;
		}
		
		
		private void TempDataBind() 
		{
			string ID = Request.QueryString["templateID"];
			TemplateInfo TempInfo = new TemplateInfo( mp ) ;
			
			System.Data.DataTable dt = TempInfo.TemplateDataRow(ID);
			
			// Exactly one matching row is required; zero or several rows both give the not-found
			// message.
			if( dt.Rows.Count == 1 )
			{
				string TemplatePath = Server.MapPath(  dt.Rows[0]["Path"].ToString() );
				
				labelPath.Text = dt.Rows[0]["Path"].ToString() ;
				
				if( FObject.IsExist( TemplatePath , FsoMethod.File) )
				{
					Body.Text = FObject.ReadFile( TemplatePath );
				}
				else 
				{
					// A missing file keeps the path in labelPath and relabels the button as
					// create, so a save posts the empty body to that path.
					Submit.Text = " 创 建 ";
					label1.Text = "您要找的模板文件不存在"; 
					label1.ForeColor = Color.Red ;
					label1.Visible = true ;
				}
				
			}
			else
			{
				label1.Text = "您要找的模板文件不存在"; 
				label1.ForeColor = Color.Red ;
				label1.Visible = true ;
			}	
		}
	}
}
