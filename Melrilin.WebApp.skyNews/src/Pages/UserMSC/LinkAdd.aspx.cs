/*
 * Adds a link or edits one, depending on whether user.CheckVariable accepts the linkid query
 * value. The first request fills linkSort from every aLinkSort row, with name as text and id as
 * value; in edit mode it then loads the link's fields and selects its sort and index flag. The GPB
 * "Add" or "Change" check and the button label run on every request, postbacks included.
 * Button1_OnClick sends the same fields for insert and update, plus the current user.userID and
 * inIndex as 1 or 0, and only the update adds the row id from the hidden field.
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
	/// LinkAdd 的摘要说明。
	/// </summary>
	public class LinkAdd : basePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden id;
		protected System.Web.UI.WebControls.TextBox linkName;
		protected System.Web.UI.WebControls.TextBox linkUrl;
		protected System.Web.UI.WebControls.TextBox linkLogo;
		protected System.Web.UI.WebControls.TextBox linkRemark;
		protected System.Web.UI.WebControls.DropDownList linkSort;
		protected System.Web.UI.WebControls.CheckBox linkInIndex;		
    
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Button Button1;

		private void Page_Load(object sender, System.EventArgs e)
		{			
			InitPage();
			
			// The sort list is filled first, because edit mode below looks up the link's sortID
			// among these items.
			if(!this.Page.IsPostBack)
			{
	
				dp.CommandText = this.cmd["aLinkSort", "SELECT_ALL"];           
				DataTable dt = dp.DataTableSQL();
				for ( int i = 0; i < dt.Rows.Count; i++ )
				{
					linkSort.Items.Add(new ListItem(dt.Rows[i]["name"].ToString(), dt.Rows[i]["id"].ToString()));                   
				}
				dt.Clear();
				dt.Dispose();

			}
									
			// This check runs before any IsPostBack test, so a postback without the right also
			// stops here, and Button1_OnClick checks again on its own.
			if(!user.CheckVariable(Request.QueryString["linkid"]))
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
				if(!this.Page.IsPostBack)
				{
					dp.CommandText = cmd["aLink","SELECT_INDEX"];
					dp.Parameter.Add("id", Request.QueryString["linkid"]);
					DataTable dt = dp.DataTableSQL();
					// A linkid with no row shows an error and leaves the form empty apart from the
					// sort list.
					if(dt.Rows.Count == 0)
					{
						strError.Add("您所操作的记录不存在！");
						return;
					}
					id.Value     = dt.Rows[0]["id"].ToString();
					linkName.Text    = dt.Rows[0]["name"].ToString();
					linkUrl.Text     = dt.Rows[0]["url"].ToString();
					linkLogo.Text    = dt.Rows[0]["logo"].ToString();
					linkRemark.Text    = dt.Rows[0]["remark"].ToString();
					// Selects the sort whose value text equals the link's sortID; for example,
					// sortID 3 selects the item with value "3". A sortID not present among the
					// aLinkSort rows leaves no item marked selected.
					for (int i=0; i < linkSort.Items.Count; i++)
					{
						if (linkSort.Items[i].Value == dt.Rows[0]["sortID"].ToString())
						{
							linkSort.Items[i].Selected = true;
						}
						else
						{
							linkSort.Items[i].Selected = false;
						}
					}
            // Only the text "1" checks the box; any other stored value leaves it as it was.
            if (dt.Rows[0]["inIndex"].ToString() == "1")
            {
              linkInIndex.Checked = true;
            }

            dt.Clear();
            dt.Dispose();
				}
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
			// A failed right check returns without any notice.
			if(!power.GPB(user.CheckVariable(Request.QueryString["linkid"]) ? "Change" : "Add")) return;
			if(!user.CheckVariable(Request.QueryString["linkid"]))
			{
				dp.CommandText = cmd["aLink", "INSERT"];
				dp.Parameter.Add("name", linkName.Text);
				dp.Parameter.Add("url", linkUrl.Text);
				dp.Parameter.Add("remark", linkRemark.Text);
				dp.Parameter.Add("logo", linkLogo.Text);
				dp.Parameter.Add("userid", user.userID);
				// SelectedValue is the aLinkSort id placed in each item's value on the first
				// request.
				dp.Parameter.Add("sortID", linkSort.SelectedValue);
        // The checkbox is stored as 1 or 0, matching the "1" the edit load compares against.
        dp.Parameter.Add("inIndex", linkInIndex.Checked ? 1 : 0); 
				
				if (dp.NonQuerySQL() == 1)
				{
					label1.Text = "友情链接添加成功！";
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
				dp.CommandText = cmd["aLink","UPDATE"];
				dp.Parameter.Add("name", linkName.Text);
				dp.Parameter.Add("url", linkUrl.Text);
				dp.Parameter.Add("remark", linkRemark.Text);
				dp.Parameter.Add("logo", linkLogo.Text);
				dp.Parameter.Add("userid", user.userID);
				dp.Parameter.Add("sortID", linkSort.SelectedValue);
        dp.Parameter.Add("inIndex", linkInIndex.Checked ? 1 : 0);
				// The row id comes from the hidden field filled when the link was loaded, not
				// directly from linkid.
				dp.Parameter.Add("id", id.Value);
				
				// Exactly one affected row counts as success; any other count shows the failure
				// notice.
				if (dp.NonQuerySQL() == 1)
				{
					label1.Text = "友情链接修改成功！";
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
