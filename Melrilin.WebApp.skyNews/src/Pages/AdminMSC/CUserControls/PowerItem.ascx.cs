/*
 * Answers permission questions for one user group, named by the groupid query string, so the
 * control's markup can show each permission item as a flag or as text. GPB and GPV both call
 * LoadPower first; it deserializes the group's GroupPower bytes into a DataTable and keeps it in
 * ViewState. Each of them then scans for the first row whose "@Path" column equals the lowercased
 * path, and reads the named column from that row. A missing group or a path with no matching row
 * gives false from GPB and an empty string from GPV.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC.CUserControls
{
    /// <summary>
    /// 用于构建用户组权限列表
    /// </summary>
    public class PowerItem : baseUserControl
    {

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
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
        }

        /// <summary>
        /// 权限图案构建 布尔型
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        protected bool GPB(string Path, string Name)
        {
            // LoadPower has to run before ViewState is read, because it is what fills "Power" on
            // the first call.
            LoadPower();
            DataTable dtPower = (DataTable)this.ViewState["Power"];

            bool b = false;
            // Only the requested path is lowercased, so a stored "@Path" value that holds capitals
            // never matches and the result stays false.
            for (int i = 0; i < dtPower.Rows.Count; i++)
            {
                // 对选择Path列表
                if (dtPower.Rows[i]["@Path"].ToString() == Path.ToLower())
                {
                    // 尝试转换类型，如果由于错误的转换出现异常，则立刻提示默认为false
                    // 该问题是由于Power信息的改变或者数据列表名的改变而导致。
                    try
                    {
                        // The text "on" counts as true. Any other value goes through bool.Parse,
                        // so "True" gives true, while "1" or "yes" throws and ends up false in the
                        // catch.
                        if (dtPower.Rows[i][Name].ToString() == "on")
                        {
                            b = true;
                        }
                        else
                            b = bool.Parse(dtPower.Rows[i][Name].ToString());

                    }
                    catch
                    {
                        b = false;
                    }
                    // Only the first row matching Path is used.
                    break;
                }
            }
            return b;
        }

        // 权限图案构建 字符串型
        protected string GPV(string Path, string Name)
        {
            LoadPower();
            DataTable dtPower = (DataTable)this.ViewState["Power"];

            string s = "";
            for (int i = 0; i < dtPower.Rows.Count; i++)
            {
                // 对选择Path列表
                if (dtPower.Rows[i]["@Path"].ToString() == Path.ToLower())
                {
                    // 尝试读取值，如果由于错误出现异常，则默认为空字符串
                    // 该问题是由于Power信息的改变或者数据列表名的改变而导致。
                    try
                    {
                        // An unknown column name throws and gives an empty string.
                        s = dtPower.Rows[i][Name].ToString();
                    }
                    catch
                    {
                        s = "";
                    }
                    break;
                }
            }
            return s;
        }

        /// <summary>
        /// Shared by GPB and GPV, so the database is queried at most once while ViewState holds the
        /// table.
        /// </summary>
        private void LoadPower()
        {
            // Loads once per page, then reuses ViewState across postbacks, so a changed groupid in
            // the query string is ignored.
            if (this.ViewState["Power"] == null)
            {
                string groupId = Request.QueryString["groupid"];


                dp.CommandText = "SELECT * FROM [UserGroup] WHERE GroupID = @GroupID";
                dp.Parameter.Add("GroupID", groupId);
                IDataReader idr = dp.ReaderExecuteSQL();
                // If several rows match, the last one wins.
                while (idr.Read())
                {
                    // The empty-string test also catches a DBNull column, which keeps the byte[]
                    // cast below from failing on null data.
                    if (idr["GroupPower"].ToString().Equals(""))
                    {
                        this.ViewState["Power"] = new DataTable();
                    }
                    else
                    {
                        // The deserialized object must be a DataTable, or the cast throws.
                        this.ViewState["Power"] = (DataTable)FormatterHelper.Deserialize((byte[])idr["GroupPower"]);
                    }
                }
                idr.Close();
                // 没有对应的用户组时，权限表为空
                if (this.ViewState["Power"] == null) this.ViewState["Power"] = new DataTable();
            }
        }
    }
}
