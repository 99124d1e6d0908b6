/*
 * Shows or hides the user menu according to a cookie setting and highlights the menu link for the
 * current page. It searches the menu's children two levels deep for hyperlinks whose address
 * contains the control path, with "ascx" turned into "aspx".
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Melrilin.WebApp.Utility;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls
{
	public class custom : baseUserControl
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl customMenu;

		private void Page_Load(object sender, System.EventArgs e)
		{
			userCookie customCookie = new userCookie( "UserCustomConfig" ) ;
			
			// The menu is hidden only when the cookie's activeMenu value is exactly "true"; any
			// other value shows it.
			if( customCookie["activeMenu"] == "true" ) 
				customMenu.Attributes.Add( "style","display:none;" );
			else
				customMenu.Attributes.Add( "style","display:block;" );
			
			foreach( Control ctrWrapper in customMenu.Controls )
			{
				foreach( Control ctr in ctrWrapper.Controls )
				{
					// The exact-type test skips controls derived from HyperLink.
					if( ctr.GetType() == typeof(System.Web.UI.WebControls.HyperLink) )
					{
						System.Web.UI.WebControls.HyperLink lnk = (System.Web.UI.WebControls.HyperLink) ctr ;
						// Only the link URL is lowercased before the search, so controlPath is
						// matched with its own casing.
						if( lnk.NavigateUrl.ToLower().IndexOf( controlPath.Replace( "ascx" , "aspx" ) ) > -1 )
						{
							lnk.BackColor = Color.Brown ;
							lnk.ForeColor = Color.White;
						}
					}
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
			this.ID = "custom" ;
			
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
}
}
