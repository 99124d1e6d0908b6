/*
 * Lets an administrator browse and edit a store of named SQL commands, grouped by table and
 * reached through `cmd`. Page_Load first hides every panel and button through initPage, then picks
 * one view from the query string. With no tableName it shows the table list (Panel1). With
 * tableName alone it shows that table's commands (Panel2), or an empty add form when
 * Action=AddNew. With tableName and indexID it shows the edit form (Panel3). The button handlers
 * write back through `cmd` and then redirect to, or rebind, the command list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Melrilin.WebApp.Utility;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
    public class AdoCmdManager : basePage
    {
        protected Label pageLabel;
        protected Panel Panel1;
        protected Panel Panel2;
        protected Panel Panel3;
        protected DataGrid DataGrid1;
        protected Repeater Repeater1;
        protected Button Button1;
        protected Button Submit;
        protected Button Delete;
        protected Button Copy;
        /// <summary>
        /// Holds the command ID as it was loaded, while CmdID holds the possibly edited ID;
        /// Submit_OnClick and Copy_OnClick use this value as the key of the stored command.
        /// </summary>
        protected HtmlInputHidden id;
        protected HtmlInputButton AddNew;
        protected HtmlInputButton Back;
        protected TextBox CmdID;
        protected TextBox TableName;
        protected TextBox sqlStr;
        protected TextBox description;
        protected RadioButtonList isSYS;

        private void Page_Load(object sender, EventArgs e)
        {
            // Non-admins get a permission message and the page stops here, before initPage, so no
            // view is bound.
            if (!user.IsAdmin) { strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！"); return; }
            // Every control starts hidden, and each Bind method then re-enables only its own panel
            // and buttons, so one view's controls never leak into another.
            initPage();

            // A missing or empty tableName selects the top-level table list.
            if (object.Equals(Request.QueryString["tableName"], null) || object.Equals(Request.QueryString["tableName"], "")) { BindtableList(); return; }

            if (!object.Equals(Request.QueryString["tableAction"], null) && !object.Equals(Request.QueryString["tableAction"], ""))
            {
                switch (Request.QueryString["tableAction"])
                {
                    case "AddNew"://新加数据 
                    case "Change"://更改数据
                    case "Delete"://删除数据
                    default:
                        break;
                }
            }
            else
            {
                // Without indexID the request concerns the whole table: Action=AddNew gives an
                // empty form, and anything else gives the command list.
                if (object.Equals(Request.QueryString["indexID"], null) || object.Equals(Request.QueryString["indexID"], ""))
                {
                    if (object.Equals(Request.QueryString["Action"], "AddNew")) { BindAddCmdInfo(Request.QueryString["tableName"].ToString()); return; }
                    BindtableCmdInfo(Request.QueryString["tableName"].ToString());
                    return;
                }
                // A Delete action that carries an indexID binds no view, so all controls stay
                // hidden.
                if (object.Equals(Request.QueryString["Action"], "Delete")) { return; }
                BindAdoCmdInfo(Request.QueryString["indexID"]);
            }
        }
        //页面初始化
        protected override void OnInit(EventArgs e)
        {
            // Page_Load must be attached to Load here, before base.OnInit, or it would never run.
            InitializeComponent(); base.OnInit(e);
        }
        //生成页面
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        
        //页面初始化
        private void initPage()
        {
            Panel1.Visible = false;
            Panel2.Visible = false;
            Panel3.Visible = false;
            pageLabel.Visible = false;
            Button1.Visible = false;
            Submit.Visible = false;
            Delete.Visible = false;
            Copy.Visible = false;
            AddNew.Visible = false;
            Back.Visible = false;
        }
        //返回
        protected void Button1_OnClick(object sender, System.EventArgs e)
        {
            if (!user.IsAdmin) { strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！"); return; }
        }
        //提交
        protected void Submit_OnClick(object sender, System.EventArgs e)
        {
            if (!user.IsAdmin) { strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！"); return; }

            // Each value is set right after its column is added, so indexes 0 to 4 follow column
            // order. The column names are the ones BindAdoCmdInfo reads back ("@id", "@System",
            // "sqlStr", "description").
            DataTable dataTableSQL = new DataTable();
            DataRow dataRow = dataTableSQL.NewRow();
            dataTableSQL.Columns.Add("@ID");
            dataRow[0] = CmdID.Text;
            dataTableSQL.Columns.Add("@tableName");
            dataRow[1] = TableName.Text;
            dataTableSQL.Columns.Add("@System");
            dataRow[2] = isSYS.SelectedValue;
            dataTableSQL.Columns.Add("sqlStr");
            // Only the SQL text is passed through Function.convertXmlString; the other fields are
            // stored as typed.
            dataRow[3] = Function.convertXmlString(sqlStr.Text);
            dataTableSQL.Columns.Add("description");
            dataRow[4] = description.Text;
            dataTableSQL.Rows.Add(dataRow);
            // The Action=AddNew query value survives the postback from the add form's URL, so it
            // decides between adding and updating.
            if (object.Equals(Request.QueryString["Action"], "AddNew"))
            {
                if (cmd.Contains(TableName.Text, CmdID.Text))
                {
                    user.MessageShowBack("您所添加的命令ID “" + CmdID.Text + "”在表“" + TableName.Text + "”中已经存在。");
                }
                cmd.Add(TableName.Text, dataTableSQL);
            }
            else
            {
                // On edit, a clash counts only when the ID was changed. Keeping "News_List" finds
                // itself but CmdID equals id.Value, so there is no message; renaming it to an
                // existing "News_Top" triggers the message.
                if (cmd.Contains(TableName.Text, CmdID.Text) && CmdID.Text != id.Value)
                {
                    user.MessageShowBack("您所修改的命令ID “" + CmdID.Text + "”在表“" + TableName.Text + "”中已经存在。");
                }
                // The command is keyed by the original id.Value, so a renamed command replaces its
                // old entry.
                cmd.Set(TableName.Text, id.Value, dataTableSQL);
            }
            Response.Redirect(basePath + "Admin/AdoCmdManager.aspx?tableName=" + TableName.Text);
        }
        //复制数据
        protected void Copy_OnClick(object sender, System.EventArgs e)
        {
            if (!user.IsAdmin) { strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！"); return; }
            // Copies the command loaded into the form, identified by its table and original ID.
            cmd.CopyTo(TableName.Text, id.Value);
            Response.Redirect(basePath + "Admin/AdoCmdManager.aspx?tableName=" + TableName.Text);
        }
        //删除
        protected void Delete_OnClick(object sender, System.EventArgs e)
        {
            if (!user.IsAdmin) { strError.Add("您无权执行 “" + lang.AppName + "” 操作，详情请与管理员联系！"); return; }

            // Same-named checkboxes post their checked values joined by commas under "chk". With
            // nothing checked, a client script alerts and goes back, and Response.End stops the
            // request.
            if (object.Equals(Request.Form["chk"], null) || object.Equals(Request.Form["chk"], ""))
            {
                Response.Write("<script>alert('请选择您要删除的命令(可多选)。');history.back();</script>"); Response.End();
            }
            // The table comes from the query string, not the form, since TableName belongs to the
            // hidden edit panel.
            string[] myArray = Function.SplitArray(Request.Form["chk"], ',');
            string tableName = Request.QueryString["tableName"];

            for (int i = 0; i < myArray.Length; i++)
            {
                cmd.Remove(tableName, myArray[i]);
            }
            // Page_Load runs before this click handler and has already bound the list, so it is
            // bound again to drop the removed rows.
            BindtableCmdInfo(tableName);
        }
        //单击绑定DataGrid事件
        protected void DataGrid1_ItemCreated(Object sender, DataGridItemEventArgs e)
        {
            //动态生成交互行为
            if (e.Item.ItemIndex >= 0)
            {
                //当鼠标放在行上时样式
                e.Item.Attributes.Add("onmouseover", "this.className='tdbg-dark';");
                //当鼠标离开时还原样式
                e.Item.Attributes.Add("onmouseout", "this.className='tdbg';");
            }
            // Only data rows get a btnChange link, built from the DataKeys entry at the row's
            // index. Header and footer rows have ItemIndex -1 and were also skipped for hover
            // styling above.
            switch (e.Item.ItemType)
            {
                case ListItemType.Item:
                case ListItemType.AlternatingItem:
                case ListItemType.EditItem:
                    HyperLink btnChange = (HyperLink)e.Item.FindControl("btnChange");
                    btnChange.NavigateUrl = basePath + "Admin/AdoCmdManager.aspx?tableName=" + DataGrid1.DataKeys[e.Item.ItemIndex];
                    break;
            }
        }

        /// <summary>
        /// Table-list view: binds every table name from `cmd` into DataGrid1 and shows the count in
        /// pageLabel.
        /// </summary>
        private void BindtableList()
        {
            Panel1.Visible = true;
            DataTable dataTable = cmd.GetAdoCmdTableList();
            DataGrid1.DataSource = dataTable.DefaultView;
            DataGrid1.DataBind();
            pageLabel.Text = "共有表 " + dataTable.Rows.Count + " 个";
            pageLabel.Visible = true;
        }
        /// <summary>
        /// Command-list view for one table: binds its commands to Repeater1, shows the count, and
        /// enables New, Back and Delete.
        /// </summary>
        private void BindtableCmdInfo(string tableName)
        {
            Panel2.Visible = true;
            DataTable dataTable = cmd.GetAdoCmdInfo(tableName);
            Repeater1.DataSource = dataTable.DefaultView;
            Repeater1.DataBind();
            pageLabel.Text = "共有命令 " + dataTable.Rows.Count + " 条";
            pageLabel.Visible = true;
            //新建命令
            AddNew.Attributes.Add("onclick", "location.href='/skyNews/Admin/AdoCmdManager.aspx?Action=AddNew&tableName=" + Server.UrlEncode(tableName) + "';");
            // The onclick set above returns with Action=AddNew and the URL-encoded table name,
            // which Page_Load routes to BindAddCmdInfo.
            AddNew.Visible = true;
            Back.Attributes.Add("onclick", "location.href='/skyNews/Admin/AdoCmdManager.aspx';");
            Back.Visible = true;
            Delete.Visible = true;
        }
        /// <summary>
        /// Edit view: loads one command by table and ID into the form and enables Submit (as an
        /// update), Back and Copy.
        /// </summary>
        private void BindAdoCmdInfo(string indexID)
        {
            Panel3.Visible = true;
            Submit.Visible = true;
            Submit.Text = "修 改";
            DataTable dataTable = cmd.GetAdoCmdInfo(Request.QueryString["tableName"],indexID);
            // The form is filled only for exactly one match; zero rows leave the fields empty but
            // Submit still visible.
            if (dataTable.Rows.Count == 1)
            {
                id.Value = dataTable.Rows[0]["@id"].ToString();
                CmdID.Text = dataTable.Rows[0]["@id"].ToString();
                TableName.Text = Request.QueryString["tableName"];
                TableName.ReadOnly = true;
                // Selects the radio item whose value equals the stored "@System" text and clears
                // the others, so an unknown value leaves none selected.
                for (int i = 0; i < isSYS.Items.Count; i++)
                {
                    if (isSYS.Items[i].Value == dataTable.Rows[0]["@System"].ToString())
                    {
                        isSYS.Items[i].Selected = true;
                    }
                    else
                    {
                        isSYS.Items[i].Selected = false;
                    }
                }
                sqlStr.Text = dataTable.Rows[0]["sqlStr"].ToString();
                description.Text = dataTable.Rows[0]["description"].ToString();
            }
            // The row's values are already copied into controls, so the table is released here.
            dataTable.Clear(); dataTable.Dispose();
            Back.Attributes.Add("onclick", "location.href='/skyNews/Admin/AdoCmdManager.aspx?tableName=" + Server.UrlEncode(TableName.Text) + "';");
            Back.Visible = true;
            // Returning false from the client confirm cancels the Copy postback.
            Copy.Attributes.Add("onclick", "if(!confirm('您确定要复制命令“" + id.Value + "”吗？'))return false;");
            Copy.Visible = true;
        }
        /// <summary>
        /// Add view: pre-fills CmdID with the table name and "_" (table "News" gives "News_") and
        /// locks TableName to that table.
        /// </summary>
        private void BindAddCmdInfo(string tableName)
        {
            Panel3.Visible = true;
            Submit.Visible = true;
            Submit.Text = "新 建";
            CmdID.Text = tableName + "_";
            TableName.Text = tableName;
            TableName.ReadOnly = true;
            Back.Attributes.Add("onclick", "location.href='/skyNews/Admin/AdoCmdManager.aspx?tableName=" + Server.UrlEncode(tableName) + "';");
            Back.Visible = true;
        }
    }
}
