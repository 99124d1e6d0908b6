/*
 * Lists articles for administrators, with paging and a category filter, and deletes the rows the
 * user checks. Every request needs the Admin permission; initPage then hides the label, pager and
 * grid, and only the binding and delete paths make them visible again. On first load the category
 * dropdown is filled and set to reload the page with a cid query value, and BindData does a plain
 * listing unless a type query value is present. Delete_OnClick accepts the posted chk values only
 * when every comma-separated entry parses as a long, then runs the DELETE and rebinds.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using Melrilin.WebApp.Utility;

/// <summary>
/// 后台文章管理模块
/// function : 对已经发布的文章进行查询、修改、删除...等操作
/// </summary>
namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
    public class ArticleAdmin : basePage
    {
        protected DataGrid DataGrid1;
        protected Label label1;
        protected Label pageLabel;
        protected DropDownList ClassID;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Checked on postbacks as well, so no button handler runs for a user without Admin.
            if(!power.GPB("Admin"))
            {
                strError.Add(lang["sharePage", "denyViewErrorInfo"]);
                return;
            }

            // Hides everything up front, so a postback that does not rebind leaves the grid hidden
            // unless a handler shows it again.
            initPage();

            if(!Page.IsPostBack)
            {
                this.ci.GetClassDropDownListOptions(this.ClassID,this.Request.QueryString["cid"],"EnableAdd = 1");
                // Changing the category reloads the page with the new cid in the query string, so
                // filtering always happens on a fresh first load.
                ClassID.Attributes.Add("onchange","location.href='/skyNews/UserMSC/ArticleAdmin.aspx?cid=' + this.options[this.selectedIndex].value;");
                BindData();
            }
        }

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

        private void initPage()
        {
            label1.Visible = false;							//关闭错误提示信息显示
            pageLabel.Visible = false;						//分页栏状态显示
            DataGrid1.Visible = false;						//当前页数据列表显示	
        }

        private void BindData()
        {
            // A missing or empty type value gives the plain listing; any other value goes to
            // SearchGridBind.
            if(Request.QueryString["type"]==null || Request.QueryString["type"]=="")
            {
                GridBind();
            }
            else
            {
                SearchGridBind();
            }
        }

        //增加默认方法,取得所有文章列表
        private void GridBind()
        {
            string where="";
            string urlparam = "";
            // The filter applies only when cid is present and numeric; for cid=3, urlparam becomes
            // "cid=3&" so the pager links keep the filter.
            if(user.CheckVariable(Request.QueryString["cid"]) && Melrilin.Strings.Function.Str.IsNum(Request.QueryString["cid"]))
            {
                where = "WHERE Article.ClassID IN (" + ci[Request.QueryString["cid"], "ChildCollection"] + ")";
                urlparam = "cid="+Request.QueryString["cid"]+"&";
            }
            // The COUNT template receives the where clause in its placeholder; an empty string
            // counts all articles.
            dp.CommandText = string.Format(cmd["Article", "COUNT"],where);
            bind.totalRecord = dp.ScalarSQL();	//取得总记录数
            // With no rows the grid and pager stay hidden and only the message shows.
            if(bind.totalRecord == 0 )
            {
                label1.Text = "当前还没有添加任何新闻" ;
                label1.ForeColor = Color.Red ;
                label1.Visible = true ;
            }
            else
            {
                // The split-page SQL builder takes the filter without its "WHERE " prefix, along
                // with the current page index and page size from bind.
                dp.CommandText = Melrilin.Strings.Function.ConstructSplitSQL("Article","ArticleID","[Article] LEFT OUTER JOIN [aClass] ON (Article.classid = aClass.classID)",bind.PageIndex,bind.PageSize,"Article.*, aClass.className",1,where.Replace("WHERE ",""));
                bind.BindInfo_DataGrid(this.DataGrid1,dp, "");
                // Pager links are built on the base URL plus urlparam, so paging keeps the
                // category filter.
                pageLabel.Text = GetSplitPageString("/skyNews/UserMSC/ArticleAdmin.aspx?"+urlparam) ;
                pageLabel.Visible = true ;
            }
        }

        //创建/添加Item时候，对单个Item执行
        protected void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
        }

        //执行删除操作
        protected void Delete_OnClick(object sender, System.EventArgs e)
        {
            if(!power.GPB("Admin")) return;
            // When no box is checked the browser sends no chk field, so both null and empty count
            // as no selection.
            if( Request.Form["chk"] == null || Request.Form["chk"] == "" )
            {
                label1.Text = "请先选中要删除的记录(可多选)";
                label1.ForeColor = Color.Red;
                DataGrid1.Visible = true;
            }
            else
            {

                string strID;
                strID = Request.Form["chk"].ToString() ;

                // "12, 15,20" passes because each entry is trimmed before parsing; "12;15" fails
                // and nothing is deleted.
                if(!IsIdList(strID))
                {
                    label1.Text = "删除失败 ..." ;
                    label1.ForeColor = Color.Red ;
                    DataGrid1.Visible = true;
                }
                else
                {
                    // The checked id list is placed into the DELETE template's placeholder.
                    dp.CommandText = string.Format(cmd["Article", "DELETE"],strID);

                    int delCount = dp.NonQuerySQL() ;

                    if(delCount > 0)	
                    {
                        label1.Text = delCount + "条新闻删除成功！" ;
                        label1.ForeColor = Color.BlueViolet ;
                        // Rebinding uses the current query string, so the same filter and page are
                        // shown after deletion.
                        BindData();
                    }
                    else
                    {
                        label1.Text = "删除失败 ..." ;
                        label1.ForeColor = Color.Red ;
                        DataGrid1.Visible = true;
                    }
                }
            }
            label1.Visible = true ;		// 打开错误提示	
        }

        //检查是否为以逗号分隔的数字编号列表
        private static bool IsIdList(string value)
        {
            // Null or blank input is rejected, and a trailing comma such as "3," yields an empty
            // entry that fails TryParse.
            if(value == null || value.Trim() == "")
                return false;
            string[] ids = value.Split(',');
            for(int j = 0; j < ids.Length; j++)
            {
                long id;
                if(!long.TryParse(ids[j].Trim(), out id))
                    return false;
            }
            return true;
        }

        protected void DataGrid1_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header and footer items have a negative ItemIndex, so only data rows get the hover
            // style.
            if(e.Item.ItemIndex>=0)
            {
                e.Item.Attributes.Add("onmouseover","this.className='tdbg-dark';");
                e.Item.Attributes.Add("onmouseout","this.className='tdbg';");
            }
        }


        private void SearchGridBind()
        {
            string keyword;
            if(Request.QueryString["key"]!=null)
            {
                keyword=Request.QueryString["key"];
                if(keyword!="")
                {
                }
            }
        }
    }
}
