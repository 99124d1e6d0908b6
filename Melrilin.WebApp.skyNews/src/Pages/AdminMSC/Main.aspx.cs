/*
 * Admin console shell that serves either the outer frameset or one of its frames, chosen by the
 * Action query value. Page_Load always hides the Left1, Top1 and Welcome1 user controls first.
 * Left, Top and Welcome then each reveal just their own control. Any other value, including none,
 * writes a hand-built frameset whose frames load Main.aspx with those Action values, plus
 * SysConfig.aspx. That document is written directly and the response ended.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

using Melrilin.FSO;
using Melrilin.AdoProvider;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	/// <summary>
	/// Main 的摘要说明。
	/// </summary>
	public class Main : basePage
	{
		
		/// <summary>
		/// Buffers the frameset HTML built in LoadMain before it is written in one call.
		/// </summary>
		private StringBuilder sb = new StringBuilder();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			InitPage();
			switch(Request.QueryString["Action"])
			{ 
				case "Left":
					LoadLeft();
					return;
				case "Top":
					LoadTop();
					return;
				case "Welcome":
					LoadWelcome();
					return;
				default:
					LoadMain();
					return;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		/// <summary>
		/// 初始化页面
		/// </summary>
		private void InitPage()
		{
			// Hiding all three first means at most one of these controls shows per request, and
			// none when the frameset is served.
			Control uc = GetUserControlObject("Left1");
			uc.Visible = false;
			uc = GetUserControlObject("Top1");
			uc.Visible = false;
			uc = GetUserControlObject("Welcome1");
			uc.Visible = false;
		}

		/// <summary>
		/// 初始化左边列表
		/// </summary>
		private void LoadLeft()
		{
			Control uc = GetUserControlObject("Left1");
			uc.Visible = true;
		}

		/// <summary>
		/// 初始化右边上面
		/// </summary>
		private void LoadTop()
		{
			Control uc = GetUserControlObject("Top1");
			uc.Visible = true;
		}

		/// <summary>
		/// 初始化右边下面
		/// </summary>
		private void LoadWelcome()
		{
			Control uc = GetUserControlObject("Welcome1");
			uc.Visible = true;
		}

		private void LoadMain()
		{
			sb.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\" >\r\n");
			sb.Append("<html>\r\n<head>\r\n<title>"+config["siteName"]+" -=> 管理控制台</title>\r\n");
			sb.Append("<meta http-equiv=\"Content-Type\" content=\"text/html;\" charset=\"gb2312\">\r\n");
			sb.Append("<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">\r\n");
			sb.Append("</head>\r\n");
			sb.Append("<script language=\"javascript\">\r\n");
			// Client script sends the top window to the index whenever this page loads inside a
			// frame; only a top-level load writes the frameset.
			sb.Append("if(location.href != top.location.href) top.location.href=\""+basePath+"Index.aspx\";\r\n");
			sb.Append("else{\r\n");
			// Layout: a 180-pixel left column, and on the right a 38-pixel top bar, the main area,
			// and a zero-height row that loads SysConfig.aspx out of sight.
			sb.Append("\tdocument.writeln('<frameset id=\"frameIndex\" framespacing=\"0\" border=\"false\" cols=\"180,*\" frameborder=\"0\" scrolling=\"yes\">');\r\n");
			sb.Append("\tdocument.writeln('\t<frame name=\"leftframe\"  scrolling=\"no\" marginwidth=\"0\" marginheight=\"0\" src=\""+basePath+"Admin/Main.aspx?Action=Left\" noresize>');\r\n");
			sb.Append("\tdocument.writeln('\t<frameset id=\"frameRight\" framespacing=\"0\" border=\"false\" rows=\"38,*,0\" frameborder=\"0\" scrolling=\"yes\">');\r\n");
			sb.Append("\tdocument.writeln('\t\t<frame name=\"topframe\" scrolling=\"no\" src=\""+basePath+"Admin/Main.aspx?Action=Top\" noresize>');\r\n");
			sb.Append("\tdocument.writeln('\t\t<frame name=\"rightframe\" scrolling=\"yes\" src=\""+basePath+"Admin/Main.aspx?Action=Welcome\">');\r\n");
			sb.Append("\tdocument.writeln('\t\t<frame name=\"refreshframe\" scrolling=\"yes\" src=\""+basePath+"Admin/SysConfig.aspx\">');\r\n");
			sb.Append("\tdocument.writeln('\t</frameset>');\r\n\tdocument.writeln('</frameset>');\r\n");
			sb.Append("}\r\n</script>\r\n");
			sb.Append("<noframes>\r\n<body>\r\n");
			sb.Append("<p>该页面使用了框架，但是你使用的浏览器不支持框架！ 建议您使用IE浏览器</p>\r\n");
			sb.Append("<p>This page uses frames, but your browser doesn't support them. Suggest you to use IE browser.</p>\r\n");
			sb.Append("</noframes>\r\n</body>\r\n</html>\r\n");
			// Response.End stops processing here, so the page's control tree is not rendered after
			// the hand-written document.
			Response.Write(sb.ToString());
			Response.End();

		}

	}
}
