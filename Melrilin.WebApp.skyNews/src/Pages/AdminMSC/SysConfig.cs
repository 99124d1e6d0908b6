/*
 * Lets an administrator view and edit the site configuration held in the inherited config object,
 * and clear cached system data. On the first, non-postback request, Page_Load calls loadConfig. It
 * copies stored values into the text boxes and builds the drop-down and radio lists, selecting the
 * entry whose value matches the stored one. Changing the module drop-down rebuilds only the skin
 * list for the new module. Submit_OnClick writes the controls back into config by key and commits
 * with AcceptChanges. ClearCache_OnClick drops cached language, config and class data plus the
 * current session's power cache. Each entry point first checks user.IsAdmin and adds a permission
 * message to strError otherwise.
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
	public class SysConfig : basePage
	{
		/// <summary>
		/// Status label for save failures. Page_Load hides it on every request, so it is only
		/// visible in a response where Submit_OnClick has just set it.
		/// </summary>
		protected System.Web.UI.WebControls.Label label;

		protected System.Web.UI.WebControls.TextBox siteName;

		/// <summary>
		/// Its selection decides which skins fill skinPath, both in loadConfig and in
		/// module_SelectedIndexChanged.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList module;

		protected System.Web.UI.WebControls.DropDownList language;

		protected System.Web.UI.WebControls.DropDownList adocmd;

		protected System.Web.UI.WebControls.TextBox siteUrl;

		protected System.Web.UI.WebControls.TextBox siteEmail;

		protected System.Web.UI.WebControls.TextBox Description;

		protected System.Web.UI.WebControls.TextBox keyWords;

		protected System.Web.UI.WebControls.TextBox siteLogo;

		protected System.Web.UI.WebControls.TextBox HeadCode;

		protected System.Web.UI.WebControls.TextBox PageCode;

		protected System.Web.UI.WebControls.TextBox FootCode;

		protected System.Web.UI.WebControls.DropDownList templateList;

		protected System.Web.UI.WebControls.DropDownList templateShow;

		protected System.Web.UI.WebControls.TextBox pageSize;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1;

		protected System.Web.UI.WebControls.RadioButtonList openWinMethod;

		protected System.Web.UI.WebControls.RadioButtonList titleImgAlign;

		protected System.Web.UI.WebControls.TextBox titleImgWidth;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator2;

		protected System.Web.UI.WebControls.RadioButtonList listHits;

		protected System.Web.UI.WebControls.DropDownList listStyle;

		protected System.Web.UI.WebControls.TextBox cBindNum;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator3;

		protected System.Web.UI.WebControls.RadioButtonList showNewPic;

		protected System.Web.UI.WebControls.TextBox dateFormat;

		protected System.Web.UI.WebControls.RadioButtonList autoDownImg;

		protected System.Web.UI.WebControls.TextBox noDownDomains;

		protected System.Web.UI.WebControls.RadioButtonList imgWithMark;

		protected System.Web.UI.WebControls.TextBox markImgSrc;

		protected System.Web.UI.WebControls.DropDownList markImgAlign;

		protected System.Web.UI.WebControls.TextBox uploadWebPath;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;

		protected System.Web.UI.WebControls.TextBox uploadType;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator8;

		protected System.Web.UI.WebControls.TextBox uploadSize;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator9;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator7;

		/// <summary>
		/// Filled from the same UserGroup query result as guestGroupID.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList defaultGroupID;

		protected System.Web.UI.WebControls.TextBox linkLogoWidth;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator5;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator5;

		protected System.Web.UI.WebControls.TextBox linkLogoHeight;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator6;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator6;

		protected System.Web.UI.WebControls.TextBox remarkHide;

		protected System.Web.UI.WebControls.RadioButtonList refreshForbidden;

		protected System.Web.UI.WebControls.TextBox smtpServer;

		protected System.Web.UI.WebControls.Button Submit;

		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

		protected System.Web.UI.WebControls.DropDownList skinPath;

		protected System.Web.UI.WebControls.DropDownList guestGroupID;

		protected System.Web.UI.WebControls.TextBox refreshTimeSpan;

		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator7;

		protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator4;

		protected System.Web.UI.WebControls.TextBox denyRegUserID;

		protected System.Web.UI.WebControls.DropDownList IsSignCode;

		protected System.Web.UI.WebControls.Button ClearCache;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A non-admin gets the permission message and returns before any control is filled, so
			// the form stays empty.
			if(!user.IsAdmin)
			{
				strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！");
				return;
			}
			// Controls are filled only on the first request. On postbacks the lists keep their
			// items and the user's edits, which Submit_OnClick then reads.
			if(!Page.IsPostBack)
			{
				loadConfig();
			}
			// Load runs before the button click handlers in the page cycle, so a handler can make
			// the label visible again for that response only.
			label.Visible = false;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, attaching the Load and module change
		/// handlers ahead of the later page stages.
		/// </summary>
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
			this.module.SelectedIndexChanged += new System.EventHandler(this.module_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Event Bank
		//修改设置
		protected void Submit_OnClick(Object sender, EventArgs E)
		{
			// Checked again here because the postback reaches this handler on its own, whatever
			// the first load showed.
			if(!user.IsAdmin)
			{
				strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！");
				return;
			}
			// Stops when any validator on the page failed, leaving config untouched.
			if(!Page.IsValid) return;
			// Each control is written to its own key. These keys must match the ones loadConfig
			// reads, or a saved value would not show on reload.
			config["siteName"] = siteName.Text;
			config["skinPath"] = skinPath.SelectedValue;
			config["description"] = Description.Text;
			config["keyWords"] = keyWords.Text;
			config["siteUrl"] = siteUrl.Text;
			config["siteEmail"] = siteEmail.Text;
			// siteLogo and the three code blocks pass through convertXmlString before storing.
			// loadConfig puts the stored text back into the boxes as it is.
			config["siteLogo"] = Melrilin.Strings.Function.convertXmlString(siteLogo.Text);
			config["moduleID"] = module.SelectedValue;
			config["adocmdID"] = adocmd.SelectedValue;
			config["languageID"] = language.SelectedValue;
			config["templateListID"] = templateList.SelectedValue;
			config["templateShowID"] = templateShow.SelectedValue;
			config["pageSize"] = pageSize.Text;
			config["openWinMethod"] = openWinMethod.SelectedValue;
			config["titleImgAlign"] = titleImgAlign.SelectedValue;
			config["titleImgWidth"] = titleImgWidth.Text;
			config["listHits"] = listHits.SelectedValue;
			config["listStyle"] = listStyle.SelectedValue;
			config["cBindNum"] = cBindNum.Text;
			config["refreshTimeSpan"] = refreshTimeSpan.Text;
			config["refreshForbidden"] = refreshForbidden.SelectedValue;
			config["showNewPic"] = showNewPic.SelectedValue;
			config["dateFormat"] = dateFormat.Text;
			config["guestGroupID"] = guestGroupID.SelectedValue;
			config["defaultGroupID"] = defaultGroupID.SelectedValue;
			config["IsSignCode"] = IsSignCode.SelectedValue;
			config["remarkHide"] = remarkHide.Text;
			config["denyRegUserID"] = denyRegUserID.Text;
			config["autoDownImg"] = autoDownImg.SelectedValue;
			config["noDownDomains"] = noDownDomains.Text;
			config["imgWithMark"] = imgWithMark.SelectedValue;
			config["markImgSrc"] = markImgSrc.Text;
			config["markImgAlign"] = markImgAlign.SelectedValue;
			config["linkLogoWidth"] = linkLogoWidth.Text;
			config["linkLogoHeight"] = linkLogoHeight.Text;
			config["uploadWebPath"] = uploadWebPath.Text;
			config["uploadType"] = uploadType.Text;
			config["uploadSize"] = uploadSize.Text;
			config["smtpServer"] = smtpServer.Text;
			config["headCode"] = Melrilin.Strings.Function.convertXmlString(HeadCode.Text);
			config["pageCode"] = Melrilin.Strings.Function.convertXmlString(PageCode.Text);
			config["footCode"] = Melrilin.Strings.Function.convertXmlString(FootCode.Text);

			try
			{
				// Nothing is committed until this call. If it throws, no script is written and the
				// catch shows the red failure label instead.
				config.AcceptChanges();
				// JavaScriptStringEncode escapes quotes and backslashes, so the name stays inside
				// the single-quoted script literals below.
				string jsSiteName = HttpUtility.JavaScriptStringEncode(siteName.Text);
				// After the alert, the script stores the name plus a "§" marker in top.window.name
				// and sets the top document title to the name followed by the control panel text.
				// It then reloads the current URL, a fresh GET request that runs loadConfig again
				// with the saved values.
				Response.Write("<script>alert('系统设置修改成功！');top.window.name='" + jsSiteName + "§';top.document.title = '" + jsSiteName + " - 控制面板';location.href = location.href;</script>");
			}
			catch
			{
				label.Text = "系统设置修改失败！";
				label.ForeColor = System.Drawing.Color.Red;
				label.Visible = true;
			}
		}

		//清空缓存
		protected void ClearCache_OnClick(Object sender, EventArgs E)
		{
			if(!user.IsAdmin)
			{
				strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！");
				return;
			}
			// The three keys are removed from the application-wide Cache. The session entry is
			// removed for the current user only, so other sessions keep their own userPowerCache.
			Cache.Remove("languageCache");
			Cache.Remove("configCache");
			Cache.Remove("classCache");
			Session.Remove("userPowerCache");
			// The second argument is script text that reloads the page after the message is shown.
			user.MessageShow("手工清空系统缓存成功", "location.href = location.href;");
		}
		#endregion

		#region Function Bank
		//读取配置
		protected void loadConfig()
		{
			// The empty table is replaced by each lookup below; tb is reused for every list.
			DataTable tb = new DataTable();
			// Plain text settings are copied straight from config by the same keys Submit_OnClick
			// writes.
			siteName.Text = config["siteName"];
			siteUrl.Text = config["siteUrl"];
			siteEmail.Text = config["siteEmail"];
			siteLogo.Text = config["siteLogo"];
			Description.Text = config["description"];
			keyWords.Text = config["keyWords"];
			pageSize.Text = config["pageSize"];
			titleImgWidth.Text = config["titleImgWidth"];
			cBindNum.Text = config["cBindNum"];
			dateFormat.Text = config["dateFormat"];
			remarkHide.Text = config["remarkHide"];
			noDownDomains.Text = config["noDownDomains"];
			markImgSrc.Text = config["markImgSrc"];
			linkLogoWidth.Text = config["linkLogoWidth"];
			linkLogoHeight.Text = config["linkLogoHeight"];
			uploadWebPath.Text = config["uploadWebPath"];
			uploadType.Text = config["uploadType"];
			uploadSize.Text = config["uploadSize"];
			smtpServer.Text = config["smtpServer"];
			HeadCode.Text = config["headCode"];
			PageCode.Text = config["pageCode"];
			FootCode.Text = config["footCode"];
			denyRegUserID.Text = config["denyRegUserID"];
			refreshTimeSpan.Text = config["refreshTimeSpan"];

			//填充模型
			tb = config.GetModuleConfig();
			// Items[i] is the item just added only because the list starts empty here. The loop
			// selects the module whose @ID equals moduleID. If none matches, the DropDownList
			// falls back to its first item.
			for(int i=0; i < tb.Rows.Count; i++)
			{
				module.Items.Add(new ListItem(tb.Rows[i]["@Name"].ToString(), tb.Rows[i]["@ID"].ToString()));
				if(tb.Rows[i]["@ID"].ToString() == config["moduleID"])
				{
					module.Items[i].Selected = true;
				}
				else
				{
					module.Items[i].Selected = false;
				}
			}
			tb.Clear();

			//根据模型填充皮肤配置
			tb = config.GetModuleSkinConfig(module.SelectedValue);
			// Must follow the module loop, because module.SelectedValue decides which skins are
			// listed. Each item's value is the row's #text, which is compared with the stored
			// skinPath.
			for(int i=0; i < tb.Rows.Count; i++)
			{
				skinPath.Items.Add(new ListItem(tb.Rows[i]["@skinName"].ToString(), tb.Rows[i]["#text"].ToString()));
				if(tb.Rows[i]["#text"].ToString() == config["skinPath"])
				{
					skinPath.Items[i].Selected = true;
				}
				else
				{
					skinPath.Items[i].Selected = false;
				}
			}

			//填充语言配置
			tb = config.GetLanguageConfig();
			// Same pattern as the module list: the item whose @ID equals languageID is selected.
			for(int i=0; i < tb.Rows.Count; i++)
			{
				language.Items.Add(new ListItem(tb.Rows[i]["@Name"].ToString(), tb.Rows[i]["@ID"].ToString()));
				if(tb.Rows[i]["@ID"].ToString() == config["languageID"])
				{
					language.Items[i].Selected = true;
				}
				else
				{
					language.Items[i].Selected = false;
				}
			}
			tb.Clear();
			
			//填充数据库驱动
			tb = config.GetAdoCmdConfigList();
			for(int i=0; i < tb.Rows.Count; i++)
			{
				adocmd.Items.Add(new ListItem(tb.Rows[i]["@Name"].ToString(), tb.Rows[i]["@ID"].ToString()));
				if(tb.Rows[i]["@ID"].ToString() == config["adocmdID"])
				{
					adocmd.Items[i].Selected = true;
				}
				else
				{
					adocmd.Items[i].Selected = false;
				}
			}
			tb.Clear();
			
			//填充模版
			tb = bind.returnDataTable(user.templateDt, "type = 'list.ascx'", "", 0);
			// Template rows are filtered from user.templateDt by type: list.ascx here, show.ascx
			// for templateShow. Selection happens in a second pass over the finished list.
			for(int i=0; i < tb.Rows.Count; i++)
			{
				templateList.Items.Add(new ListItem(tb.Rows[i]["Name"].ToString(), tb.Rows[i]["ID"].ToString()));
				
			}
			tb.Clear();
			for(int i=0; i < templateList.Items.Count; i++)
			{
				if(templateList.Items[i].Value == config["templateListID"])
				{
					templateList.Items[i].Selected = true;
				}
				else
				{
					templateList.Items[i].Selected = false;
				}
			}
			// Same two-pass fill for the show templates, matched against templateShowID.
			tb = bind.returnDataTable(user.templateDt, "type = 'show.ascx'", "", 0);
			for(int i=0; i < tb.Rows.Count; i++)
			{
				templateShow.Items.Add(new ListItem(tb.Rows[i]["Name"].ToString(), tb.Rows[i]["ID"].ToString()));
				
			}
			tb.Clear();
			for(int i=0; i < templateShow.Items.Count; i++)
			{
				if(templateShow.Items[i].Value == config["templateShowID"])
				{
					templateShow.Items[i].Selected = true;
				}
				else
				{
					templateShow.Items[i].Selected = false;
				}
			}
			//配置
			for(int i=0; i < listStyle.Items.Count; i++)
			{
				if(listStyle.Items[i].Value == config["listStyle"])
				{
					listStyle.Items[i].Selected = true;
				}
				else
				{
					listStyle.Items[i].Selected = false;
				}
			}
			for(int i=0; i < markImgAlign.Items.Count; i++)
			{
				if(markImgAlign.Items[i].Value == config["markImgAlign"])
				{
					markImgAlign.Items[i].Selected = true;
				}
				else
				{
					markImgAlign.Items[i].Selected = false;
				}
			}
			// One query feeds both group lists, ordered by GroupID. tb is cleared only after the
			// second loop has read it.
			dp.CommandText = "SELECT * FROM [UserGroup] ORDER BY GroupID ASC";
			tb = dp.DataTableSQL();
			for(int i=0; i < tb.Rows.Count; i++)
			{
				defaultGroupID.Items.Add(new ListItem(tb.Rows[i]["GroupName"].ToString(), tb.Rows[i]["GroupID"].ToString()));
				if(tb.Rows[i]["GroupID"].ToString() == config["defaultGroupID"])
				{
					defaultGroupID.Items[i].Selected = true;
				}
				else
				{
					defaultGroupID.Items[i].Selected = false;
				}
			}

			// Same rows again, this time matched against guestGroupID.
			for(int i=0; i < tb.Rows.Count; i++)
			{
				guestGroupID.Items.Add(new ListItem(tb.Rows[i]["GroupName"].ToString(), tb.Rows[i]["GroupID"].ToString()));
				if(tb.Rows[i]["GroupID"].ToString() == config["guestGroupID"])
				{
					guestGroupID.Items[i].Selected = true;
				}
				else
				{
					guestGroupID.Items[i].Selected = false;
				}
			}
			tb.Clear();
			
			for(int i=0; i < IsSignCode.Items.Count; i++)
			{
				if(IsSignCode.Items[i].Value == config["IsSignCode"])
				{
					IsSignCode.Items[i].Selected = true;
				}
				else
				{
					IsSignCode.Items[i].Selected = false;
				}
			}
			// For the radio lists, if no option's value equals the stored setting, no option ends
			// up checked.
			for(int i=0; i < openWinMethod.Items.Count; i++)
			{
				if(config["openWinMethod"] == openWinMethod.Items[i].Value)
				{
					openWinMethod.Items[i].Selected = true;
				}
				else
				{
					openWinMethod.Items[i].Selected = false;
				}
			}
			for(int i=0; i < titleImgAlign.Items.Count; i++)
			{
				if(config["titleImgAlign"] == titleImgAlign.Items[i].Value)
				{
					titleImgAlign.Items[i].Selected = true;
				}
				else
				{
					titleImgAlign.Items[i].Selected = false;
				}
			}
			
			for(int i=0; i < listHits.Items.Count; i++)
			{
				if(config["listHits"] == listHits.Items[i].Value)
				{
					listHits.Items[i].Selected = true;
				}
				else
				{
					listHits.Items[i].Selected = false;
				}
			}
			
			for(int i=0; i < showNewPic.Items.Count; i++)
			{
				if(config["showNewPic"] == showNewPic.Items[i].Value)
				{
					showNewPic.Items[i].Selected = true;
				}
				else
				{
					showNewPic.Items[i].Selected = false;
				}
			}
			
			for(int i=0; i < refreshForbidden.Items.Count; i++)
			{
				if(config["refreshForbidden"] == refreshForbidden.Items[i].Value)
				{
					refreshForbidden.Items[i].Selected = true;
				}
				else
				{
					refreshForbidden.Items[i].Selected = false;
				}
			}
			
			for(int i=0; i < autoDownImg.Items.Count; i++)
			{
				if(config["autoDownImg"] == autoDownImg.Items[i].Value)
				{
					autoDownImg.Items[i].Selected = true;
				}
				else
				{
					autoDownImg.Items[i].Selected = false;
				}
			}
			
			for(int i=0; i < imgWithMark.Items.Count; i++)
			{
				if(config["imgWithMark"] == imgWithMark.Items[i].Value)
				{
					imgWithMark.Items[i].Selected = true;
				}
				else
				{
					imgWithMark.Items[i].Selected = false;
				}
			}
		}

		//填充新的模型皮肤选择
		private void module_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Rebuilds only the skin list. On this postback loadConfig does not run, so the other
			// controls keep their current values.
			DataTable tb = new DataTable();
			tb = config.GetModuleSkinConfig(module.SelectedValue);
			// Cleared first so the previous module's skins do not remain, and so Items[i] lines up
			// with row i in the loop below.
			skinPath.Items.Clear();
			for(int i=0; i < tb.Rows.Count; i++)
			{
				skinPath.Items.Add(new ListItem(tb.Rows[i]["@skinName"].ToString(), tb.Rows[i]["#text"].ToString()));
				// The stored skinPath is selected if the new module offers it. Otherwise the list
				// shows its first item, which is what a save would then store.
				if(tb.Rows[i]["#text"].ToString() == config["skinPath"])
				{
					skinPath.Items[i].Selected = true;
				}
				else
				{
					skinPath.Items[i].Selected = false;
				}
			}
		}
		#endregion
	}
}
