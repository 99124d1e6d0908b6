/*
 * Checks a remote update server for a newer release and installs its files. Submit_OnClick reads
 * the Information node of Update.cfg from the server typed into updateServer and compares its
 * version with the running one. If the versions differ, it shows the details in Panel2.
 * BeginUpdate_OnClick then downloads each listed file into a temporary folder named after the new
 * version and copies each one over its target inside the site. Both handlers set user.xfilePath
 * and user.xPath right before calling ConvertXmlToDataTable.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Melrilin.FSO ;
using Melrilin.Strings;
using Melrilin.WebApp.Utility ;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	public class Update : basePage
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.TextBox updateServer;
		protected System.Web.UI.WebControls.Label label;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button Submit1;
		protected System.Web.UI.WebControls.Button BeginUpdate;
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( ! user.IsAdmin )
			{
				strError.Add( "您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！" );
				return;
			}
			// Panel1 is shown on every load. The click handlers run after Load and call initPage
			// again, so each one picks the visible panel itself.
			initPage();
			Panel1.Visible = true ;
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
			Panel1.Visible = false ;
			Panel2.Visible = false ;
		}

		protected void Submit_OnClick(object sender, System.EventArgs e)
		{
			if( ! user.IsAdmin ) return;
			initPage();
			
			try
			{
				user.xfilePath = "http://" + updateServer.Text + "/" + productName + "/" + user.dataType + "/Update.cfg" ;
				user.xPath = "Update/Information";
				
				DataTable dt = user.ConvertXmlToDataTable();
				
				// Only a single Information row is handled; any other row count leaves both panels
				// hidden.
				if( dt.Rows.Count == 1 )
				{
					if( dt.Rows[0]["version"].ToString() == user.GetVersion
						)
					{
						this.Page.RegisterStartupScript("error","<script>alert('您当前的版本已经是最新，无须升级！');</script>");
						Panel1.Visible = true ;
					}
					else 
					{
						// These labels keep their text in view state across the next postback.
						// BeginUpdate_OnClick later uses Label2, the new version, to name the
						// temporary folder, and Label4 as its success text.
						Label1.Text = user.GetVersion ;
						Label2.Text = dt.Rows[0]["version"].ToString();
						Label3.Text = dt.Rows[0]["totalSize"].ToString()  ;
						Label4.Text = dt.Rows[0]["description"].ToString() ;
						Panel2.Visible = true ;
					}
				}
				
				dt.Clear();
				dt.Dispose();
			}
			catch(Exception ex)
			{
				// A message such as "(404) Not Found" places "404" past index 0, which selects the
				// missing-file message. Any other failure shows the raw message with a network
				// hint. Either branch shows Panel1 again.
				if( ex.Message.IndexOf("404") > 0 )
				{
					user.MessageShowBack("升级失败，找不到服务器上的升级文件。",this.Page ) ;
					Panel1.Visible = true ;
				}
				else 
				{
					user.MessageShowBack("" + ex.Message + "\n\n请确定您已经联网，或检查升级服务器的IP地址是否正确" , this.Page);
					Panel1.Visible = true ;
				}
			}	
		}

		protected void BeginUpdate_OnClick(object sender, System.EventArgs e)
		{
			if( ! user.IsAdmin ) return;
			initPage();
			// Label2 holds the version read by the earlier check, so this step depends on
			// Submit_OnClick having run first. The folder name is that version with ".upf"
			// appended.
			string path = Function.GetRealPath( Label2.Text + ".upf" );
			try
			{
				user.xfilePath = "http://" + updateServer.Text + "/" + productName + "/" + user.dataType + "/Update.cfg" ;
				user.xPath = "Update/download/file";
				
				// Each row is one file entry: @url is the download source and @rName is the path
				// passed to Server.MapPath as the copy target.
				DataTable dtFiles = user.ConvertXmlToDataTable() ;
				
				if( ! FObject.IsExist( path , FsoMethod.Folder ) )
				{
					FObject.Create( path , FsoMethod.Folder );
				}
				
				for ( int i = 0 ; i < dtFiles.Rows.Count ; i++ )
				{
					string serverUrl = dtFiles.Rows[i]["@url"].ToString();
					
					// Each download gets its own temporary name from the row index; for example,
					// row 2 becomes "temp_2.upf" in the folder.
					WebUtility.RemoteGetFile( serverUrl , path + "temp_" + i + ".upf" );
					
					// 升级文件只能写入站点目录之内
					string rFile = Server.MapPath( dtFiles.Rows[i]["@rName"].ToString() );
					// A target outside the application root throws, which aborts the loop into the
					// catch. Files copied by earlier rows stay in place.
					if( ! rFile.StartsWith( Request.PhysicalApplicationPath ) )
						throw new Exception( rFile );
					FObject.CopyFile( path + "temp_" + i + ".upf" , rFile ) ;
				}
				// 删除临时文件
				FObject.Delete( path , FsoMethod.Folder );
				
				dtFiles.Clear();
				dtFiles.Dispose();
				
				user.MessageShow("恭喜您，在线升级成功。建议您退出并重新登陆系统。",this.Page );
				label.Text = Label4.Text ;
				
				label.Visible = true ;
			}
			catch
			{
				// 删除临时文件
				if( FObject.IsExist( path , FsoMethod.Folder ) )
				{
					// The temporary folder is removed on failure too, but only if it was created.
					FObject.Delete( path , FsoMethod.Folder );
				}
				
				Panel1.Visible = true ;
				user.MessageShowBack("下载升级包时发生错误，升级失败。",this.Page ) ;
			}	
		}
}
}
