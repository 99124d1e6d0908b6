/*
 * Adds a keyword or edits an existing one, depending on whether user.CheckVariable accepts the
 * keyid query value. On the first request Page_Load checks the GPB "Add" or "Change" right for
 * that mode and labels Button1. In edit mode it also copies the stored name, url and alt into the
 * form and the row id into the hidden id field. Button1_OnClick repeats the right check, rejects a
 * name already held by another keyword, then inserts or updates; the update takes its id from the
 * hidden field, so it depends on the first request having filled it.
 */
namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	/// KeywordAdd 的摘要说明。
	/// </summary>
	public class KeywordAdd : basePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden id;
		protected System.Web.UI.WebControls.TextBox name;
		protected System.Web.UI.WebControls.TextBox url;
		protected System.Web.UI.WebControls.TextBox alt;		
    
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Button Button1;
    
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			InitPage();
			// On postback the form keeps its posted values and Button1_OnClick does the work, so
			// the checks and loading below run only once.
			if (this.Page.IsPostBack)
			{	
				return;				
			}
									
			if(!user.CheckVariable(Request.QueryString["keyid"]))
			{
				if(!power.GPB("Add"))
				{
					strError.Add(lang["sharePage","denyViewErrorInfo"]);
					return;
				}
				Button1.Text = " 添 加 ";				
			}
			else
			{
				if(!power.GPB("Change"))
				{
					strError.Add(lang["sharePage","denyViewErrorInfo"]);
					return;
				}
				Button1.Text = " 修 改 ";
        dp.CommandText = cmd["aKey","SELECT_INDEX"];
        dp.Parameter.Add("id", Request.QueryString["keyid"]);
        DataTable dt = dp.DataTableSQL();
        // A keyid with no matching row stops here with an error and leaves the form empty.
        if(dt.Rows.Count == 0)
        {
          strError.Add("您所操作的记录不存在！");
          return;
        }
        id.Value     = dt.Rows[0]["id"].ToString();
        name.Text    = dt.Rows[0]["name"].ToString();
        url.Text     = dt.Rows[0]["url"].ToString();
        alt.Text     = dt.Rows[0]["alt"].ToString();
        
        dt.Clear();
        dt.Dispose();
			  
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void InitPage()
		{
      label1.Visible = false;
		}
		

		protected void Button1_OnClick(Object sender,EventArgs e)
		{												
			// Checked again because a postback returns from Page_Load before its own checks.
			if(!power.GPB(user.CheckVariable(Request.QueryString["keyid"]) ? "Change" : "Add"))
			{
				strError.Add(lang["sharePage","denyViewErrorInfo"]);
				return;
			}
			if(!user.CheckVariable(Request.QueryString["keyid"]))
			{
				dp.CommandText = "SELECT COUNT(id) FROM [aKey] WHERE name = @name";
				dp.Parameter.Add("name", name.Text);
        // The count is compared with 1, so a name that already occurs once blocks the insert; for
        // example, "news" stored once gives the red "already exists" notice.
        if (dp.ScalarSQL() == 1)
        {
          label1.Text = "关键字“" + name.Text + "”已经存在，操作失败！";
          label1.ForeColor = Color.Red;
				  label1.Visible = true;
				  return;
        }
				dp.CommandText = cmd["aKey", "INSERT"];
        // The INSERT gets its own full parameter set, name included, separate from the one added
        // for the count query.
        dp.Parameter.Add("name", name.Text);
				dp.Parameter.Add("url", url.Text);
				dp.Parameter.Add("alt", alt.Text);
				
				// One affected row means success; any other count shows the failure notice.
				if (dp.NonQuerySQL() == 1)
				{
					label1.Text = "关键字添加成功！";
					label1.ForeColor = Color.BlueViolet;
				}
				else
				{
					label1.Text = "添加失败 ...";
					label1.ForeColor = Color.Red;
				}							
				label1.Visible = true;				
			}
			else
			{
        // Excluding the row's own id lets an edit keep its current name while still blocking a
        // name used by another keyword.
        dp.CommandText = "SELECT COUNT(id) FROM [aKey] WHERE name = @name AND id <> @id";
        dp.Parameter.Add("name", name.Text);
        dp.Parameter.Add("id", id.Value);
        if (dp.ScalarSQL() == 1)
        {
          label1.Text = "关键字“" + name.Text + "”已经存在，操作失败！";
          label1.ForeColor = Color.Red;
					label1.Visible = true;
				  return;
        }
				dp.CommandText = cmd["aKey","UPDATE"];
        dp.Parameter.Add("name", name.Text);
				dp.Parameter.Add("url", url.Text);
				dp.Parameter.Add("alt", alt.Text);        
				// id.Value was filled from the loaded row on the first request, not from the keyid
				// query value.
				dp.Parameter.Add("id", id.Value);
				
				if (dp.NonQuerySQL() == 1)
				{
					label1.Text = "关键字修改成功！";
					label1.ForeColor = Color.BlueViolet;
				}
				else
				{
					label1.Text = "修改失败 ...";
					label1.ForeColor = Color.Red;
				}						
				label1.Visible = true;
			}			
		}
	}
}
