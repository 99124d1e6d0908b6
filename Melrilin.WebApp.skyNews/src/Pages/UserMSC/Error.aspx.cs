/*
 * Builds a friendly error list from the '§'-separated ErrString query value: strArray holds the
 * pieces, and err holds one HTML-encoded list item for each, in order. If CheckVariable rejects
 * the value, strArray is set to an empty array and err remains null.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// 此模块为友好的错误信息处理模块
/// </summary>
namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class Error : basePage
	{
		protected string[] strArray;
		protected string err;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(this.user.CheckVariable(this.Request.QueryString["ErrString"]))
			{
				//得到错误信息数组
				strArray=Melrilin.Strings.Function.SplitArray(this.Request.QueryString["ErrString"],'§');

				//错误信息数组，传入页面使用
				for(int i=0; i<strArray.Length; i++)
				{	
					err = err + "<li>" + HttpUtility.HtmlEncode(strArray[i]) + "</li>"  ;
				}
			}
			else
			{
				strArray=new string[0];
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
	}
}
