/*
 * Gives administrators a guestbook screen with two modes, chosen by the id query value. Without
 * id, every request, postbacks included, re-counts the messages and binds one page of them to
 * DataGrid1 with a pager line, and Delete_OnClick removes the rows whose ids arrive in the chk
 * form field. With id, the list stays hidden and the reply panel shows the message title, its
 * stored reply and its display flag, which Submit_OnClick writes back. Each entry point repeats
 * the GPB "Admin" check and starts from InitPage, which hides every output control so each path
 * re-shows only what it fills.
 */
namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	/// GuestbookAdmin 的摘要说明。
	/// </summary>
	public class GuestbookAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label searchLabel;	
    
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label pageLabel;
    protected System.Web.UI.WebControls.Panel Replay;
    protected System.Web.UI.WebControls.Label Title;
    protected System.Web.UI.WebControls.TextBox ReplayContent;
    protected System.Web.UI.WebControls.RadioButtonList isDisplay;
    
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!power.GPB("Admin"))
			{
				strError.Add(lang["sharePage","denyViewErrorInfo"]);
        return; 
			}
			
      InitPage();			
			
      // An absent or empty id both mean list mode; any other value, numeric or not, opens the
      // reply panel.
      if (!Object.Equals(Request.QueryString["id"], null) && !Object.Equals(Request.QueryString["id"], ""))
      {
        Replay.Visible = true;
        // The fields are filled only on the first request, so a postback keeps what was typed into
        // ReplayContent and chosen in isDisplay.
        if (!this.Page.IsPostBack)
        {
          dp.CommandText = cmd["Guestbook","SELECT_INDEX"];
          dp.Parameter.Add("id", Request.QueryString["id"]);
          DataTable dt = dp.DataTableSQL();
          // If no row or more than one row matches, title, reply and radio selection stay blank.
          if ( dt.Rows.Count == 1 )
          {
             Title.Text = dt.Rows[0]["title"].ToString();
             ReplayContent.Text = dt.Rows[0]["replay"].ToString();
             // Selects the radio item whose Value text equals the stored isdisplay value; for
             // example, a stored 1 selects the item with Value "1". If no item matches, none is
             // selected.
             for (int i=0; i < isDisplay.Items.Count; i++)
             {
               if (isDisplay.Items[i].Value == dt.Rows[0]["isdisplay"].ToString())
               {
                 isDisplay.Items[i].Selected = true;
               }
               else
               {
                 isDisplay.Items[i].Selected = false;
               }
             }
          }
          dt.Clear();
          dt.Dispose();
        }
      }
      else{
			  // This also runs on postbacks, so the grid is already bound before Delete_OnClick or
			  // Submit_OnClick fire.
			  BindData();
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
      pageLabel.Visible = false;
      DataGrid1.Visible = false;
      Replay.Visible = false;
		}
		
    private void BindData()
    {
      // Only an absent or empty type leads to the grid; any other type value leaves the page
      // without a list.
      if (Object.Equals(Request.QueryString["type"], null) || Object.Equals(Request.QueryString["type"], ""))
      {
			  GridBind();
      }
    }
		
		private void GridBind()
    {		 
			dp.CommandText = cmd["Guestbook", "COUNT"];
			bind.totalRecord = dp.ScalarSQL();
			// A zero count shows a red notice in place of the grid and pager.
			if (bind.totalRecord == 0)
			{
				label1.Text = "还没有任何留言信息";
				label1.ForeColor = Color.Red;
				label1.Visible = true;
			}
			else
			{
				dp.CommandText = cmd["Guestbook","SELECT"];
				bind.BindInfo_SplitPageDataGrid(DataGrid1,dp,"");
				pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/GuestbookAdmin.aspx?");
				pageLabel.Visible = true;
			}	
    }

		protected void DataGrid1_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{

		}

		protected void Delete_OnClick(Object sender,EventArgs e)
		{
			if(!power.GPB("Admin")) return;
			if (Object.Equals(Request.Form["chk"], null) || Object.Equals(Request.Form["chk"], ""))
			{
        label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = Color.Red;
			
			}
			else
			{
				string chk = Request.Form["chk"].ToString();
				int rows = 0;
				// chk must be digit runs separated by commas, with spaces allowed around the
				// commas (for example "3, 7,12"), before it is formatted into the DELETE text.
				// Anything else, such as "3;7", skips the command, leaves rows at 0 and shows the
				// failure notice.
				if (Regex.IsMatch(chk, @"^\d+(\s*,\s*\d+)*$"))
				{
					dp.CommandText = String.Format(cmd["Guestbook","DELETE"],chk);
					rows = dp.NonQuerySQL();
				}
				if (rows > 0)
				{
					label1.Text = rows.ToString() + "条记录删除成功！";
					label1.ForeColor = Color.BlueViolet;
					// Rebinds after the delete so the grid and count match the remaining rows.
					BindData();
				}
				else
				{
					label1.Text = "删除失败 ...";
					label1.ForeColor = Color.Red;
				}
			}
      // Set after both branches, so whichever message was chosen is shown.
      label1.Visible = true;
		}
    
    protected void Submit_OnClick(Object sender,EventArgs e)
    {
      if(!power.GPB("Admin")) return;
      // Page_Load has already made the reply panel visible for this id; InitPage hides it again,
      // so after saving only the notice and the list remain.
      InitPage();      
      dp.CommandText = "UPDATE [Guestbook] SET replay = @replay, isdisplay = @isdisplay WHERE id = @id";
      dp.Parameter.Add("replay", ReplayContent.Text);
      dp.Parameter.Add("isdisplay", isDisplay.SelectedValue);
      // The row id is read from the query string again, not from a form field.
      dp.Parameter.Add("id", Request.QueryString["id"]);
      // Exactly one updated row counts as success; any other count shows the red failure notice.
      if(dp.NonQuerySQL() == 1)
      {
        label1.Text = "回复留言成功！";
        label1.ForeColor = Color.BlueViolet;
        BindData();
      }else{
        label1.Text = "回复留言失败";
        label1.ForeColor = Color.Red;
      }
      label1.Visible = true;
      GridBind();
    }

		protected void DataGrid1_ItemCreated(System.Object sender,System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header, footer and pager items have ItemIndex -1, so only data rows get the hover
			// swap between tdbg-dark and tdbg.
			if (e.Item.ItemIndex >= 0)
      {
        e.Item.Attributes.Add("onmouseover",@"this.className='tdbg-dark';");
        e.Item.Attributes.Add("onmouseout",@"this.className='tdbg';");
      }
		}

	}
}
