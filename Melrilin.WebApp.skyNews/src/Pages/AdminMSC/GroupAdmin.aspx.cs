/*
 * Shows either the user group list or the permission editor, chosen by the Action query value.
 * ViewPower and ManagePower both open the editor, and anything else lists the groups. initPage
 * hides both panels and all buttons first, and the chosen bind method shows only its own. Saving
 * permissions turns the posted checkbox fields into a table with one row per control path,
 * serializes it, and stores it in the group's GroupPower column. Deleting removes every group ID
 * checked in the list.
 */
namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Data;
	using System.Collections;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Melrilin.AdoProvider;
	using Melrilin.Strings;

	/// <summary>
	///		GroupAdmin 的摘要说明。
	/// </summary>
	public class GroupAdmin : basePage
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Button Submit;
		protected System.Web.UI.WebControls.Button Delete;
		protected System.Web.UI.HtmlControls.HtmlInputButton Back;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.initPage();
			string action = Request.QueryString["Action"];
			switch (action)
			{
				case("ViewPower"):
					BindPower();
					break;
				case("ManagePower"):
					BindPower();
					break;
				default:
					BindGroup();
					break;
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

		private void initPage()
		{
			this.Panel1.Visible = false;
			this.Panel2.Visible = false;
			this.Submit.Visible = false;
			this.Delete.Visible = false;
			this.Back.Visible = false;
		}

		/// <summary>
		/// Groups the posted permission fields by control path, builds a table from them, and saves
		/// it as the group's GroupPower.
		/// </summary>
		protected void Submit_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			string groupid = Request.QueryString["groupid"];

			Hashtable root = new Hashtable();
			foreach(string value in Request.Form.Keys)
			{
				// IndexOf greater than 0 requires "power0" to appear after at least one character,
				// so a key that starts with it is skipped.
				if(value.IndexOf("power0") > 0)
				{
					string[] partPath = Function.SplitArray(value, ':');
					string path = partPath[partPath.Length - 1];
					// The part after the last ':' is split on '0'. Part 1, with '_' turned into
					// '/' and ".ascx" added, is the control path, and part 2 is the permission
					// name. Example: "power0Admin_News0Add" gives the path "Admin/News.ascx" and
					// the permission "Add".
					string[] part = Function.SplitArray(path, '0');

					string check = Request.Form[value];
					string key = part[2];
					string keyValue = part[1].Replace("_", "/") + ".ascx";
					
					string powerValue = key + ":" + check;
					if(!root.Contains(keyValue))
					{
						root.Add(keyValue, powerValue);
					}
					else
					{
						// Several permissions for the same control are joined with '§' and split
						// apart again when the table is built.
						root[keyValue] = root[keyValue] + "§" + powerValue;
					}
				}
			}

			DataTable dt = new DataTable();
			// Each control path becomes one row with an "@Path" column. Each permission name
			// becomes a column that is created the first time it appears, so rows without that
			// permission leave it empty.
			foreach(string key in root.Keys)
			{
				DataRow dr = dt.NewRow();
				if(!dt.Columns.Contains("@Path"))
				{
					dt.Columns.Add("@Path");
				}
				dr["@Path"] = key;

				string[] pathValue = Function.SplitArray(root[key].ToString(), '§');
				foreach(string pvalue in pathValue)
				{
					string[] path = Function.SplitArray(pvalue, ':');
					if(!dt.Columns.Contains(path[0]))
					{
						dt.Columns.Add(path[0]);
					}
					dr[path[0]] = path[1];
				}
				dt.Rows.Add(dr);
			}

			byte[] groupPower = FormatterHelper.Serialize(dt);

            
			this.dp.CommandText = "UPDATE [UserGroup] SET GroupPower = @GroupPower WHERE GroupID = @GroupID";
			// The serialized table is sent as a binary Image parameter. The target group comes
			// from the groupid query value.
			this.dp.Parameter.Add("GroupPower", new DataBuilder(groupPower, SqlDbType.Image));
            this.dp.Parameter.Add("GroupID", groupid);

			if (this.dp.NonQuerySQL() == 1)
			{
				this.user.MessageShow("为授权组 “" + this.Request.QueryString["groupname"] + "” 成功！", this.Page);
			}
		}

		protected void Delete_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			// With no group checked, the page writes an alert script and Response.End stops the
			// request before any delete runs.
			if(Request.Form["chk"] == null || Request.Form["chk"] == "")
			{
				Response.Write("<script>alert('请选择您要删除的组(可多选)。');history.back();</script>");
				Response.End();
			}

			// The checked values arrive as one comma-separated string, and a DELETE runs for each
			// ID in it. The list is then rebound so it reflects the deletions.
			string[] groupid = Function.SplitArray(Request.Form["chk"], ',');
			for (int i = 0; i < groupid.Length; i++)
			{
				this.dp.CommandText = "DELETE FROM [UserGroup] WHERE GroupID = @GroupID";
				this.dp.Parameter.Add("GroupID", groupid[i]);
				this.dp.NonQuerySQL();
			}
			BindGroup();
		}

		protected void DataGrid1_ItemCreated(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer rows have an ItemIndex of -1, so only data rows get the hover
			// style swap.
			if(e.Item.ItemIndex >=0) 
			{
				e.Item.Attributes.Add("onmouseover", "this.className='tdbg-dark';");
				e.Item.Attributes.Add("onmouseout", "this.className='tdbg';");
			} 

			switch(e.Item.ItemType) 
			{
				case ListItemType.Item:        
					break;
				case ListItemType.AlternatingItem:
					break;
				case ListItemType.EditItem:
					break;
				case ListItemType.SelectedItem:        
					break;
			}
		}

		private void BindGroup()
		{
			this.Panel1.Visible = true;
			this.Delete.Visible = true;

			this.dp.CommandText = "SELECT * FROM [UserGroup] ORDER BY GroupID ASC";
			DataTable dt = this.dp.DataTableSQL();

			this.DataGrid1.DataSource = dt.DefaultView;
			this.DataGrid1.DataBind();
            dt.Dispose();
		}

		/// <summary>
		/// Shows the permission panel with the save and back buttons. The back button's onclick
		/// sends the browser to the group list page.
		/// </summary>
		private void BindPower()
		{
			this.Panel2.Visible = true;
			this.Submit.Visible = true;
			this.Back.Visible = true;

			this.Back.Attributes.Add("onclick", "location.href='/skyNews/Admin/GroupAdmin.aspx';");            
		}
	}
}
