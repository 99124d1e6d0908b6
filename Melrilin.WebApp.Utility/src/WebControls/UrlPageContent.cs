/*
 * A Panel web control that, on every load, fills a content string with HTML taken from a local
 * file, a downloaded URL, or a downloaded URL cached in a local file, then writes that text raw
 * inside the panel's own tags between two marker comments. UrlType picks the source, and TimeSpan
 * sets how many minutes the cached file stays fresh. Missing paths and most read or download
 * failures become HTML comments in the output, not exceptions. A separate designer class shows
 * fixed placeholder text on the design surface.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Text;
using System.IO;

using Melrilin.FSO;
using Melrilin.Strings;

namespace Melrilin.WebApp.Utility.WebControls
{
	[DefaultProperty("Url")]
	[Designer(typeof(UrlPageContentDesigner))]
	[ParseChildren(false), PersistChildren(false), ToolboxData("<{0}:UrlPageContent runat=server></{0}:UrlPageContent>")]
	public class UrlPageContent : Panel
	{
		string _InternetUrl = string.Empty;
		string _LocalUrl = string.Empty;
		UrlType _UrlType = UrlType.Local;
		/// <summary>
		/// Empty until CreateUrlContent runs in OnLoad; rendering writes whatever it holds.
		/// </summary>
		string _Content = string.Empty;
		/// <summary>
		/// -1 means the cached file is never refreshed; any other value is the minimum age in
		/// minutes before a fresh download, so 0 downloads on every load.
		/// </summary>
		int _TimeSpan = -1;

		#region 属性

		/// <summary>
		/// 要获取 Html 内容的文件路径
		/// </summary>
		[Category("自定义"),
		DefaultValue(""),
		Bindable(true),
		Description("要获取 Html 内容的文件路径")]
		public string InternetUrl
		{
			get { return _InternetUrl ;}
			set { _InternetUrl = value;}
		}

		/// <summary>
		/// 要获取 Html 内容的文件路径
		/// </summary>
		[Category("自定义"),
		DefaultValue(""),
		Bindable(true),
		Description("要获取 Html 内容的文件路径")]
		public string LocalUrl
		{
			get { return _LocalUrl ;}
			set { _LocalUrl = value;}
		}

		/// <summary>
		/// 要获取文件路径及方式类型
		/// </summary>
		[Category("自定义"),
		DefaultValue("Local"),
		Bindable(true),
		Description("要获取文件路径及方式类型")]
		public UrlType UrlType
		{
			get { return _UrlType ;}
			set { _UrlType = value;}
		}

		/// <summary>
		/// 自动更新的时间间隔，单位 分钟
		/// </summary>
		[Category("自定义"),
		DefaultValue("Local"),
		Bindable(true),
		Description("自动更新的时间间隔，单位 分钟")]
		public int TimeSpan
		{
			get { return _TimeSpan ;}
			set { _TimeSpan = value;}
		}

		#endregion

		/// <summary>
		/// 创建 Html 内容
		/// </summary>
		void CreateUrlContent()
		{
			// No default case, so an unlisted UrlType value leaves _Content empty.
			switch (this.UrlType)
			{
				case UrlType.Local :
					if ( Function.CheckVariable(LocalUrl) )
					{
						try
						{
							string sFileName = Function.GetRealFile(LocalUrl);
							_Content = FObject.ReadFile(sFileName);
						}
						catch
						{
							// The exception is swallowed and the path is echoed into the page as
							// an HTML comment.
							_Content = "<!-- 读取本地文件 “" + LocalUrl + "” 出错 -->";
						}
					}
					else
						_Content = "<!-- 未指定本地路径 -->";
					break;
				case UrlType.Internet :
					if ( Function.CheckVariable(InternetUrl) )
					{
						try
						{
							_Content = WebUtility.LoadPageContent( InternetUrl );
						}
						catch
						{
							_Content = "<!-- 获取 Internet 文件 “" + InternetUrl + "” 出错 -->";
						}
					}
					else
						_Content = "<!-- 未指定 Internet 路径 -->";
					break;
				case UrlType.InternetToLocal :
					// Resolved before the checks because both branches below use it, one to read
					// the cache and one to create it.
					string sFile = Function.GetRealFile(LocalUrl);
					//如果已经设置本地文件，则根据设置结果决定
					if ( Function.CheckVariable(LocalUrl) && FObject.IsExist(sFile, FsoMethod.File ))
					{
						//如果获取内容时不自动更新，则读取本地内容
						if ( TimeSpan == -1 )
							_Content = FObject.ReadFile(sFile);
						else
						{
							//文件修改时间
							FileInfo fi = new FileInfo(sFile);
							DateTime dt = fi.LastWriteTime;
							// Example: with TimeSpan 30 and a file last written 45 minutes ago, 45
							// >= 30, so the URL is fetched again; at 10 minutes the local copy is
							// read.
							if ( (DateTime.Now - dt).TotalMinutes >= TimeSpan )
							{
								try
								{
									_Content = WebUtility.LoadPageContent( InternetUrl );
									// Rewriting the file resets its LastWriteTime, so later loads
									// within TimeSpan read locally.
									FObject.WriteFile( sFile, _Content );
								}
								catch
								{
									_Content = "<!-- 获取 Internet 文件 “" + InternetUrl + "” 为本地文件 “" + LocalUrl + "” 时出错 -->";
								}
							}
							else
								_Content = FObject.ReadFile(sFile);
						}					
					}
					//如果没有设置本地文件，而设置了链接文件，就读取链接内容
					else
						if ( Function.CheckVariable(InternetUrl) )
						{
							try
							{
								_Content = WebUtility.LoadPageContent( InternetUrl );
								//并将文件写入本地文件
								FObject.WriteFile( sFile, _Content );
							}
							catch
							{
								_Content = "<!-- 获取 Internet 文件 “" + InternetUrl + "” 为本地文件 “" + LocalUrl + "” 时出错 -->";
							}
						}
						else
							_Content = "<!-- 执行 “InternetToLocal” 时出现未知错误-->";
					break;
			}
		}

		#region Render 事件操作

		protected override void OnLoad(EventArgs e)
		{
			// Runs on every load, so each request reads the file or hits the network.
			CreateUrlContent();
			base.OnLoad(e);
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			base.RenderBeginTag (writer);
			// The marker comes after the panel's opening tag, so the fetched HTML sits inside the
			// panel element.
			writer.WriteLine("<!-- 获取文件内容开始 -->");
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents (writer);
			// Child controls render first, then _Content is written as is, without HTML encoding.
			writer.WriteLine(_Content);
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
			// Closing marker goes before the end tag to mirror RenderBeginTag.
			writer.WriteLine("<!-- 获取文件内容结束 -->");
			base.RenderEndTag (writer);		
		}
		#endregion
	}


	public enum UrlType
	{
		Internet,Local,InternetToLocal
	}

	#region Designer

	public class UrlPageContentDesigner : PanelDesigner
	{
		string strStyle ;
		public UrlPageContentDesigner() : base()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<table width=\"{0}\" height=\"{1}\" ");
			sb.Append("style=\"margin:0 0 0 0; background-position: left top; background-image: url({4}); background-repeat: repeat-x; border-top:2 groove ThreeDHighlight; border-left:2 groove ThreeDHighlight; border-right:2 groove ThreeDLightShadow; border-bottom:2 groove ThreeDLightShadow; background-color:#CDDDEC; color: #333333;\" ");
			sb.Append("<tr>");
			sb.Append("<td width=\"100%\" height=\"40\" valign=\"top\"><IMG onload=\"LoadText()\" onmousemove=\"return false\" id=\"Header1_IMG1\" height=\"30\" src=\"{3}\" width=\"116\" border=\"0\"></td>");
			sb.Append("<td width=\"1\" valign=\"top\" align=right style=\"PADDING-RIGHT:3pt;PADDING-LEFT:3pt;FONT-SIZE:8pt;PADDING-BOTTOM:3pt;COLOR:#cccccc;\"><font style=\"FONT-SIZE:8pt;CURSOR:hand;COLOR:#cccccc;\" onmouseover=\"this.name=this.className; this.className='HoverCloseCss'\" onmouseout=\"this.className=this.name\" onclick=\"parent.stopMoving(); parent.oPopup.hide()\"  style=\"font-family:webdings\" valign=top>r</font></td>");
			sb.Append("</tr><tr>");
			sb.Append("<td colspan=\"2\" id=\"msg\" valign=\"top\" align=\"center\" style=\"PADDING-RIGHT:5pt; PADDING-LEFT:5pt; PADDING-BOTTOM:5pt; PADDING-TOP:5pt; font-size:11px\">{2}</td>");
			sb.Append("</tr></table>");
			
			strStyle = sb.ToString();
			ReadOnly = true;
		}

		public override string GetDesignTimeHtml()
		{	
			// The design surface shows the control ID in brackets with fixed text, not fetched
			// content.
			return "[" + this.ID + "=还没有设计UI]";
		}


		public override bool AllowResize
		{
			get
			{
				// Lets the panel be resized on the design surface.
				return true;
			}
		}
	}

	#endregion
}
