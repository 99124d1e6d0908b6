/*
 * Builds an article search from query-string filters: a field with a keyword, a category, and a
 * date range. An index query counts the matches, and a second query fetches only the current
 * page's rows into Repeater1. A request with none of these parameters shows only the search form.
 * strWhere and strUrl grow together: each accepted filter adds a SQL condition and the matching
 * key/value for the pager links. ReplaceString wraps keyword occurrences in a colored font tag.
 */
namespace Melrilin.WebApp.skyNews.Pages
{
    using System;
    using System.Web;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Data.OleDb;
    using Melrilin.Strings;
    using Melrilin.WebApp.Utility;

    public class Search: basePage
    {
        protected System.Web.UI.WebControls.Panel SearchPanel;
        protected System.Web.UI.WebControls.Panel ResultPanel;
        protected System.Web.UI.WebControls.Label label;
        protected System.Web.UI.WebControls.Repeater Repeater1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            initPage();

            string where = base.Request.QueryString["where"];
            string keyword = base.Request.QueryString["keyword"];
            string cid = base.Request.QueryString["cid"];
            string beginDate = base.Request.QueryString["beginDate"];
            string endDate = base.Request.QueryString["endDate"];

            if (where == null && keyword == null && cid == null && beginDate == null && endDate == null)
            {
                SearchPanel.Visible = true;
                return;
            }

            ResultPanel.Visible = true;

            string strUrl = "";
            string strWhere = "";
            // Single quotes are doubled before the keyword is placed inside the LIKE string
            // literals; null stays null.
            string safeKeyword = (keyword == null) ? null : keyword.Replace("'", "''");
            DateTime parsedDate;

            if (where != null)
            {
                // strWhere is still empty at this point, so no AND is added for this first filter.
                if (strWhere != "")
                {
                    strWhere += "AND ";
                }
                strUrl = strUrl + "where=" + where + "&";

                if (keyword != null)
                {
                    strUrl = strUrl + "keyword=" + keyword + "&";
                }

                // Any other where value, including empty, uses the default, which searches title
                // and TextContent together; where=author&keyword=Li gives "author LIKE '%Li%' ".
                switch (where)
                {
                    case "title":
                        strWhere = strWhere + "title LIKE '%" + safeKeyword + "%' ";
                        break;
                    case "content":
                        strWhere = strWhere + "TextContent LIKE '%" + safeKeyword + "%' ";
                        break;
                    case "author":
                        strWhere = strWhere + "author LIKE '%" + safeKeyword + "%' ";
                        break;
                    case "userid":
                        strWhere = strWhere + "addUserid LIKE '%" + safeKeyword + "%' ";
                        break;
                    default:
                        strWhere = strWhere + "(title LIKE '%" + safeKeyword + "%' OR TextContent LIKE '%" + safeKeyword + "%') ";
                        break;
                }
            }

            if (user.CheckVariable(cid))
            {
                // The category filter uses ci's ChildCollection list for cid; an empty list drops
                // the filter and leaves cid out of strUrl.
                string child = ci[cid, "ChildCollection"];

                if (child != "")
                {
                    if (strWhere != "")
                    {
                        strWhere += "AND ";
                    }
                    strUrl = strUrl + "cid=" + cid + "&";
                    strWhere = strWhere + "classid IN (" + child + ") ";
                }
            }

            // A date is used only if DateTime.TryParse accepts it, but the original string, not
            // parsedDate, goes between the # delimiters of the Jet date literal.
            if (user.CheckVariable(beginDate) && DateTime.TryParse(beginDate, out parsedDate))
            {
                if (strWhere != "")
                {
                    strWhere += "AND ";
                }
                strUrl = strUrl + "beginDate=" + beginDate + "&";
                strWhere = strWhere + "Addtime >= #" + beginDate + "# ";
            }

            if (user.CheckVariable(endDate) && DateTime.TryParse(endDate, out parsedDate))
            {
                if (strWhere != "")
                {
                    strWhere += "AND ";
                }
                strUrl = strUrl + "endDate=" + endDate + "&";
                strWhere = strWhere + "Addtime <= #" + endDate + "# ";
            }

            if (user.CheckVariable(base.Request.QueryString["pagesize"]))
            {
                // The size added to the URL is bind.PageSize, not the raw query value.
                strUrl += "pagesize=" + bind.PageSize + "&";
            }

            if (strWhere != "")
            {
                // For example, where=title&keyword=x with cid=5 whose ChildCollection is "5,6"
                // gives " WHERE title LIKE '%x%' AND classid IN (5,6) ".
                strWhere = " WHERE " + strWhere;
            }

            // The SEARCH_INDEX template receives the clause through {0}; the number of rows it
            // returns becomes bind.totalRecord.
            dp.CommandText = String.Format(cmd["Article", "SEARCH_INDEX"], strWhere);
            DataTable dtIndex = dp.DataTableSQL();
            bind.totalRecord = dtIndex.Rows.Count;

            if (bind.totalRecord > 0)
            {
                // GetIndexStr reduces the index rows to the slice for bind.PageIndex and
                // bind.PageSize, and that string fills the SEARCH template.
                string arrStr = user.GetIndexStr(dtIndex, bind.PageIndex, bind.PageSize);
                dp.CommandText = String.Format(cmd["Article", "SEARCH"], arrStr);

                DataTable dt = dp.DataTableSQL();
                Repeater1.DataSource = dt.DefaultView;
                Repeater1.DataBind();

                // Pager links reuse the accumulated filter parameters, so every page repeats the
                // same search.
                label.Text = GetSplitPageString("/skyNews/Index/Search.aspx?" + strUrl + "");
            }
            else
            {
                label.Text = "本次检索没有您想要的文章，请更换检索条件再试！";
                label.ForeColor = Color.Red;
            }

            label.Visible = true;
            dtIndex.Clear();
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void initPage()
        {
            SearchPanel.Visible = false;
            ResultPanel.Visible = false;
            label.Visible = false;
        }

        protected string ReplaceString(string str,string color)
        {
            // Replace matches the raw keyword case-sensitively, so only occurrences with exactly
            // the same case are colored.
            if (user.CheckVariable(base.Request.QueryString["keyword"]))
            {
                return str.Replace(base.Request.QueryString["keyword"], "<font color=" + color + ">" + base.Request.QueryString["keyword"] + "</font>");
            }
            else
            {
                return str;
            }
        }
    }
}
