/*
 * Encrypts or decrypts the text in beforeString with the user's KeyValue and PrivateKeyFilePath
 * and puts the result in afterString. Page_Load records an error for non-admins, and both buttons
 * also return early for them.
 */
namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	using System;
	using System.Web.UI.WebControls;
	using Melrilin.Strings;

	/// <summary>
	///		EncryptSQLString 的摘要说明。
	/// </summary>
	public class EncryptSQLString : basePage
	{
		protected System.Web.UI.WebControls.DropDownList dbtype;
		protected System.Web.UI.WebControls.TextBox beforeString;
		protected System.Web.UI.WebControls.TextBox afterString;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.user.IsAdmin)
			{
				this.strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！");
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

		protected void Encrypt_OnClick(object sender, System.EventArgs e)
		{
            if (!user.IsAdmin) return;
            string before = this.beforeString.Text;
            this.afterString.Text = Config.EncryptString(before, user.KeyValue, user.PrivateKeyFilePath);
		}

        protected void Decrypt_OnClick(object sender, System.EventArgs e)
        {
            if (!user.IsAdmin) return;
            string before = this.beforeString.Text;
            // The two key arguments are passed in the opposite order from Encrypt_OnClick: the
            // file path comes before KeyValue.
            this.afterString.Text = Config.DecryptString(before, user.PrivateKeyFilePath, user.KeyValue);
        }      
	}
}
