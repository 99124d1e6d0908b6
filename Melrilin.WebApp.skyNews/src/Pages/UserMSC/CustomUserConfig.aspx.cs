/*
 * Keeps per-browser interface preferences, a charset and a menu mode, in the UserCustomConfig
 * cookie. Page_Load requires Admin, reads both values with defaults, and on first load selects the
 * matching dropdown items. Button1_OnClick writes the selections back with a far-future expiry and
 * reloads the top window.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	/// <summary>
	/// CustomUserConfig 的摘要说明。
	/// </summary>
	public class CustomUserConfig : basePage
	{
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.DropDownList Language;
		protected System.Web.UI.WebControls.DropDownList CustomMenu;
		protected System.Web.UI.WebControls.Button Button1;
		/// <summary>
		/// Every read and write on this page goes through the UserCustomConfig cookie.
		/// </summary>
		protected Melrilin.WebApp.Utility.userCookie cookie = new Melrilin.WebApp.Utility.userCookie("UserCustomConfig");

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!power.GPB("Admin"))
			{
				strError.Add(lang["sharePage", "denyViewErrorInfo"]);
				return;
			}

			InitPage() ;

			string charset = cookie["charset"] ;
			string activeMenu = cookie["activeMenu"] ;

			// An empty or missing charset falls back to "gb2312" and an empty menu mode to
			// "false".
			if(!user.CheckVariable(charset))
				charset = "gb2312" ;

			if(!user.CheckVariable(activeMenu))
				activeMenu = "false" ;

			if(!Page.IsPostBack)
			{
				//显示字符集选项
				for(int i=0;i<Language.Items.Count;i++)
				{		
					// Selects only the item that matches; if the cookie holds an unknown value,
					// none is marked and the list shows its first entry.
					if(Language.Items[i].Value == charset)
						Language.Items[i].Selected = true ;
					else
						Language.Items[i].Selected = false ;
				}

				//显示操作界面使用方式
				for(int i=0;i<CustomMenu.Items.Count;i++)
				{		
					if(CustomMenu.Items[i].Value == activeMenu)
						CustomMenu.Items[i].Selected = true ;
					else
						CustomMenu.Items[i].Selected = false;
				}
			}
		}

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
		private void InitPage()
		{
			label1.Visible = false ;
		}

		protected void Button1_OnClick(object sender, System.EventArgs e)
		{
			// DateTime.MaxValue as the expiry keeps the preferences until the cookie is removed.
			this.cookie.CookieExpires = System.DateTime.MaxValue ; 			//用户配置保存方式:永久保存
			cookie.Add("activeMenu",this.CustomMenu.SelectedValue) ;
			cookie.Add("charset",this.Language.SelectedValue) ;
			// The script reloads the top frame at the same URL, so the new settings take effect
			// across the whole frameset.
			this.user.MessageShow("设置成功！","top.location.href='"+base.Request.RawUrl+"';");
		}
	}
}
