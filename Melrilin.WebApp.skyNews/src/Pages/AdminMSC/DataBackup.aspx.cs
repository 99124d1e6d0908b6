/*
 * Copies the application's database file to a path the administrator enters. This is possible only
 * when the data type is OleDb, in which case the connection string is shown as the source path.
 * Page_Load records an error for other data types and for users without View permission who are
 * not admins. The submit handler is limited to admins and resolves both paths through
 * Function.GetRealFile.
 */
namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	using System;
	using System.Drawing;
	using System.Web.UI.WebControls;
	using Melrilin.Strings;
	using Melrilin.FSO;

	/// <summary>
	///		DataBackup 的摘要说明。
	/// </summary>
	public class DataBackup : basePage
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label label;
		protected System.Web.UI.WebControls.Label sourcePath;
		protected System.Web.UI.WebControls.TextBox directPath;
		protected System.Web.UI.WebControls.CheckBox overWrite;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (string.Compare(user.dataType, "OleDb", true) == 0)
			{
				this.sourcePath.Text = this.user.connectionString;
			}
			else
			{
				this.strError.Add("对不起，该操作只支持Access版本！");
			}
			if(!this.power.GPB("View") && !this.user.IsAdmin)
			{
				this.strError.Add("您无权执行 “" + this.lang.AppName + "” 操作，详情请与管理员联系！");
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
			if(!user.IsAdmin) return;
			string source = Function.GetRealFile(this.sourcePath.Text);
			string direct = Function.GetRealFile(this.directPath.Text);

			if(!FObject.IsExist(source, FsoMethod.File))
			{
				this.strError.Add("源数据库文件不存在！");
				return;
			}

			// An existing target file blocks the backup unless the overwrite box is ticked.
			if(FObject.IsExist(direct, FsoMethod.File) && !this.overWrite.Checked)
			{
				this.strError.Add("备份的目标文件“" + direct + "”已经存在！");
				return;
			}
			else
			{
				// A placeholder text file is written to the target path first, and then the source
				// is copied to that path.
				FObject.WriteFile(direct, "数据库备份临时文件");
				FObject.CopyFile(source, direct);
				
				this.label.Text = "数据库备份成功！！";		
				this.label.ForeColor = Color.BlueViolet;
				this.Panel1.Visible = false;
			}
		}
	}
}
