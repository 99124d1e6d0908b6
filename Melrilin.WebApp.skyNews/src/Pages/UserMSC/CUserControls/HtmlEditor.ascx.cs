/*
 * Renders a browser-based rich text editor and carries its content across postbacks. Render writes
 * a script block that fills a global config object from the control's properties. After that it
 * writes a hidden field holding the HTML-encoded Value, an empty companion field and an iframe
 * that loads the editor page, all keyed by one id taken from UniqueID. On postback, Page_Load
 * reads the two posted fields under that same id into view state. Where they are not already set,
 * it also copies them into Value and Text.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Melrilin.Strings;
using Melrilin.WebApp.Utility;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls
{
	public class HtmlEditor : baseUserControl
	{
		private EditorMode _MenuStatus;
		private string _Value;
		private string _Text = string.Empty;
		private string _CssPath;
		private string _UploadPath;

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
			this.Init += new EventHandler( this.Page_Init );
		}
		#endregion

		private void Page_Init(object sender, System.EventArgs e)
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The id is the second element SplitArray returns for UniqueID split on '$'. Render
			// uses the same expression, so the posted field names match the ones it wrote.
			string id = Function.SplitArray( this.UniqueID , '$' )[1] ;
			
			if( Page.IsPostBack )
			{
				// Both posted values are copied into view state on every postback.
				ViewState["HtmlEditor_Value"] = Request.Form[ id ];
				ViewState["HtmlEditor_Text"] = Request.Form[ id + "_Text"];
				
				// Value is filled from the form only while it is still null, so a value the page
				// assigned earlier in the request is kept.
				if( object.Equals( Value , null ) )
				{
					Value = ViewState["HtmlEditor_Value"].ToString();
				}
				
				// _Text is filled from the posted _Text field only when user.CheckVariable rejects
				// its current value.
				if( !user.CheckVariable( _Text ) )
				{
					_Text = ViewState["HtmlEditor_Text"].ToString();
				}
			}
		}
		public EditorMode MenuStatus
		{
			get
			{
				return _MenuStatus;
			}
			set
			{
				_MenuStatus = value;
			}
		}
		public string Value
		{
			get
			{
				return _Value;
			}
			set
			{
				_Value = value;
			}
		}
		/// <summary>
		/// Text has no setter; it only gets a value from the posted companion field in Page_Load.
		/// </summary>
		public string Text
		{
			get 
			{ 
				return _Text; 
			}
		}

		public string CssPath
		{
			get
			{
				return _CssPath ;
			}
			set
			{
				_CssPath = value ;
			}
		}

		public string UploadPath
		{
			get
			{
				return _UploadPath ;
			}
			set 
			{
				_UploadPath = value ;
			}
		}

		protected override void Render(  HtmlTextWriter output  ) 
		{
			string id = Function.SplitArray( this.UniqueID , '$' )[1] ;
			
			string editorSiteFile = "/skyNews/DralatiaEditor/Editor.html?id=" + id ;
			
			output.Write( @"
<!-- 编辑器控件 BEGIN (Dralatia Studio.) -->
" ) ;

			output.Write( @"<script language=""javascript"" type=""text/javascript"">
var config = new Object() ;
" ) ;
			// MenuStatus is an EditorMode value, written here through its string form.
			output.Write( "config.MenuStatus = \"" + MenuStatus + "\";\r\n" ) ;
			
			output.Write( "config.CssPath = \"" + CssPath + "\" ;\r\n" ) ;

			output.Write( "config.UploadPath = \"" + UploadPath + "\" ;\r\n" ) ;
			
			output.Write( "config.Version = \"1.1.0\" ;\r\n" ) ;

			output.Write( "config.ReleaseDate = \"2004-05-20\" ;\r\n" ) ;

			output.Write( "config.License = \"Dralatia Studio.\" ;\r\n" );

			// 界面方案
			output.Write("config.StyleName = \"standard_blue\";\r\n");//standard_blue standard_red
			// 界面框架
			output.Write("config.StyleEditorHeader = \"\" ;\r\n");
			output.Write("config.StyleMenuHeader = \"<head><link href='Style/MenuArea.css' type='text/css' rel='stylesheet'></head><body scroll='no' onConTextMenu='event.returnValue=false;'>\";\r\n"); 
			// 界面样式
			output.Write( "config.StyleDir = \"standard\";\r\n");//flat  standard
			// 图标文件存放目录
			output.Write( "config.SysImage = \"/skyNews/DralatiaEditor/Image\";\r\n" );			
			// 编辑器初始化状态：EDIT/SOURCE
			output.Write( "config.InitMode = \"EDIT\";\r\n") ;

			output.Write( "config.AutoDetectPasteFromWord = true;\r\n" ) ;

			output.Write( @"</script>
" ) ;

			// base.Render emits the control's own child markup between the config script and the
			// hidden fields, so the config object is defined before anything that follows.
			base.Render( output );

			// The field is named by id so Page_Load can read it back; Value is HTML-encoded so it
			// stays inside the value attribute.
			output.Write( "<INPUT type=\"hidden\" name=\"" + id + "\" value=\"" + Server.HtmlEncode( Value ) + "\">\r\n" );
			// The companion id_Text field is always written empty here; its posted value is what
			// Page_Load stores as Text.
			output.Write( "<INPUT type=\"hidden\" name=\"" + id + "_Text\" value=\"\">\r\n" );
			// The editor page receives the same id through its query string; this Write overload
			// fills {0} with editorSiteFile.
			output.Write( @"<IFRAME ID=""DralatiaEditor1"" src=""{0}"" frameborder=""0"" scrolling=""no"" width=""100%"" height=""100%""></IFRAME>
" , editorSiteFile ) ;
			output.Write( @"<!-- 编辑器控件 END (Dralatia Studio.) -->
" ) ;

		}
}
}
