/*
 * Adds a template record or edits an existing one, depending on whether the templateID
 * query-string value passes user.CheckVariable. The first request fills tSort with template types
 * from TemplateInfo and, in edit mode, copies the matching row into the form. Submit_OnClick takes
 * the type from tSort or the newSort box and optionally clears Enable on other templates of that
 * type. It then runs the INSERT or UPDATE statement from cmd, shows the outcome in label1 and
 * removes the templateCache entry.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Melrilin.WebApp.skyNews.Custom;
using Melrilin.WebApp.skyNews.Pages;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	public class TemplateAdd : basePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden id;

		protected System.Web.UI.WebControls.TextBox tName;

		protected System.Web.UI.WebControls.TextBox tFile;

		protected System.Web.UI.WebControls.TextBox tPic;

		protected System.Web.UI.WebControls.Label label1;

		protected System.Web.UI.WebControls.DropDownList tSort;

		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;

		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

		protected System.Web.UI.WebControls.Button Submit;

		/// <summary>
		/// Holds the edited record's ID across postbacks. It is set only in edit mode on the first
		/// request.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden templateID;

		protected System.Web.UI.WebControls.TextBox tRemark;

		protected System.Web.UI.WebControls.TextBox newSort;

		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;

		protected System.Web.UI.WebControls.RadioButtonList tEnable;

		private void Page_Load(object sender, System.EventArgs e)
		{
			label1.Visible = false;

			TemplateInfo templateInfo = new TemplateInfo(mp);
			if(!Page.IsPostBack)
			{
				DataTable tb = templateInfo.TemplateTypeList();
				for(int i=0; i < tb.Rows.Count; i++)
				{
					// Each type string is both the text and the value of its tSort item.
					tSort.Items.Add(new ListItem(tb.Rows[i]["type"].ToString(),tb.Rows[i]["type"].ToString()));
				}
				tb.Clear();

				if(!user.CheckVariable(Request.QueryString["templateID"]))	//添加
				{
					//添加
					Submit.Text = " 添 加 ";
					// Add mode starts with tFile set to UserControlBase1.Modules and the new-type
					// box shown.
					tFile.Text = UserControlBase1.Modules;
					newSort.Visible = true;
				}
				else	//修改
				{
					Submit.Text = " 修 改 ";
					templateID.Value = Request.QueryString["templateID"];

					tb = templateInfo.TemplateDataRow(templateID.Value);
					// The form is filled only when exactly one row comes back. Otherwise the
					// fields stay blank, though the button still reads as modify.
					if(tb.Rows.Count == 1)
					{
						tName.Text = tb.Rows[0]["Name"].ToString();
						tFile.Text = tb.Rows[0]["Path"].ToString();
						tPic.Text = tb.Rows[0]["Pic"].ToString();
						tRemark.Text = tb.Rows[0]["Remark"].ToString();

						for(int i=0; i < tSort.Items.Count; i++)
						{
							if(tSort.Items[i].Value == tb.Rows[0]["type"].ToString())
							{
								tSort.Items[i].Selected = true;
							}
							else
							{
								tSort.Items[i].Selected = false;
							}
						}
						for(int i=0; i < tEnable.Items.Count; i++)
						{
							if(tEnable.Items[i].Value == tb.Rows[0]["Enable"].ToString())
							{
								tEnable.Items[i].Selected = true;
							}
							else
							{
								tEnable.Items[i].Selected = false;
							}
						}
					}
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
			this.tSort.SelectedIndexChanged += new System.EventHandler(this.tSort_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Function Bank
		//处理自定义自断
		private void CustomSelected()
		{
			// An empty selected value means no existing type is chosen, so the box for typing a
			// new type is shown.
			if(tSort.SelectedValue == "")
			{
				newSort.Visible = true;
			}
			else
			{
				newSort.Visible = false;
			}
		}
		#endregion

		#region Event Bank
		//模版类别选择
		private void tSort_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CustomSelected();
		}

		//添加或修改
		protected void Submit_OnClick(Object sender, EventArgs E)
		{
			// A non-admin returns here silently, with no message added.
			if(!user.IsAdmin) return;
			string ssort = tSort.SelectedValue; 	//所选类别值
			// When no existing type is chosen, the text typed in newSort is used. If that is also
			// rejected, an error is queued.
			if(!user.CheckVariable(ssort))
			{
				ssort = newSort.Text;
			}
			if(!user.CheckVariable(ssort))
			{
				strError.Add("请指定模板的类型");
			}

			// Any entry in strError stops the save, including entries added earlier in the
			// request.
			if(strError.Count > 0) return;

			//存储之前，先设置其他为不推荐
			if(tEnable.SelectedValue == "1")
			{
				// Runs only when this template is marked enabled, and before the insert or update.
				// Every template of the same type is set to Enable = 0 first, so the record saved
				// next is the one left enabled for that type.
				dp.CommandText = "UPDATE [Template] SET Enable = 0 WHERE type = @type";
				dp.Parameter.Add("type", ssort);
				dp.NonQuerySQL();
			}

			// The mode is decided from the query string again, not from the hidden field.
			if(!user.CheckVariable(Request.QueryString["templateID"]))	//添加
			{
				dp.CommandText = cmd["Template", "INSERT"];
				dp.Parameter.Add("type", ssort);
				dp.Parameter.Add("Name", tName.Text);
				dp.Parameter.Add("Path", tFile.Text);
				dp.Parameter.Add("Pic", tPic.Text);
				dp.Parameter.Add("Enable", tEnable.SelectedValue);
				dp.Parameter.Add("Remark", tRemark.Text);
		
				// Success is reported only when exactly one row is affected.
				if(dp.NonQuerySQL() == 1)
				{
					label1.Text = "模板“" + tName.Text + "”添加成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else
				{
					label1.Text = "模板“" + tName.Text + "”添加失败！";
					label1.ForeColor = System.Drawing.Color.Red;
				}
			}
			else	//修改
			{
				//修改
				dp.CommandText = cmd["Template", "UPDATE"];
				dp.Parameter.Add("type", ssort);
				dp.Parameter.Add("Name", tName.Text);
				dp.Parameter.Add("Path", tFile.Text);
				dp.Parameter.Add("Pic", tPic.Text);
				dp.Parameter.Add("Enable", tEnable.SelectedValue);
				dp.Parameter.Add("Remark", tRemark.Text);
				// The ID comes from the hidden field filled on the first request.
				dp.Parameter.Add("ID",templateID.Value);
		
				if(dp.NonQuerySQL() == 1)
				{
					label1.Text = "模板“" + tName.Text + "”修改成功！";
					label1.ForeColor = System.Drawing.Color.BlueViolet;
				}
				else
				{
					label1.Text = "模板“" + tName.Text + "”修改失败！";
					label1.ForeColor = System.Drawing.Color.Red;
				}
			}
			// Removed whether or not the save succeeded.
			Cache.Remove("templateCache");
			label1.Visible = true;
		}
		#endregion
	}
}
