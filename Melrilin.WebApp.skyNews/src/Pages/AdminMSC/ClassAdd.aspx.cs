/*
 * Admin form that adds or edits a category row in aClass. On the first request only, it fills the
 * dropdowns with list templates, detail templates, title CSS styles and user groups. The classid
 * query value then chooses the mode. Without it, the page sets defaults for adding. With it, the
 * page loads that row and selects matching options. Button1_OnClick uses the same classid test to
 * choose between an INSERT and an UPDATE. It builds named parameters on `dp`, reports the outcome
 * in label1 and removes the "classCache" entry from the cache.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using Melrilin.WebApp.Utility;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
    public class ClassAdd : basePage
    {
        /// <summary>
        /// Carries the ID of the category being edited into the postback; the UPDATE uses it as its
        /// ClassID parameter.
        /// </summary>
        protected HtmlInputHidden classid;
        protected TextBox className;
        protected TextBox cUrl;
        protected TextBox cBindNum;
        protected TextBox HeadCode;
        protected TextBox PageCode;
        protected TextBox FootCode;
        protected DropDownList parentID;
        protected DropDownList listStyle;
        protected DropDownList cTempid;
        protected DropDownList newsTempID;
        protected RadioButtonList canAdd;
        protected RadioButtonList cInBar;
        protected RadioButtonList cInNav;
        protected RadioButtonList cBind;
        protected ListBox allowGroups;
        protected Label label1;
        protected RequiredFieldValidator RequiredFieldValidator;
        protected RegularExpressionValidator RegularExpressionValidator;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected RegularExpressionValidator Regularexpressionvalidator1;
        protected DropDownList linkColor;
        protected DropDownList targetMethod;
        protected Button Button1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Options and values are bound only on the first request. On postback the controls
            // keep their posted state, and rebinding here would append the options again and
            // overwrite the admin's input before Button1_OnClick reads it.
            if (Page.IsPostBack) { return; }

            //列表模板、内容模板
            DataTable tempDT = new DataTable();
            // Template options come from user.templateDt filtered on its type column; Name is
            // shown and ID is stored as the value.
            tempDT = bind.returnDataTable(user.templateDt, "type = 'list.ascx'", "", 0);
            for (int i = 0; i < tempDT.Rows.Count; i++)
            { cTempid.Items.Add(new ListItem(tempDT.Rows[i]["Name"].ToString(), tempDT.Rows[i]["ID"].ToString())); }
            // tempDT is reused for each lookup: cleared after its items are copied, then replaced
            // by the next result.
            tempDT.Clear();
            tempDT = bind.returnDataTable(user.templateDt, "type = 'show.ascx'", "", 0);
            for (int i = 0; i < tempDT.Rows.Count; i++)
            { newsTempID.Items.Add(new ListItem(tempDT.Rows[i]["Name"].ToString(), tempDT.Rows[i]["ID"].ToString())); }
            tempDT.Clear();

            //标题显示色CSS
            dp.CommandText = cmd["TitleCss", "SELECT"];
            // The command text comes from the `cmd` store by table and key; DataTableSQL runs it.
            // The option value is CssContent, so TitleCss stores the CSS content itself, not a
            // name.
            tempDT = dp.DataTableSQL();
            for (int i = 0; i < tempDT.Rows.Count; i++)
            { linkColor.Items.Add(new ListItem(tempDT.Rows[i]["CssName"].ToString(), tempDT.Rows[i]["CssContent"].ToString())); }
            tempDT.Clear();
            //会员组
            dp.CommandText = cmd["UserGroup", "SELECT"];
            tempDT = dp.DataTableSQL();
            for (int i = 0; i < tempDT.Rows.Count; i++)
            { allowGroups.Items.Add(new ListItem(tempDT.Rows[i]["GroupName"].ToString(), tempDT.Rows[i]["GroupID"].ToString())); }
            tempDT.Clear(); tempDT.Dispose();
            //添加分类
            if (!user.CheckVariable(Request.QueryString["classid"]))
            {
                // Add mode: cBindNum defaults from config and the parent list is built with no
                // preset selection.
                Button1.Text = " 添 加 "; cBindNum.Text = config["cBindNum"];
                ci.GetClassDropDownListOptions(parentID, "", "");
                return;
            }
            
            //修改分类资料
            Button1.Text = " 修 改 "; classid.Value = Request.QueryString["classid"];
            // Collects the category's stored allowGroups text for the group selection loop below.
            string strGroup = "";
            dp.CommandText = cmd["aClass", "SELECT_INDEX"];
            dp.Parameter.Add("classID", classid.Value);
            tempDT =  dp.DataTableSQL();
            // The form is filled only when exactly one row matches classid; otherwise the controls
            // keep their blank or default options.
            if (tempDT.Rows.Count == 1)
            {
                className.Text = tempDT.Rows[0]["className"].ToString();
                ci.GetClassDropDownListOptions(parentID, tempDT.Rows[0]["ParentID"].ToString(), "");
                cUrl.Text = tempDT.Rows[0]["CustomUrl"].ToString();
                cBindNum.Text = tempDT.Rows[0]["cBindNum"].ToString();
                HeadCode.Text = tempDT.Rows[0]["headCode"].ToString();
                PageCode.Text = tempDT.Rows[0]["pageCode"].ToString();
                FootCode.Text = tempDT.Rows[0]["footCode"].ToString();
                strGroup = tempDT.Rows[0]["allowGroups"].ToString();
                //标题列表色
                for (int i = 0; i < linkColor.Items.Count; i++)
                {
                    // Each loop like this selects the option whose Value equals the stored column
                    // text and clears the others. A stored value with no matching option leaves
                    // nothing selected in that control.
                    if (tempDT.Rows[0]["TitleCss"].ToString() == linkColor.Items[i].Value)
                    { linkColor.Items[i].Selected = true; }
                    else
                    { linkColor.Items[i].Selected = false; }
                }
                //列表显示模式
                for (int i = 0; i < listStyle.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["listStyle"].ToString() == listStyle.Items[i].Value)
                    { listStyle.Items[i].Selected = true; }
                    else
                    { listStyle.Items[i].Selected = false; }
                }
                //列表模板
                for (int i = 0; i < cTempid.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["cTempid"].ToString() == cTempid.Items[i].Value)
                    { cTempid.Items[i].Selected = true; }
                    else
                    { cTempid.Items[i].Selected = false; }
                }
                //内容模板
                for (int i = 0; i < newsTempID.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["newsTempID"].ToString() == newsTempID.Items[i].Value)
                    { newsTempID.Items[i].Selected = true; }
                    else
                    { newsTempID.Items[i].Selected = false; }
                }
                //打开方式
                for (int i = 0; i < targetMethod.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["targetMethod"].ToString() == targetMethod.Items[i].Value)
                    { targetMethod.Items[i].Selected = true; }
                    else
                    { targetMethod.Items[i].Selected = false; }
                }
                //审核管理
                for (int i = 0; i < canAdd.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["EnableAdd"].ToString() == canAdd.Items[i].Value)
                    { canAdd.Items[i].Selected = true; }
                    else
                    { canAdd.Items[i].Selected = false; }
                }
                //在导航中
                for (int i = 0; i < cInBar.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["cInBar"].ToString() == cInBar.Items[i].Value)
                    { cInBar.Items[i].Selected = true; }
                    else
                    { cInBar.Items[i].Selected = false; }
                }
                //在标签中
                for (int i = 0; i < cInNav.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["cInNav"].ToString() == cInNav.Items[i].Value)
                    { cInNav.Items[i].Selected = true; }
                    else
                    { cInNav.Items[i].Selected = false; }
                }
                //栏目绑定
                for (int i = 0; i < cBind.Items.Count; i++)
                {
                    if (tempDT.Rows[0]["cBind"].ToString() == cBind.Items[i].Value)
                    { cBind.Items[i].Selected = true; }
                    else
                    { cBind.Items[i].Selected = false; }
                }
                //会员组
                for (int i = 0; i < allowGroups.Items.Count; i++)
                {
                    // allowGroups is a multi-select list. Each item is selected when
                    // Function.InArray finds its value in strGroup split on ',', mirroring how
                    // ListBox_SelectedValues builds the value on save.
                    if (Function.InArray(allowGroups.Items[i].Value, strGroup, ','))
                    { allowGroups.Items[i].Selected = true; }
                    else
                    { allowGroups.Items[i].Selected = false; }
                }
            }
            // The row has been copied into controls, so the table is released.
            tempDT.Clear(); tempDT.Dispose();
        }
        //页面向导
        override protected void OnInit(EventArgs e)
        {
            // Page_Load must be attached to Load before base.OnInit runs.
            InitializeComponent(); base.OnInit(e);
        }
        //生成页面
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        //点击提交
        protected void Button1_OnClick(Object sender, EventArgs e)
        {
            // Non-admins return silently here; label1 is not shown.
            if (!user.IsAdmin) return;
            if (!user.CheckVariable(Request.QueryString["classid"]))
            {
                // A new category goes last among its siblings, at the highest SortID under the
                // chosen parent plus one. An empty result counts as 0, so the first child gets 1;
                // siblings numbered 1 to 4 give 5.
                dp.CommandText = "SELECT MAX(SortID) FROM [aClass] WHERE ParentID = @ParentID";
                dp.Parameter.Add("ParentID", parentID.SelectedValue);
                string sortID = dp.ReaderSQL(); sortID = sortID == "" ? "0" : sortID;
                // INSERT parameters are added by name. SortID is the computed next position; every
                // other value comes straight from the form.
                dp.CommandText = cmd["aClass", "INSERT"];
                dp.Parameter.Add("ClassName", className.Text);
                dp.Parameter.Add("ParentID", parentID.SelectedValue);
                dp.Parameter.Add("SortID", int.Parse(sortID) + 1);
                dp.Parameter.Add("CustomUrl", cUrl.Text);
                dp.Parameter.Add("TitleCss", linkColor.SelectedValue);
                dp.Parameter.Add("listStyle", listStyle.SelectedValue);
                dp.Parameter.Add("cTempid", cTempid.SelectedValue);
                dp.Parameter.Add("newsTempID", newsTempID.SelectedValue);
                dp.Parameter.Add("targetMethod", targetMethod.SelectedValue);
                dp.Parameter.Add("EnableAdd", canAdd.SelectedValue);
                dp.Parameter.Add("cInBar", cInBar.SelectedValue);
                dp.Parameter.Add("cInNav", cInNav.SelectedValue);
                dp.Parameter.Add("cBind", cBind.SelectedValue);
                dp.Parameter.Add("cBindNum", cBindNum.Text);
                // The selected groups are combined by ListBox_SelectedValues into the single
                // allowGroups value that the edit path later splits on ','.
                dp.Parameter.Add("allowGroups", user.ListBox_SelectedValues(allowGroups));
                dp.Parameter.Add("headCode", HeadCode.Text);
                dp.Parameter.Add("pageCode", PageCode.Text);
                dp.Parameter.Add("footCode", FootCode.Text);
                // Success means exactly one affected row. Only then is "classCache" removed, so no
                // older copy stays under that key.
                if (dp.NonQuerySQL() == 1)
                {
                    label1.Text = "分类“" + className.Text + "”添加成功！";
                    label1.ForeColor = System.Drawing.Color.BlueViolet;
                    Cache.Remove("classCache");
                }
                else
                {
                    label1.Text = "添加分类失败 ...";
                    label1.ForeColor = System.Drawing.Color.Red;
                }
                label1.Visible = true;
            }
            else
            {
                // The UPDATE sends no SortID, so an edited category keeps its position. ClassID,
                // taken from the hidden field, selects the row.
                dp.CommandText = cmd["aClass", "UPDATE"];
                dp.Parameter.Add("ClassName", className.Text);
                dp.Parameter.Add("ParentID", parentID.SelectedValue);
                dp.Parameter.Add("CustomUrl", cUrl.Text);
                dp.Parameter.Add("TitleCss", linkColor.SelectedValue);
                dp.Parameter.Add("listStyle", listStyle.SelectedValue);
                dp.Parameter.Add("cTempid", cTempid.SelectedValue);
                dp.Parameter.Add("newsTempID", newsTempID.SelectedValue);
                dp.Parameter.Add("targetMethod", targetMethod.SelectedValue);
                dp.Parameter.Add("EnableAdd", canAdd.SelectedValue);
                dp.Parameter.Add("cInBar", cInBar.SelectedValue);
                dp.Parameter.Add("cInNav", cInNav.SelectedValue);
                dp.Parameter.Add("cBind", cBind.SelectedValue);
                dp.Parameter.Add("cBindNum", cBindNum.Text);
                dp.Parameter.Add("allowGroups", user.ListBox_SelectedValues(allowGroups));
                dp.Parameter.Add("headCode", HeadCode.Text);
                dp.Parameter.Add("pageCode", PageCode.Text);
                dp.Parameter.Add("footCode", FootCode.Text);
                dp.Parameter.Add("ClassID", classid.Value);
                // The same exactly-one-row rule as the INSERT decides between the success and
                // failure messages.
                if (dp.NonQuerySQL() == 1)
                {
                    label1.Text = "分类“" + className.Text + "”修改成功！";
                    label1.ForeColor = System.Drawing.Color.BlueViolet;
                    Cache.Remove("classCache");
                }
                else
                {
                    label1.Text = "分类“" + className.Text + "”修改失败！";
                    label1.ForeColor = System.Drawing.Color.Red;
                }
                label1.Visible = true;
            }
            if (Cache["classCache"] != null) { Page.Cache.Remove("classCache"); }
        }
    }
}
