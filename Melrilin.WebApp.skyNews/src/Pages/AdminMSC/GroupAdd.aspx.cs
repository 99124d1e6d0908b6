/*
 * Adds or edits a user group, depending on whether user.CheckVariable accepts the groupid query
 * value. On the first request the page fills the GroupCss list from the TitleCss table. In edit
 * mode it then loads the group's row into the form, and the GroupID box becomes read-only for
 * system groups. On submit, the handler checks the Add or Change permission (admins always pass),
 * looks for a conflicting GroupID, and then inserts or updates with parameters.
 */
namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Web.UI.WebControls;
	using Melrilin.AdoProvider;
	using Melrilin.Strings;

	/// <summary>
	///		GroupAdd 的摘要说明。
	/// </summary>
	public class GroupAdd : basePage
	{

		protected System.Web.UI.WebControls.TextBox GroupID;
		protected System.Web.UI.WebControls.TextBox GroupName;
		protected System.Web.UI.WebControls.TextBox Description;
		protected System.Web.UI.WebControls.TextBox GroupPic;
		protected System.Web.UI.WebControls.RadioButtonList SystemGroup;
		protected System.Web.UI.WebControls.Label label;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator3;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator2;
		protected System.Web.UI.WebControls.DropDownList GroupCss;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1;
		protected System.Web.UI.WebControls.Button Submit;
		/// <summary>
		/// Text of the submit button taken from lang. Page_Load sets it only on the first request,
		/// so Submit_OnClick sets it again on postbacks.
		/// </summary>
		protected string submitStr = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.label.Visible = false;
			if (!Page.IsPostBack)
			{
                DataTable dt = new DataTable();
                this.dp.CommandText = this.cmd["TitleCss", "SELECT"];
                dt = this.dp.DataTableSQL();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each option shows CssName and carries CssContent as its value. The stored
                    // group's GroupCss is later matched against these values.
                    this.GroupCss.Items.Add(new ListItem(dt.Rows[i]["CssName"].ToString(), dt.Rows[i]["CssContent"].ToString())); 
                }

                dt.Clear();
				// When CheckVariable rejects groupid, the page is in add mode. Otherwise it is in
				// edit mode for that ID.
				if (!user.CheckVariable(Request.QueryString["groupid"]))
				{
					submitStr = lang["buttonValue", "button2"];	
				}
				else
				{
					submitStr = lang["buttonValue", "button3"];
					string strTemp = ToNumber(Request.QueryString["groupid"]);

					dp.CommandText = "SELECT * FROM [UserGroup] WHERE GroupID = " + strTemp;
					dt = dp.DataTableSQL();
					if(dt.Rows.Count == 0)
					{
						strError.Add("您所操作的记录不存在！");
						return;
					}

					// A group whose SystemGroup value is "1" keeps its ID fixed in the form.
					if(dt.Rows[0]["SystemGroup"].ToString() == "1")
					{
						GroupID.ReadOnly = true;
					}
					GroupID.Text = dt.Rows[0]["GroupID"].ToString();
					GroupName.Text = dt.Rows[0]["GroupName"].ToString();

					for(int i = 0; i < this.GroupCss.Items.Count; i++)
					{
						if(this.GroupCss.Items[i].Value == dt.Rows[0]["GroupCss"].ToString())
						{
							this.GroupCss.Items[i].Selected = true;
						}
						else
						{
							this.GroupCss.Items[i].Selected = false;
						}
					}

					for(int i = 0; i < this.SystemGroup.Items.Count; i++)
					{
						if(this.SystemGroup.Items[i].Value == dt.Rows[0]["SystemGroup"].ToString())
						{
							this.SystemGroup.Items[i].Selected = true;
						}
						else
						{
							this.SystemGroup.Items[i].Selected = false;
						}
					}

					Description.Text = dt.Rows[0]["Description"].ToString();
					GroupPic.Text = dt.Rows[0]["GroupPic"].ToString();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Parses the text as an int and returns its digits. Input that fails to parse, such as
		/// "abc", "" or null, becomes "0", because TryParse leaves number at 0. For example, "12"
		/// gives "12".
		/// </summary>
		private static string ToNumber(string value)
		{
			int number;
			int.TryParse(value, out number);
			return number.ToString();
		}

		protected void Submit_OnClick(object sender, System.EventArgs e)
		{
			if (!user.CheckVariable(Request.QueryString["groupid"]))
			{
				if(!this.power.GPB("Add") && !this.user.IsAdmin)
				{
					this.strError.Add("您无权执行 “" + this.lang.AppName + "” 操作，详情请与管理员联系！");
					return;
				}

				submitStr = lang["buttonValue", "button2"];
                // Counts rows that already use the entered ID. The insert runs only when the count
                // is 0.
                this.dp.CommandText = "SELECT COUNT(GroupID) FROM [UserGroup] WHERE GroupID = " + ToNumber(this.GroupID.Text);

				if (dp.ScalarSQL() == 0)
				{
					this.dp.CommandText = "INSERT INTO [UserGroup] (GroupID, GroupName, GroupCss, SystemGroup, Description, GroupPic) VALUES (@GroupID, @GroupName, @GroupCss, @SystemGroup, @Description, @GroupPic)";

                    this.dp.Parameter.Add("GroupID", this.GroupID.Text);
                    this.dp.Parameter.Add("GroupName", this.GroupName.Text);
                    this.dp.Parameter.Add("GroupCss", this.GroupCss.SelectedValue);
                    this.dp.Parameter.Add("SystemGroup", this.SystemGroup.SelectedValue);
                    this.dp.Parameter.Add("Description", this.Description.Text);
                    this.dp.Parameter.Add("GroupPic", this.GroupPic.Text);

					if (this.dp.NonQuerySQL() == 1)
					{
						this.label.Text = "组 “" + GroupName.Text + "” 添加成功！";

						this.label.ForeColor = Color.BlueViolet;
					}
					else
					{
						this.label.Text = "组 “" + GroupName.Text + "” 添加失败！";
						this.label.ForeColor = Color.Red;
					}
                    // Clearing the parameters after the statement runs keeps them from carrying
                    // over into a later command on dp.
                    this.dp.Parameter.Clear();
				}
				else
				{
					this.label.Text = "组ID “" + GroupID.Text + "” 已经存在！";
					this.label.ForeColor = Color.Red;
				}
			
				this.label.Visible = true;
			}
			else
			{
				if(!this.power.GPB("Change") && !this.user.IsAdmin)
				{
					this.strError.Add("您无权执行 “" + this.lang.AppName + "” 操作，详情请与管理员联系！");
					return;
				}

				submitStr = lang["buttonValue", "button3"];
				string strTemp = ToNumber(Request.QueryString["groupid"]);
                // Excludes the group being edited, so saving without changing its ID does not
                // count as a clash. Example: editing group 5 and keeping ID 5 gives a count of 0.
                this.dp.CommandText = "SELECT COUNT(GroupID) FROM [UserGroup] WHERE GroupID = " + ToNumber(this.GroupID.Text) + " AND GroupID <> " + strTemp;

				if (dp.ScalarSQL() > 0)
				{
					this.label.Text = "组ID “" + GroupID.Text + "” 已经存在，你不能修改成这个ID！";
					this.label.ForeColor = Color.Red;
				}
				else
				{
                    // The WHERE clause uses the original ID from the query string, so GroupID
                    // itself can be changed to a new value.
                    this.dp.CommandText = "UPDATE [UserGroup] SET GroupID = @GroupID, GroupName = @GroupName, GroupCss = @GroupCss, SystemGroup = @SystemGroup, Description = @Description, GroupPic = @GroupPic WHERE GroupID = " + strTemp;
                    this.dp.Parameter.Add("GroupID", this.GroupID.Text);
                    this.dp.Parameter.Add("GroupName", this.GroupName.Text);
                    this.dp.Parameter.Add("GroupCss", this.GroupCss.SelectedValue);
                    this.dp.Parameter.Add("SystemGroup", this.SystemGroup.SelectedValue);
                    this.dp.Parameter.Add("Description", this.Description.Text);
                    this.dp.Parameter.Add("GroupPic", this.GroupPic.Text);

					if (dp.NonQuerySQL() == 1)
					{
						label.Text = "组 “" + GroupName.Text + "” 修改成功！";
						label.ForeColor = Color.BlueViolet;
					}
					else
					{
						label.Text = "组 “" + GroupName.Text + "” 修改失败！";
						label.ForeColor = Color.Red;
					}
                    this.dp.Parameter.Clear();
				}

				label.Visible = true;
			}
		}
	}
}
