/*
 * Builds an in-memory tree of news categories and answers lookups against it. BuildClass loads the
 * category rows only when the "classCache" entry is missing from the HTTP cache. MakeTreeStruct
 * then walks the rows depth-first from ParentID 0, filling Depth, SortID, ParentPath, ChildCount
 * and IsLast and passing unset template and code values from parent to child. MakeChildCollection
 * next lists each row's subtree, and the rows are copied in SortID order into the cached table
 * held in user.classDt. The indexers, URL builders, GetClassInfo and the list builders all filter
 * that table through bind.returnDataTable, so BuildClass must run on the request before any of
 * them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Caching;
using Melrilin.WebApp.Utility;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews.Custom
{
    #region public class ClassInfo : CustomBase
    /// <summary>
    /// ClassInfo 的摘要描述。
    /// </summary>
    public class ClassInfo : CustomBase
    {
        #region 定义变量
        /// <summary>
        /// 排序ID
        /// </summary>
        private int _SortID = 0;

        /// <summary>
        /// 分支路径
        /// </summary>
        private string _ParentPath = "";

        /// <summary>
        /// 是否为末节点
        /// </summary>
        private int _IsLast = 0;
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ClassInfo(MasterPage mp)
            : base(mp)
        {
        }
        #endregion

        #region 生成缓存
        /// <summary>
        /// 取得所有类别
        /// </summary>
        public DataRow this[object ClassID]
        {
            get
            {
                // ClassID is placed as text into a DataTable filter expression, so it must form a
                // valid value such as 5. A row comes back only when exactly one row matches; no
                // match gives null.
                DataTable dt=bind.returnDataTable(user.classDt, "ClassID = " + ClassID, "", 1);
                if (dt.Rows.Count == 1)
                {
                    return dt.Rows[0];
                }
                return null;
            }
        }
        /// <summary>
        /// 取得单个类别信息
        /// </summary>
        public string this[object ClassID, string columnName]
        {
            get
            {
                // Same lookup as the one-argument indexer, but returns one column as text. It
                // returns null unless exactly one row matches, and a column name not in the table
                // throws from the DataRow indexer.
                DataTable dt = bind.returnDataTable(user.classDt, "ClassID = " + ClassID, "", 1);
                if (dt.Rows.Count == 1)
                {
                    return dt.Rows[0][columnName].ToString();
                }
                return null;
            }
        }
        #endregion

        #region 获取信息
        /// <summary>
        /// 栏目链接
        /// </summary>
        public string GetUrl(object ClassID)
        {
            // Example: basePath "/", ClassID 5 and staticFileExt ".html" give
            // "/Index/Catalog5.html".
            return basePath + "Index/Catalog" + ClassID + user.staticFileExt;
        }
        /// <summary>
        /// 栏目连接
        /// </summary>
        public string GetUrl(object ClassID, object CustomUrl)
        {
            // A custom URL accepted by user.CheckVariable takes priority; otherwise this falls
            // back to the same catalog link as the one-argument overload.
            if (user.CheckVariable(CustomUrl))
            {
                string strCustomUrl = CustomUrl.ToString().Trim();
                // Absolute http(s) custom links are used as they are; any other custom value is taken
                // as relative to the site root.
                if (strCustomUrl.StartsWith("http://") || strCustomUrl.StartsWith("https://"))
                {
                    return strCustomUrl;
                }
                // Example: basePath "/site/" and custom value "about/us.html" give
                // "/site/about/us.html".
                return basePath + strCustomUrl;
            }
            return basePath + "Index/Catalog" + ClassID + user.staticFileExt;
        }
        /// <summary>
        /// 栏目链接
        /// </summary>
        public string GetUrl(object ClassID, int pageIndex)
        {
            // Page links add an underscore and the page number, e.g. ClassID 5, page 2 gives
            // "/Index/Catalog5_2.html".
            return basePath + "Index/Catalog" + ClassID + "_" + pageIndex + user.staticFileExt;
        }
        /// <summary>
        /// 取得栏目信息
        /// </summary>
        /// <param name="Condition">非Select语句where部分</param>
        /// <returns>数据集</returns>
        public DataTable GetClassInfo(string Condition)
        {
                // Condition is a DataTable filter expression, not SQL. No sort is given, and the
                // last argument is 0 where the indexers pass 1.
                return bind.returnDataTable(user.classDt, Condition, "", 0);
        }
        /// <summary>
        /// 取得栏目祖先链接
        /// </summary>

        public string GetParentPathUrl(string ParentPath, string splitString)
        {
            // ParentPath is the comma list of ids from the root down to the category itself, as
            // MakeTreeStruct builds it. Each id becomes one anchor preceded by splitString, so the
            // result starts with splitString. Example: "1,4" with " > " gives " > <a…>A</a> >
            // <a…>B</a>".
            string pageStr = "";
            string[] p = Function.SplitArray(ParentPath, ',');
            for (int i = 0; i < p.Length; i++)
            {
                // Each id costs two indexer lookups against the cached table, one for the name and
                // one for the custom URL.
                string title = this[p[i], "className"];
                string CustomUrl = this[p[i], "CustomUrl"];
                pageStr = pageStr + splitString + "<a href=\"" + GetUrl(p[i], CustomUrl) + "\">" + title + "</a>";
            }
            return pageStr;
        }
        #endregion
        #region 排序
        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="Condition">非Select语句where部分</param>
        /// <param name="Sort">排序</param>
        /// <returns>数据集</returns>
        public DataTable GetClassInfo(string Condition,string Sort)
        {
            // Sort is a DataView-style sort string such as "SortID ASC".
            return bind.returnDataTable(user.classDt, Condition, Sort, 0);
        }
        #endregion

        #region GetClassDropDownListOptions

        /// <summary>
        /// 下拉列表控件内容
        /// </summary>
        /// <param name="list">下拉列表</param>
        /// <param name="ChildCollection">栏目ID集合</param>
        public void GetClassDropDownListOptions(System.Web.UI.WebControls.DropDownList list,string ChildCollection)
        {
            // ChildCollection is a comma list of ids like those MakeChildCollection builds, and it
            // must hold at least one id for the IN list to parse. Rows are ordered by SortID, so
            // they appear in tree order.
            DataTable dpt = bind.returnDataTable(user.classDt, "ClassID IN (" + ChildCollection + ")" , "SortID ASC", 0);
            for (int i = 0; i < dpt.Rows.Count; i++)
            {
                int j = 0;
                string tmpstr = "";
                // Top-level rows have Depth 0 and get no bars. Example: Depth 2 with IsLast 1
                // gives "││└Name"; with IsLast 0 it gives "││├Name".
                for (; j < int.Parse(dpt.Rows[i]["Depth"].ToString()); j++)
                {
                    tmpstr = tmpstr + "│";
                }
                if (dpt.Rows[i]["IsLast"].ToString() == "1")
                {
                    tmpstr = tmpstr + "└";
                }
                else
                {
                    tmpstr = tmpstr + "├";
                }
                list.Items.Add(new System.Web.UI.WebControls.ListItem(tmpstr + dpt.Rows[i]["className"].ToString(), dpt.Rows[i]["ClassID"].ToString()));
            }
        }
        /// <summary>
        /// 下拉列表控件内容
        /// </summary>
        /// <param name="list">下拉列表</param>
        /// <param name="cid">选中的栏目ID</param>
        /// <param name="condition">筛选条件</param>
        public void GetClassDropDownListOptions(System.Web.UI.WebControls.DropDownList list, string cid,string condition)
        {
            // condition can be any filter expression over the cached table. Items are drawn with
            // the same prefixes as the overload above.
            DataTable dpt = bind.returnDataTable(user.classDt, condition, "SortID ASC", 0);
            for (int i = 0; i < dpt.Rows.Count; i++)
            {
                int j = 0;
                string tmpstr = "";
                for (; j < int.Parse(dpt.Rows[i]["Depth"].ToString()); j++)
                {
                    tmpstr = tmpstr + "│";
                }
                if (dpt.Rows[i]["IsLast"].ToString() == "1")
                {
                    tmpstr = tmpstr + "└";
                }
                else
                {
                    tmpstr = tmpstr + "├";
                }
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                li.Text=tmpstr + dpt.Rows[i]["className"].ToString();
                li.Value= dpt.Rows[i]["ClassID"].ToString();
                // The match is an exact string comparison against the ClassID text, so "5" selects
                // the item but " 5" does not.
                if (cid == dpt.Rows[i]["ClassID"].ToString())
                {
                    li.Selected = true;
                }
                else
                {
                    li.Selected = false;
                }
                list.Items.Add(li);
            }
        }
        #endregion

        #region GetClassOptionList
        /// <summary>
        /// 取得下拉列表选项
        /// </summary>
        public string GetClassOptionList(string cid)
        {
            string strtemp = "";
            // Only categories with EnableAdd = 1 are listed. The result is raw option markup, or
            // an empty string when no row qualifies.
            DataTable dpt = bind.returnDataTable(user.classDt, "EnableAdd = 1", "SortID ASC", 0);
            for (int i = 0; i < dpt.Rows.Count; i++)
            {
                int j = 0;
                // The selected attribute is written only on the option whose ClassID text equals
                // cid.
                strtemp = strtemp + "<option value=\"" + dpt.Rows[i]["ClassID"].ToString() + "\" " + (cid == dpt.Rows[i]["ClassID"].ToString() ? "selected" : "") + ">";
                for (; j < int.Parse(dpt.Rows[i]["Depth"].ToString()); j++)
                {
                    strtemp = strtemp + "│";
                }
                if (dpt.Rows[i]["IsLast"].ToString() == "1")
                {
                    strtemp = strtemp + "└";
                }
                else
                {
                    strtemp = strtemp + "├";
                }
                strtemp = strtemp + dpt.Rows[i]["className"].ToString() + "</option>";
            }
            return strtemp;
        }
        #endregion

        #region 取得加减号

        /// <summary>
        /// 取得加减号
        /// </summary>
        /// <param name="child">是否有子栏目</param>
        /// <param name="depth">当前深度</param>
        /// <param name="lastnode">是否为末节点</param>
        /// <returns>返回拼凑后的字符串</returns>
        public string GetImgSpacer(string child, string depth, string lastnode, string path)
        {
            // Adds one line image per depth level and then one end image. A minus image is used
            // when child is "0" and a plus image otherwise, each in its bottom variant when
            // lastnode is "1". Example: depth "2", child "3", lastnode "0" gives two line images
            // and then plusmiddle. path is used directly as the prefix of the image file names,
            // and a non-numeric depth makes int.Parse throw.
            string result = "";
            for (int i = 0; i < int.Parse(depth); i++)
            {
                result = result + "<img src=\"" + path + "admin_tree_line.gif\" align=absmiddle>";
            }
            if (child == "0")
            {
                result = result + ((lastnode == "1") ? "<img src=\"" + path + "admin_tree_minusbottom.gif\" align=absmiddle>" : "<img src=\"" + path + "admin_tree_minusmiddle.gif\" align=absmiddle>");
            }
            else
            {
                result = result + ((lastnode == "1") ? "<img src=\"" + path + "admin_tree_plusbottom.gif\" align=absmiddle>" : "<img src=\"" + path + "admin_tree_plusmiddle.gif\" align=absmiddle>");
            }
            return result;
        }
        #endregion

        #region 栏目树型
        /// <summary>
        /// 栏目树型
        /// </summary>
        /// <param name="SourceData">与树型有关的数据</param>
        /// <param name="ParentID">父ID</param>
        private DataTable MakeTreeStruct(DataTable SourceData, object Depth, object ParentID,object ParentPath)
        {
            DataRow[] foundRows;
            // Direct children of ParentID are visited in their existing SortID order and
            // renumbered in pre-order through the shared _SortID counter. So a parent always
            // numbers below its descendants and siblings keep their relative order. The counter is
            // never reset, so numbering continues from wherever this instance left it, starting at
            // 0 when the instance is new.
            foundRows = SourceData.Select("ParentID = " + ParentID, "SortID ASC");
            int count = 0;

            foreach (DataRow dr in foundRows)
            {
                _SortID++;
                count++;
                // The recursive call below overwrites _ParentPath and _IsLast, which is why both
                // are recomputed at the top of every iteration. Top-level rows get an empty
                // prefix; others get the parent's path plus a comma.
                if (user.CheckVariable(ParentPath))
                {
                    _ParentPath = ParentPath.ToString() + ",";
                }
                else
                {
                    _ParentPath = ParentPath.ToString();
                }
                // Only the final row of foundRows counts as the last sibling.
                if (count == foundRows.Length)
                {
                    _IsLast = 1;
                }
                else
                {
                    _IsLast = 0;
                }
                // Children inherit from the parent before the recursion reaches them, so inherited
                // values cascade: a grandchild with listStyle 0 takes its value from a child that
                // has already taken the parent's.
                DataRow[] childDr = SourceData.Select("ParentID = " + dr["ClassID"], "");
                int childDrLength = childDr.Length;
                foreach (DataRow drchild in childDr)
                {
                    // object.Equals with the literal 0 is true only when the stored value is a
                    // boxed Int32 zero.
                    if (object.Equals(drchild["listStyle"], 0))
                    {
                        drchild["listStyle"] = dr["listStyle"];
                    }
                    if (object.Equals(drchild["cTempID"], 0))
                    {
                        drchild["cTempID"] = dr["cTempID"];
                    }
                    if (object.Equals(drchild["newsTempID"], 0))
                    {
                        drchild["newsTempID"] = dr["newsTempID"];
                    }
                    if (user.CheckVariable(drchild["headCode"]) == false)
                    {
                        drchild["headCode"] = dr["headCode"];
                    }
                    if (user.CheckVariable(drchild["pageCode"]) == false)
                    {
                        drchild["pageCode"] = dr["pageCode"];
                    }
                    if (user.CheckVariable(drchild["footCode"]) == false)
                    {
                        drchild["footCode"] = dr["footCode"];
                    }
                }
                // The root call passes Depth -1, so top-level rows get 0 and their children 1.
                // ParentPath appends the row's own id, e.g. parent "3" and ClassID 7 give "3,7".
                // ChildCount counts direct children only.
                dr["Depth"] = Convert.ToInt32(Depth) + 1;
                dr["SortID"] = _SortID;
                dr["ParentPath"] = _ParentPath + dr["ClassID"];
                dr["ChildCount"] = childDrLength;
                dr["IsLast"] = _IsLast;
                dr.AcceptChanges();
                SourceData.AcceptChanges();
                // Recurses with this row's new Depth, ClassID and ParentPath, so the whole subtree
                // is numbered before the next sibling.
                MakeTreeStruct(SourceData, dr["Depth"], dr["ClassID"], dr["ParentPath"]);
            }
            // Returns the same table instance it was given, modified in place.
            return SourceData;
        }
        #endregion

        #region 建立子节点列表
        /// <summary>
        /// 建立子节点列表

        /// </summary>
        private void MakeChildCollection(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // ParentPath ends with the row's own id, so this selects the row itself along with
                // all its ancestors. Each of them gets the row's id appended. Example: rows 3
                // ("3") and 7 ("3,7") leave row 3 with "3,7" and row 7 with "7". Ids are appended
                // in the table's load order, not SortID order.
                DataRow[] parentDr = dt.Select("ClassID IN (" + dt.Rows[i]["ParentPath"] + ")", "");
                foreach (DataRow dr in parentDr)
                {
                    // The new column starts as DBNull, whose ToString is empty, so the first id is
                    // written without a leading comma.
                    if (dr["ChildCollection"].ToString() == "")
                    {
                        dr["ChildCollection"] = dr["ChildCollection"] + "" + dt.Rows[i]["ClassID"];
                    }
                    else
                    {
                        dr["ChildCollection"] = dr["ChildCollection"] + "," + dt.Rows[i]["ClassID"];
                    }
                    dr.AcceptChanges();
                }
                dt.AcceptChanges();
            }
        }
        #endregion

        #region BuildClass
        /// <summary>
        /// 建立栏目属性缓存
        /// </summary>
        public void BuildClass()
        {
            if (HttpContext.Current.Cache["classCache"] == null)
            {
                // Only reached when the cache entry is missing; every later call takes the else
                // branch until the entry is removed or evicted.
                dp.CommandText = cmd["aClass", "SELECT"];
                DataTable dt = dp.DataTableSQL();
                // These computed columns are filled by MakeTreeStruct and MakeChildCollection, not
                // by the query.
                dt.Columns.Add("Depth", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ParentPath", System.Type.GetType("System.String"));
                dt.Columns.Add("ChildCount", System.Type.GetType("System.Int32"));
                dt.Columns.Add("IsLast", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ChildCollection", System.Type.GetType("System.String"));
                // Setting this key throws if any (ClassID, SortID) pair in the loaded rows is
                // duplicated.
                dt.PrimaryKey = new DataColumn[] { dt.Columns["ClassID"], dt.Columns["SortID"] };
                // Rows with ParentID 0 are the roots; rows whose parent chain never reaches 0 are
                // not visited.
                dt = MakeTreeStruct(dt, -1, 0, "");
                MakeChildCollection(dt);
                // Copying rows in SortID order into a clone makes the cached table's physical row
                // order match the tree's pre-order.
                DataRow[] rows = dt.Select("", "SortID ASC");
                DataTable UpDt = dt.Clone();
                foreach (DataRow row in rows)
                {
                    DataRow newRow = UpDt.NewRow();
                    foreach (DataColumn col in row.Table.Columns)
                    {
                        newRow[col.ColumnName] = row[col];
                    }
                    UpDt.Rows.Add(newRow);
                }
                user.classDt = UpDt;
                UpDt.Dispose();
                // Cached with no absolute or sliding expiry and high priority, so the table is
                // rebuilt only after the entry is removed or evicted.
                HttpContext.Current.Cache.Add("classCache", user.classDt, null, System.DateTime.MaxValue, TimeSpan.Zero, CacheItemPriority.High, null);
                Config.writeLine.Append("(System Cache)建立所有新闻分类信息缓存\r\n");
            }
            else
            {
                // On a warm cache this still has to run, because it is what sets classDt on this
                // request's user object.
                user.classDt = (DataTable)HttpContext.Current.Cache["classCache"];
            }
        }
        #endregion
    }
    #endregion
}
