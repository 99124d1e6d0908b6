/*
 * Adds or edits one announcement. The annid query value picks the mode: without it the form adds a
 * record and needs the "Add" permission, and with it the record is loaded for change and needs
 * "Change". In edit mode, the loaded record id is held in a hidden field and used for the UPDATE.
 * The body passes through mp.ConvertToContent on the way into the editor and through
 * mp.ConvertContent on the way back to the database.
 */
using System;
using System.Data ;
using System.Drawing ;
using System.Web.UI.WebControls;
using Melrilin.Strings ;

using Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls ;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class AnnAdd : basePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden id ;
		protected System.Web.UI.WebControls.TextBox title ;
		protected System.Web.UI.WebControls.TextBox beginDate,endDate ;
		protected System.Web.UI.WebControls.Label label1 ;
		protected Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls.HtmlEditor HtmlEditor1 ;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1 ;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1 ;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4,Requiredfieldvalidator3 ;
		protected System.Web.UI.WebControls.Button Button1 ;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// label1 is hidden on every request so an earlier result message does not linger;
			// Button1_OnClick shows it again.
			InitPage();
			
			if( ! Page.IsPostBack )
			{		
				if( ! user.CheckVariable( Request.QueryString["annid"] ) )
				{
					if( ! power.GPB("Add") )
					{
						strError.Add( lang["sharePage","denyViewErrorInfo"] );
						return ;
					}
					
					Button1.Text = " 添 加 ";
					
					DateTime now = DateTime.Now ;
					// New announcements default to starting today and ending the next day, both
					// written as yyyy-MM-dd.
					DateTime tomorrow = now.AddDays( 1 );
					beginDate.Text = now.ToString("yyyy-MM-dd");
					endDate.Text = tomorrow.ToString("yyyy-MM-dd");
					
				}
				else
				{
					if( ! power.GPB("Change") )
					{
						strError.Add( lang["sharePage","denyViewErrorInfo"] );
						return ;
					}
					
					Button1.Text = " 修 改 ";
					
					dp.CommandText = cmd["aBulletin","SELECT_INDEX"] ;
					dp.Parameter.Add( "id" , Request.QueryString["annid"] );

					DataTable dt = dp.DataTableSQL() ;
					
					if( dt.Rows.Count == 0 )
					{
						strError.Add( "您所操作的记录不存在！" );
						return ;
					}
					id.Value = dt.Rows[0]["id"].ToString() ;
					title.Text = dt.Rows[0]["title"].ToString();
					
					// The stored body is converted with the page config before it goes into the
					// editor; saving applies mp.ConvertContent before writing.
					HtmlEditor1.Value = mp.ConvertToContent( dt.Rows[0]["body"].ToString() , config ) ;
					
					// Stored dates are parsed and rewritten as yyyy-MM-dd, dropping any time part,
					// so they match the add-mode format.
					beginDate.Text = DateTime.Parse( dt.Rows[0]["addDate"].ToString() ).ToString("yyyy-MM-dd");
					endDate.Text = DateTime.Parse( dt.Rows[0]["endDate"].ToString() ).ToString("yyyy-MM-dd");
				}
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
			this.label1.Visible = false ;
		}

		protected void Button1_OnClick( object sender , System.EventArgs e )
		{
			// The click is a separate request, so the permission for the current mode is checked
			// again. annid still selects the mode because the postback keeps the page's query
			// string.
			if( ! power.GPB( user.CheckVariable( Request.QueryString["annid"] ) ? "Change" : "Add" ) )
			{
				strError.Add( lang["sharePage","denyViewErrorInfo"] );
				return ;
			}
			if( ! user.CheckVariable( Request.QueryString["annid"] ) )
			{
				// Parameters are added by name to match the INSERT text; the beginDate box
				// supplies the addDate value.
				dp.CommandText = cmd["aBulletin","INSERT"] ;
				dp.Parameter.Add( "title" , title.Text ) ;
				dp.Parameter.Add( "body" , mp.ConvertContent( HtmlEditor1.Value , config ) );

				dp.Parameter.Add( "userid" , user.userID );
				dp.Parameter.Add( "addDate" , beginDate.Text ) ;
				dp.Parameter.Add( "endDate" , endDate.Text ) ;

				// Success needs exactly one affected row; any other count shows the failure text.
				if( dp.NonQuerySQL() == 1 )
				{
					this.label1.Text = "公告添加成功！";
					this.label1.ForeColor = Color.BlueViolet;
				}
				else
				{
					this.label1.Text = "添加失败 ...";
					this.label1.ForeColor = Color.Red;
				}
				this.label1.Visible = true;
			}
			else
			{	
				dp.CommandText = cmd["aBulletin","UPDATE"] ;
				dp.Parameter.Add( "title" , title.Text ) ;
				dp.Parameter.Add( "body" , mp.ConvertContent( HtmlEditor1.Value , config ) );

				dp.Parameter.Add( "userid" , user.userID );
				dp.Parameter.Add( "addDate" , beginDate.Text ) ;
				dp.Parameter.Add( "endDate" , endDate.Text ) ;

				// The record id comes from the hidden field filled at load, not from the query
				// string.
				dp.Parameter.Add( "id" , id.Value ) ;
				
				if( dp.NonQuerySQL() == 1 )
				{
					this.label1.Text = "公告修改成功！";
					this.label1.ForeColor = Color.BlueViolet;
				}
				else
				{
					this.label1.Text = "修改失败 ...";
					this.label1.ForeColor = Color.Red;
				}
				this.label1.Visible = true;
			}
		}		
}
}
