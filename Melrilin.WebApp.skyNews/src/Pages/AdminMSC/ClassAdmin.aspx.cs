/*
 * Lets an administrator list the categories held in user.classDt, delete a category, and reorder a
 * category among its siblings. Page_Load hides the grid and both panels on every request, and each
 * handler turns back on only the panel it needs. Deleting takes two steps: the grid's Delete
 * command stores the row's ChildCollection in the hidden classid field and shows the confirmation
 * panel, and DeleSubmit later deletes using that stored list. Edit fills sortRules with the
 * siblings, Up and Down swap neighbours inside that list box, and SortSubmit writes the order
 * back.
 */
namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
    using System;
	using System.Data;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Web.UI;
    using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Melrilin.Strings;

	/// <summary>
	///		ClassAdmin 的摘要说明。
	/// </summary>
	public class ClassAdmin : basePage
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label message;
		protected System.Web.UI.WebControls.TextBox className;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator;
		protected System.Web.UI.HtmlControls.HtmlInputHidden classid;
		protected System.Web.UI.WebControls.Button DeleSubmit;
		protected System.Web.UI.WebControls.Button DeleReturn;
		protected System.Web.UI.WebControls.CheckBox delenewsCheck;
		protected System.Web.UI.WebControls.Panel SortPanel;
		protected System.Web.UI.WebControls.Label labelName;
		protected System.Web.UI.WebControls.ListBox sortRules;
		protected System.Web.UI.WebControls.Button SortSubmit;
		protected System.Web.UI.WebControls.Button SortReturn;
		protected System.Web.UI.WebControls.Button UpSort;
		protected System.Web.UI.WebControls.Button DownSort;
		protected System.Web.UI.WebControls.DropDownList cid;
		protected System.Web.UI.WebControls.Panel DeleteConfirm;

		/// <summary>
		/// InitPage runs on every request, so on a postback the grid stays hidden unless a handler
		/// shows something. The grid is bound only on the first request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.InitPage();
			if(!this.Page.IsPostBack)
			{
				this.GridBind();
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
			this.DeleSubmit.Click += new EventHandler(this.DeleSubmit_Click);
			this.DeleReturn.Click += new EventHandler(this.DeleReturn_Click);
			this.UpSort.Click +=new EventHandler(this.UpSort_Click);
			this.DownSort.Click +=new EventHandler(this.DownSort_Click);
			this.SortSubmit.Click +=new EventHandler(this.SortSubmit_Click);
			this.SortReturn.Click +=new EventHandler(this.SortReturn_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void InitPage()
		{
			this.DataGrid1.Visible = false;
			this.DeleteConfirm.Visible = false;
			this.SortPanel.Visible = false;
		}

		/// <summary>
		/// Binds the grid to the category table that the user object already holds, so no database
		/// query is made here.
		/// </summary>
		protected void GridBind()
		{
			this.DataGrid1.DataSource = user.classDt.DefaultView;
			this.DataGrid1.DataBind();
			this.DataGrid1.Visible = true;
		}

		/// <summary>
		/// Runs for every bound item and turns off view state on the grid's first child control
		/// each time.
		/// </summary>
		protected void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) 
		{
			this.DataGrid1.Controls[0].EnableViewState = false;
		}

		/// <summary>
		/// Fills the sort list with every category that shares the clicked row's ParentID, in
		/// ascending SortID order, and preselects the clicked one by name. A DataKeys value with no
		/// matching row in ci ends the handler without showing the panel.
		/// </summary>
		protected void DataGrid1_Edit(object sender, System.Web.UI.WebControls.DataGridCommandEventArgs e) 
		{
			int index = (int)DataGrid1.DataKeys[e.Item.ItemIndex];
			DataRow checkedRow = this.ci[index];

			if (checkedRow == null)
				return;
			
			this.labelName.Text = checkedRow["className"].ToString();

			DataTable sortDT = this.bind.returnDataTable(user.classDt, "ParentID = " + checkedRow["ParentID"], "SortID ASC", 0);

			for(int i = 0; i <  sortDT.Rows.Count; i++)
			{
				// Each item's value is "ClassID,SortID", for example "8,2". The Up, Down and
				// submit handlers split it on the comma and rely on these two parts.
				this.sortRules.Items.Add(new ListItem(sortDT.Rows[i]["className"].ToString(), sortDT.Rows[i]["ClassID"].ToString() + "," + sortDT.Rows[i]["SortID"].ToString()));
				if(this.labelName.Text == sortDT.Rows[i]["className"].ToString())
				{
					this.sortRules.Items[i].Selected = true;
				}
				else
				{
					this.sortRules.Items[i].Selected = false;
				}
				
			}
			
			// The rows have already been copied into the list box, so the filtered table is no
			// longer needed.
			sortDT.Clear();
			this.SortPanel.Visible = true;
		}
		
		/// <summary>
		/// Non-admins get no confirmation panel. The delete target is the row's ChildCollection
		/// value rather than its single ID, and it stays in the hidden classid field until
		/// DeleSubmit reads it.
		/// </summary>
		protected void DataGrid1_Delete(object sender, System.Web.UI.WebControls.DataGridCommandEventArgs e) 
		{
			if(!user.IsAdmin) return;
			int index = (int)DataGrid1.DataKeys[e.Item.ItemIndex]; 
			DataRow checkedRow = this.ci[index];

			if (checkedRow == null)
				return;
			
			this.classid.Value = checkedRow["ChildCollection"].ToString();
			this.className.Text = checkedRow["className"].ToString();
			this.DeleteConfirm.Visible = true;
		}

		/// <summary>
		/// Data rows get a hover style swap. Header and footer rows have an ItemIndex of -1, so
		/// they skip it. Each data row's edit link points to ClassAdd with that row's data key as
		/// classid.
		/// </summary>
		protected void DataGrid1_ItemCreated(Object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >=0) 
			{
				e.Item.Attributes.Add("onmouseover", "this.className='tdbg-dark';");
				e.Item.Attributes.Add("onmouseout", "this.className='tdbg';");
			} 

			switch(e.Item.ItemType) 
			{
				case ListItemType.Item:        
				case ListItemType.AlternatingItem:
				case ListItemType.EditItem:
					HyperLink btnChange = (HyperLink)e.Item.FindControl("btnChange");
					btnChange.NavigateUrl = this.basePath + "Admin/ClassAdd.aspx?classid=" + (int)DataGrid1.DataKeys[e.Item.ItemIndex];
					break;
			}

			// The first cell is made visible on every item, including the header and footer.
			e.Item.Cells[0].Visible = true;
		}

		/// <summary>
		/// Deletes the categories listed in the hidden field. When the box is ticked it also
		/// deletes their articles, then reports the outcome in message.
		/// </summary>
		private void DeleSubmit_Click(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			this.DeleteConfirm.Visible = true;
			string deleId = this.classid.Value;

            this.dp.CommandText = string.Format(this.cmd["aClass", "DELETE"], deleId);

            // The pattern accepts only digits, commas and whitespace, such as "12, 15,17". It
            // rejects an empty string because + needs at least one character. Because && stops at
            // the first false test, the delete query runs only after the null and pattern checks
            // pass.
            if (deleId != null && Regex.IsMatch(deleId, @"^[\d,\s]+$") && this.dp.NonQuerySQL() > 0)
			{
				// Articles are deleted only when the category delete affected at least one row.
				// The same ID list is used for both deletes.
				if(this.delenewsCheck.Checked)
				{
					this.dp.CommandText = string.Format(this.cmd["Article", "DELETE_CLASS"], deleId);
					if(this.dp.NonQuerySQL() > 0)
					{					
                        this.message.Text = "分类及其相关新闻删除成功！";
						this.message.ForeColor = Color.BlueViolet;
					}
					else
					{				
                        // No colour is set on this branch, so the label keeps whatever colour it
                        // already had.
                        this.message.Text = "分类删除成功，无相关新闻！";						
					}
				}
				else
				{
                    this.message.Text = "分类删除成功！";
					this.message.ForeColor = Color.BlueViolet;
				}
				
				// Dropping the cached category entry makes later requests read the new category
				// list instead of the cached one.
				base.Cache.Remove("classCache");
			}
			else
			{
                this.message.Text = "分类删除失败！";
				this.message.ForeColor = Color.Red;
			}
			this.message.Visible = true;
		}

		private void DeleReturn_Click(object sender, System.EventArgs e)
		{
			this.Response.Redirect(basePath + "Admin/ClassAdmin.aspx");
		}
		
		/// <summary>
		/// Writes each list item's SortID back to the row of its ClassID, one UPDATE per item. Each
		/// iteration overwrites message, so the message and colour show only the last item's
		/// result.
		/// </summary>
		private void SortSubmit_Click(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			this.SortPanel.Visible = true;
			
			for(int i=0; i < this.sortRules.Items.Count; i++)
			{
				string strTemp = this.sortRules.Items[i].Value;
				string[] path = strTemp.Split(',');
				string changeId = path[0].ToString();
				// int.Parse throws if the second part of the value is not numeric.
				string sortOrd =  path[1].ToString();

                this.dp.CommandText = this.cmd["aClass", "UPDATE_SORT"];
                this.dp.Parameter.Add("SortID", int.Parse(sortOrd));
                this.dp.Parameter.Add("ClassID", changeId);
                int result = this.dp.NonQuerySQL();

				if(result > 0)
				{					
                    this.message.Text = "分类更新成功！";
					this.message.ForeColor = Color.BlueViolet;
					base.Cache.Remove("classCache");
				}
				else
				{				
                    this.message.Text = "分类更新失败！";
					this.message.ForeColor = Color.Red;
				}
			}
			
			this.message.Visible = true;
		}
		
		private void SortReturn_Click(object sender, System.EventArgs e)
		{
			this.Response.Redirect(basePath + "Admin/ClassAdmin.aspx");
		}
		
		/// <summary>
		/// Swaps the selected item with the one above it. Example: index 0 holds A "5,1" and index
		/// 1 holds B "8,2", with B selected. Afterwards index 0 holds B "8,1" and index 1 holds A
		/// "5,2". Positions keep their SortIDs while names and ClassIDs trade places, and the
		/// selection ends on the moved item at index 0.
		/// </summary>
		private void UpSort_Click(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			int selectIndex = this.sortRules.SelectedIndex; 
			this.SortPanel.Visible = true;
			// Index 0 (already first) or -1 (nothing selected) leaves nothing to swap, so only the
			// button states change.
			if(selectIndex <= 0)
			{
				this.UpSort.Enabled = false;
				this.DownSort.Enabled = true;
				return;
			}
			else
			{
				this.UpSort.Enabled = true;
				this.DownSort.Enabled = true;
				
				
				string sourceName = this.sortRules.SelectedItem.Text;					//save selected index text
				string sourceValue = this.sortRules.SelectedItem.Value;					//save selected index value

				string[] sourceArray = sourceValue.Split(',');
				string sourceId = sourceArray[0].ToString();						//分类ID
				string sourceSortId = sourceArray[1].ToString();					//排序ID

				
				this.sortRules.SelectedIndex = selectIndex - 1;							//select up one item
				string nextName = this.sortRules.SelectedItem.Text;						//save up one item text
				string nextValue = this.sortRules.SelectedItem.Value;					//save up one item value

                
				string[] nextArray = nextValue.Split(',');
				string nextId = nextArray[0].ToString();							//分类ID
				string nextSortId = nextArray[1].ToString();						//排序ID
				
				this.sortRules.SelectedIndex = selectIndex;								//select selected item
				this.sortRules.SelectedItem.Text = nextName;							//rename selected item
				this.sortRules.SelectedItem.Value = nextId.Trim() + ',' + sourceSortId.Trim() ;				//rename selected item value

				this.sortRules.SelectedIndex = selectIndex - 1;							//select up one item
				this.sortRules.SelectedItem.Text = sourceName;							//rename up one item
				this.sortRules.SelectedItem.Value = sourceId.Trim() + ',' + nextSortId.Trim() ;				//rename up one item value
			}
		}
		
		/// <summary>
		/// This is the mirror of UpSort. It swaps the selected item with the one below, keeps each
		/// position's SortID, and leaves the selection on the item moved down.
		/// </summary>
		private void DownSort_Click(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			int selectIndex = this.sortRules.SelectedIndex; 
			this.SortPanel.Visible = true;
			// Nothing selected, or the last item selected, means there is no lower neighbour to
			// swap with.
			if(selectIndex < 0 || selectIndex == this.sortRules.Items.Count -1)
			{
				this.UpSort.Enabled = true ;
				this.DownSort.Enabled = false ;
				return;
			}
			else
			{
				this.UpSort.Enabled = true;
				this.DownSort.Enabled = true;

				string sourceName = this.sortRules.SelectedItem.Text;					//save selected index text
				string sourceValue = this.sortRules.SelectedItem.Value;					//save selected index value
				
				string[] sourceArray = sourceValue.Split(',');
				string sourceId = sourceArray[0].ToString();						//分类ID
				string sourceSortId = sourceArray[1].ToString();					//排序ID
				
				this.sortRules.SelectedIndex = selectIndex + 1;							//select down one item
				string nextName = this.sortRules.SelectedItem.Text;						//save down one item text
				string nextValue = this.sortRules.SelectedItem.Value;					//save down one item value
				
				string[] nextArray = nextValue.Split(',');
				string nextId = nextArray[0].ToString();							//分类ID
				string nextSortId = nextArray[1].ToString();						//排序ID
				
				
				this.sortRules.SelectedIndex = selectIndex;								//select selected item
				this.sortRules.SelectedItem.Text = nextName;							//rename selected item
				this.sortRules.SelectedItem.Value = nextId.Trim() + ',' + sourceSortId.Trim() ;				//rename selected item value

				this.sortRules.SelectedIndex = selectIndex + 1;							//select down one item
				this.sortRules.SelectedItem.Text = sourceName;							//rename down one item
				this.sortRules.SelectedItem.Value = sourceId.Trim() + ',' + nextSortId.Trim() ;				//rename down one item value
			}
		}
	}
}
