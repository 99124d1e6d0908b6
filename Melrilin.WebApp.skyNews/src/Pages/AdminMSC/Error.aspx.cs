/*
 * Turns the ErrString query value into messages for the page. The value is split on '§' into
 * strArray, and err collects one HTML-encoded <li> per message. When CheckVariable rejects the
 * value, strArray is an empty array and err stays null.
 */
namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	using System;
	using Melrilin.Strings;

	/// <summary>
	///		Error 的摘要说明。
	/// </summary>
	public class Error : basePage
	{
		protected string[] strArray;
        protected string err;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (user.CheckVariable(Request.QueryString["ErrString"]))
			{
				strArray = Function.SplitArray(Request.QueryString["ErrString"], '§');
				for (int i = 0; i < strArray.Length; i++)
				{
					// Encoding keeps markup in the query from being rendered.
					err += "<li>" + Server.HtmlEncode(strArray[i]) + "</li>";
				}
			}
            else
            {
                strArray = new string[0];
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
	}
}
