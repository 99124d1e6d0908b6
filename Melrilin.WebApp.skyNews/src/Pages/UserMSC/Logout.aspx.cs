/*
 * Ends the current session through user.CloseSession, then fills strDirectUrl in order with a
 * success message, the home page URL and an anchor to that URL.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Melrilin.WebApp.skyNews;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class Logout : basePage
	{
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
			user.CloseSession();
			// The same URL serves as both the redirect target and the link text.
			string returnUrl = "/skyNews/Index.aspx";
				strDirectUrl.Add("退出成功。");
				strDirectUrl.Add(returnUrl);
				strDirectUrl.Add("<a href=\"" + returnUrl + "\">" + returnUrl + "</a>");
		}
	}
}
