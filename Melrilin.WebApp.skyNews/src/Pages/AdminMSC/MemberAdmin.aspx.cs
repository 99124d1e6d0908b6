/*
 * Admin page for listing, editing, bulk-regrouping and deleting members. On first load only,
 * Page_Load hides the panels and buttons and fills both group drop-downs from the UserGroup table.
 * It then shows the paged member list when Action is empty, or the single-member edit form
 * otherwise. Button handlers run on postback, check user.IsAdmin again, and set CommandText and
 * parameters on the shared dp before each call. Bulk actions take the comma-separated IDs posted
 * in chk, which IsIdList must accept before they are formatted into the command text.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Melrilin.FSO;
using Melrilin.AdoProvider;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	/// <summary>
	/// MemberAdmin 的摘要说明。
	/// </summary>
	public class MemberAdmin : basePage
	{
		
		protected System.Web.UI.WebControls.Panel AdminPanel;
		protected System.Web.UI.WebControls.Panel ModiPanel;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label pageLabel;
		protected System.Web.UI.WebControls.DropDownList ModiGroup;
		protected System.Web.UI.WebControls.DropDownList usergroup;
		protected System.Web.UI.WebControls.DropDownList userstatus;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Button Modi;
		protected System.Web.UI.WebControls.Button DelBtn;
		protected System.Web.UI.WebControls.Button MultiModiBtn;
		protected System.Web.UI.WebControls.TextBox uid;
		protected System.Web.UI.WebControls.TextBox username;
		protected System.Web.UI.WebControls.TextBox psw1;
		protected System.Web.UI.WebControls.TextBox psw2;
		protected System.Web.UI.HtmlControls.HtmlInputButton Back;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks return early, so the handlers see the lists and text boxes as restored
			// from view state rather than refilled.
			if(Page.IsPostBack) return;

			initPage();
			string action = Request.QueryString["Action"];
			//会员组
			DataTable dtGroup = new DataTable();
			dp.CommandText = cmd["UserGroup", "SELECT"];
			dtGroup = dp.DataTableSQL();
			for(int i=0;i<dtGroup.Rows.Count;i++)
			{
				// The same ListItem instance goes into both lists, so marking it Selected in one
				// marks it in the other too.
				ListItem liItem = new ListItem(dtGroup.Rows[i]["GroupName"].ToString(),dtGroup.Rows[i]["GroupID"].ToString());						
				ModiGroup.Items.Add(liItem);
				usergroup.Items.Add(liItem);
			}
			dtGroup.Clear();
			// Any non-empty Action value opens the edit form, not just one particular value.
			if(action==null || action=="")
			{
				BindMember();		
			}
			else
			{
				BindModi();				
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
		/// 初始页面
		/// </summary>
		private void initPage()
		{			
			AdminPanel.Visible = false;
			ModiPanel.Visible = false;
			Modi.Visible = false;
			DelBtn.Visible = false;
			Back.Visible = false;
		}

		/// <summary>
		/// 判断是否为以逗号分隔的数字编号列表
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		private bool IsIdList(string ids)
		{
			foreach(char ch in ids)
			{
				// Accepts only digits, commas and spaces, so '3, 12' passes and '3;12' fails; an
				// empty string also passes, which is why callers test for empty first.
				if((ch < '0' || ch > '9') && ch != ',' && ch != ' ') return false;
			}
			return true;
		}

		/// <summary>
		/// modi member OnClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Modi_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			if(user.CheckVariable(uid.Text))
			{
				int rows = 0;				
				// With psw1 blank, name, group and status are updated by uid; the selected values
				// go through int.Parse, so an empty selection throws.
				if(Request.Form["psw1"]==null || Request.Form["psw1"]=="")
				{
					dp.CommandText = cmd["UserInfo", "UPDATE_INDEX"];
					dp.Parameter.Add("uid",uid.Text);
					dp.Parameter.Add("userid",username.Text);
					dp.Parameter.Add("groupid",int.Parse(usergroup.SelectedValue));
					dp.Parameter.Add("userstatus",int.Parse(userstatus.SelectedValue));
					rows = dp.NonQuerySQL();					
				}
				
				// A positive row count is success, -1 shows the wrong-password text, and anything
				// else shows the failure text.
				if (rows>0)
				{
					label1.Text = "用户信息修改成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else if(rows==-1)
				{
					label1.Text = "密码不正确，请重新输入。";
					label1.ForeColor = System.Drawing.Color.Red;
				}
				else
				{
					label1.Text = "用户信息修改失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
				}
				label1.Visible = true;
			}
		}

		/// <summary>
		/// del member OnClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void DelBtn_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			if(Request.Form["chk"]==null || Request.Form["chk"]=="" || !IsIdList(Request.Form["chk"]))
			{
				label1.Text = "请先选中要删除的记录(可多选)";
				label1.ForeColor = System.Drawing.Color.Red;
				// The grid is kept visible so the admin can change the selection and try again.
				DataGrid1.Visible = true;
			}
			else
			{
				// The checked ID list fills the {0} placeholder of the DELETE template, so '4,7'
				// is substituted as-is.
				dp.CommandText = string.Format(cmd["UserInfo", "DELETE"],Request.Form["chk"].ToString());
				int rows = dp.NonQuerySQL();

				if (rows>0)
				{
					label1.Text = rows+"个会员删除成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
					// Rebinding refreshes the list and shows the admin panel and delete button
					// again.
					BindMember();
				}
				else
				{
					label1.Text = "删除失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
					DataGrid1.Visible = true;
				}
			}
			label1.Visible = true;
		}

		/// <summary>
		/// 批量修改成员
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void MultiModiBtn_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			if(Request.Form["chk"]==null || Request.Form["chk"]=="" || !IsIdList(Request.Form["chk"]))
			{
				label1.Text = "请先选中要修改的记录(可多选)";
				label1.ForeColor = System.Drawing.Color.Red;
				DataGrid1.Visible = true;
			}
			else
			{
				dp.CommandText = string.Format(cmd["UserInfo", "UPDATE_Group"],Request.Form["chk"].ToString());
				// Only the new group ID is a parameter; the member IDs are formatted into the text
				// the same way as for deletion.
				dp.Parameter.Add("groupid",int.Parse(ModiGroup.SelectedValue));
				int rows = dp.NonQuerySQL();

				if (rows>0)
				{
					label1.Text = rows+" 个会员信息修改成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
					// The group drop-down is reset to its first item whatever the outcome.
					ModiGroup.SelectedIndex = 0;
					BindMember();
				}
				else
				{
					label1.Text = "修改失败 ...";
					label1.ForeColor = System.Drawing.Color.Red;
					ModiGroup.SelectedIndex = 0;
					DataGrid1.Visible = true;
				}
			}
			label1.Visible = true;		
		}

		/// <summary>
		/// DataGrid OnItemCreated
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void DataGrid1_ItemCreated(object sender, DataGridItemEventArgs e)
		{
			//首先判断该项是否是数据项（AlternatingItem或EditItem或Item或SelectedItem）
			if(e.Item.ItemIndex >=0)
			{
				e.Item.Attributes.Add("onmouseover","this.className='tdbg-dark';");            
				e.Item.Attributes.Add("onmouseout","this.className='tdbg';");
			}
			switch(e.Item.ItemType) 
			{
				case ListItemType.Item: break;
				case ListItemType.AlternatingItem: break;
				case ListItemType.SelectedItem: break;
				case ListItemType.EditItem: break;
			} 
		}

		/// <summary>
		/// bind Member
		/// </summary>
		private void BindMember()
		{	
			dp.CommandText = cmd["UserInfo", "COUNT"];			
			// A zero count stops here with a message and leaves the admin panel hidden.
			bind.totalRecord = dp.ScalarSQL();
			if(bind.totalRecord==0)
			{
				label1.Text = "还没有添加任何会员";
				label1.ForeColor = System.Drawing.Color.Red;
				label1.Visible = true;
				return;
			}
			dp.CommandText = cmd["UserInfo", "SELECT"];
			DataTable dt = dp.DataTableSQL();
			// GroupName and Users are display-only columns filled row by row below.
			dt.Columns.Add("GroupName", System.Type.GetType("System.String"));
			dt.Columns.Add("Users",System.Type.GetType("System.String"));
			dp.CommandText = cmd["UserGroup", "SELECT"];
			DataTable dtGroup = dp.DataTableSQL();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				// Each member's GroupID is compared with every group; when none matches, GroupName
				// keeps its DBNull default.
				for(int j=0;j<dtGroup.Rows.Count;j++)
				{
					if(dtGroup.Rows[j]["GroupID"].ToString()==dt.Rows[i]["GroupID"].ToString())
					{
						dt.Rows[i]["GroupName"] = dtGroup.Rows[j]["GroupName"];				
					}
				}
				string tmpStr=dt.Rows[i]["UserStatus"].ToString();
				// Status codes 1, 0 and -1 become locked, normal and not activated; any other
				// value leaves Users as DBNull.
				switch(tmpStr)
				{
					case "1":
						dt.Rows[i]["Users"]="锁定";
						break;
					case "0":
						dt.Rows[i]["Users"]="正常";
						break;
					case "-1":
						dt.Rows[i]["Users"]="未开通";
						break;
					default:
						break;
				}
			}
			// AcceptChanges marks the filled-in columns as unchanged before the table is bound.
			dt.AcceptChanges();
			bind.BindInfo_SplitPageDataGrid(DataGrid1,dt,"");
			pageLabel.Text = GetSplitPageString("/skyNews/Admin/MemberAdmin.aspx?");
			AdminPanel.Visible = true;
			DelBtn.Visible = true;
		}

		/// <summary>
		/// Modi Member
		/// </summary>
		private void BindModi()
		{			
			ModiPanel.Visible  = true;
			Modi.Visible = true;
			Back.Visible = true;
			MultiModiBtn.Visible = false;
			ModiGroup.Visible = false;
			// True on every path that reaches here, since Page_Load returns early on postback
			// before calling BindModi.
			if(!Page.IsPostBack)
			{
				string uid = Request.QueryString["UID"];
				dp.CommandText = cmd["UserInfo", "SELECT_INDEX"];
				dp.Parameter.Add("uid", uid);
				DataTable dt = dp.DataTableSQL();
				
				// An unknown UID stops with an error and leaves the form fields blank.
				if(dt.Rows.Count<=0)
				{
					strError.Add("您所操作的记录不存在！");
					return;
				}

				this.uid.Text = dt.Rows[0]["UID"].ToString();
				this.username.Text = dt.Rows[0]["UserID"].ToString();
				//Group
				for(int i=0;i<usergroup.Items.Count;i++)
				{
					// Items are selected by value and all others are deselected, so only the
					// member's group is marked; because the items are shared, this also sets the
					// ModiGroup selection.
					if(usergroup.Items[i].Value==dt.Rows[0]["GroupID"].ToString())
					{
						usergroup.Items[i].Selected  = true;						
					}
					else
					{
						usergroup.Items[i].Selected  = false;
					}
				}					
				for(int i=0;i<userstatus.Items.Count;i++)
				{
					if(userstatus.Items[i].Value==dt.Rows[0]["UserStatus"].ToString())
					{
						userstatus.Items[i].Selected = true;	
					}
					else
					{
						userstatus.Items[i].Selected = false;
					}
				}	

			}
			// Back navigates to the list page on the client, without a postback.
			Back.Attributes.Add("onclick","location.href='/skyNews/Admin/MemberAdmin.aspx';");
		}
	}
}
