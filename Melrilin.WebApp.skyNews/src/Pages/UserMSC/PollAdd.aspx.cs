/*
 * Adds a poll or edits one, depending on whether the "pollid" query value passes
 * user.CheckVariable. That same test picks the "Change" or "Add" permission and the INSERT or
 * UPDATE command. On the first load in edit mode, the row is read and fills the title, the items
 * and the three choice lists. The row id is kept in the hidden id field, which the update later
 * uses as its key. Poll items are stored joined by "|" and edited one per line.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Melrilin.WebApp.skyNews;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class PollAdd : basePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden id;
		protected System.Web.UI.WebControls.TextBox title;
		protected System.Web.UI.WebControls.TextBox items;
		protected System.Web.UI.WebControls.RadioButtonList multiple;
		protected System.Web.UI.WebControls.RadioButtonList inIndex;
		protected System.Web.UI.WebControls.DropDownList votetype;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Button Button1;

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			InitPage();

			if(!HasEditPower())
			{
				strError.Add(lang["sharePage", "denyViewErrorInfo"]);
				return;
			}

			// On postback the form is left as posted, so the stored row does not overwrite the
			// user's edits.
			if(Page.IsPostBack)
				return;

			if(!user.CheckVariable(Request.QueryString["pollid"]))
			{
				Button1.Text = " 添 加 ";
			}
			else
			{
				Button1.Text = " 修 改 ";
				dp.CommandText = cmd["aPoll", "SELECT_INDEX"];
				dp.Parameter.Add("id", Request.QueryString["pollid"]);
				DataTable dt = dp.DataTableSQL();
				if(dt.Rows.Count == 0)
				{
					strError.Add("您所操作的记录不存在！");
					return;
				}
				id.Value = dt.Rows[0]["id"].ToString();
				title.Text = dt.Rows[0]["title"].ToString();
				// A stored value of "Red|Blue" appears in the box as two lines, Red and Blue.
				items.Text = dt.Rows[0]["items"].ToString().Replace("|", "\n");

				// An option is selected only when its Value equals the column text. A stored value
				// with no matching option leaves nothing selected.
				for(int i=0; i<multiple.Items.Count; i++)
				{
					if(multiple.Items[i].Value == dt.Rows[0]["multiple"].ToString())
						multiple.Items[i].Selected = true;
					else
						multiple.Items[i].Selected = false;
				}

				for(int i=0; i<inIndex.Items.Count; i++)
				{
					if(inIndex.Items[i].Value == dt.Rows[0]["inIndex"].ToString())
						inIndex.Items[i].Selected = true;
					else
						inIndex.Items[i].Selected = false;
				}

				for(int i=0; i<votetype.Items.Count; i++)
				{
					if(votetype.Items[i].Value == dt.Rows[0]["votetype"].ToString())
						votetype.Items[i].Selected = true;
					else
						votetype.Items[i].Selected = false;
				}
			}
		}

		private void InitPage()
		{
			label1.Visible = false;
		}

		private bool HasEditPower()
		{
			return power.GPB(user.CheckVariable(Request.QueryString["pollid"]) ? "Change" : "Add");
		}

		protected void Button1_OnClick(object sender, EventArgs e)
		{
			// An early return in Page_Load does not stop this click handler from running, so the
			// permission is checked again here.
			if(!HasEditPower())
			{
				strError.Add(lang["sharePage", "denyViewErrorInfo"]);
				return;
			}

			if(!user.CheckVariable(Request.QueryString["pollid"]))
			{
				dp.CommandText = cmd["aPoll", "INSERT"];
				dp.Parameter.Add("title", title.Text);
				// The typed lines become one "|"-joined string, which reverses the split done on
				// load.
				dp.Parameter.Add("items", items.Text.Replace("\n", "|"));
				dp.Parameter.Add("multiple", multiple.SelectedValue);
				dp.Parameter.Add("inIndex", inIndex.SelectedValue);
				dp.Parameter.Add("votetype", votetype.SelectedValue);
				if(dp.NonQuerySQL() == 1)
				{
					LogInfo = "调查添加成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else
				{
					LogInfo = "添加失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
				}
				label1.Text = LogInfo;
				label1.Visible = true;
				// Only the insert path writes a log entry, recording the client address and
				// user.userID.
				log.Write(LogInfo, "", Request.UserHostAddress, user.userID, LogProvider.LogType.Database);
			}
			else
			{
				dp.CommandText = cmd["aPoll", "UPDATE"];
				dp.Parameter.Add("title", title.Text);
				dp.Parameter.Add("items", items.Text.Replace("\n", "|"));
				dp.Parameter.Add("multiple", multiple.SelectedValue);
				dp.Parameter.Add("inIndex", inIndex.SelectedValue);
				dp.Parameter.Add("votetype", votetype.SelectedValue);
				// The key comes from the hidden field filled on the first load, not from the query
				// string.
				dp.Parameter.Add("id", id.Value);
				if(dp.NonQuerySQL() == 1)
				{
					label1.Text = "调查修改成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else
				{
					label1.Text = "修改失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
				}
				label1.Visible = true;
			}
		}
	}
}
