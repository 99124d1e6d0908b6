/*
 * Chooses which user control file a page loads by setting CurrentUserControlPath on the given
 * UserControlBase, using the [Template] table held in the application cache. For list.ascx and
 * show.ascx it first checks view rights, the query-string ID and group lists. Failures are
 * collected in strError, and the method returns without setting a path. On success it copies the
 * class's head, page and foot code onto mp. A class whose template ID is 0 uses the configured
 * default. When no single template row matches, or for any other control path, the enabled
 * template whose type equals the control path is used. TemplateTypeList and TemplateDataRow query
 * the table directly through named commands from cmd.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Melrilin.WebApp.skyNews.Custom
{
    /// <summary>
    /// TemplateInfo
    /// 模板操作类
    /// </summary>
    public class TemplateInfo : CustomBase
    {
        #region 构造方法
        public TemplateInfo(MasterPage mp) : base(mp) { }
        #endregion

        /// <summary>
        /// 根据页面上下文绑定模板信息
        /// </summary>
        /// <param name="uc"></param>
        public void BuildTemplate(UserControlBase uc)
        {
            // 对模板缓存只读
            if (HttpContext.Current.Cache["templateCache"] == null)
            {
                // Loads the whole [Template] table once and caches it with no absolute or sliding
                // expiration, so later edits to the table are not seen until the entry is evicted
                // or the application restarts. Both branches leave the table in user.templateDt
                // for the lookups below.
                dp.CommandText = "SELECT * FROM [Template]";
                user.templateDt = dp.DataTableSQL();
                HttpContext.Current.Cache.Add("templateCache", user.templateDt, null, DateTime.MaxValue, TimeSpan.Zero, System.Web.Caching.CacheItemPriority.High, null);
                Config.writeLine.Append("(System Cache)建立模板信息的缓存\r\n");
            }
            else
            {
                // 从缓存中分配模板缓存到global模板内存中
                user.templateDt = (DataTable)HttpContext.Current.Cache["templateCache"];
            }

            // 只有当用户控件连接不为空的时候，其它情况都会引起io
            if (uc != null)
            {
                DataTable dt = new DataTable();

                if (mp.IndexUserControlPath == "list.ascx")
                {
                    // The class ID comes from the cid query-string parameter.
                    string classid = HttpContext.Current.Request.QueryString["cid"];

                    // 检查是否既有浏览权限
                    if (!power.GPB("View"))
                    {
                        // A failed view check is recorded but does not stop the checks that
                        // follow; the strError test further down ends the method.
                        strError.Add(lang["sharePage", "denyViewErrorInfo"]);
                    }

                    // 类检查,必须为数字，且文章类存在
                    if (!Strings.Function.Str.IsNum(classid))
                    {
                        strError.Add("分类索引ID必须为数字");
                    }
                    ClassInfo classInfo = new ClassInfo(mp);
                    // The class is looked up only for a numeric ID, so a non-numeric cid records
                    // both the numeric-ID error and the not-found error.
                    DataRow drClass = Strings.Function.Str.IsNum(classid) ? classInfo[classid] : null;
                    if (!user.CheckVariable(drClass))
                    {
                        strError.Add("您访问的页面不存在");
                    }
                    else
                    {
                        // 检查是否有浏览权限，有继续执行查询，没有则提示“没有权限浏览此分类”

                        // 组控制
                        string allowGroups = drClass["allowGroups"].ToString();
                        // An empty allowGroups opens the class to all groups. Otherwise the user's
                        // group must appear in the comma-separated list: for example, group 3
                        // passes "1,3,5" and group 4 fails. Admins skip this test.
                        if (!allowGroups.Equals("") && !user.IsAdmin)
                        {
                            if (!Strings.Function.InArray(user.userGroup.ToString(), allowGroups, ','))
                            {
                                strError.Add("对不起，该分类您无权浏览！");
                                return;
                            }
                        }
                    }
                    if (strError.Count > 0)
                    {
                        return;
                    }

                    // Reached only when no error was recorded, so the class row set here passed
                    // every check.
                    mp.ClassRow = drClass;

                    // Equals(0) is true only for a boxed Int32 zero. A class with cTempID 0 uses
                    // the templateListID config value, and one with cTempID 7 uses template 7;
                    // listStyle falls back to its config value the same way.
                    string templateID = drClass["cTempID"].Equals(0) ? config["templateListID"] : drClass["cTempID"].ToString();
                    string listStyle = drClass["listStyle"].Equals(0) ? config["listStyle"] : drClass["listStyle"].ToString();

                    mp.listStyle = listStyle;

                    // Head and foot code are overridden only when non-blank, while pageCode is
                    // always copied, so a blank pageCode replaces any earlier value with an empty
                    // string.
                    if (drClass["headCode"].ToString().Trim() != "")
                    {
                        mp.headCode = drClass["headCode"].ToString();
                    }
                    mp.pageCode = drClass["pageCode"].ToString();
                    if (drClass["footCode"].ToString().Trim() != "")
                    {
                        mp.footCode = drClass["footCode"].ToString();
                    }

                    dt = bind.returnDataTable(user.templateDt, "ID = " + templateID, "", 1);
                    // Only a single matching row sets the path; with none, the method falls
                    // through to the type-based lookup at the end.
                    if (dt.Rows.Count == 1)
                    {
                        uc.CurrentUserControlPath = dt.Rows[0]["Path"].ToString();
                        return;
                    }
                    dt.Clear();
                    dt.Dispose();
                }
                else if (mp.IndexUserControlPath == "show.ascx")
                {
                    // 检查是否短时间相同IP地址刷新
                    if (bool.Parse(config["refreshForbidden"]))
                    {
                        // When refreshForbidden is true, user.RefreshForbidden runs with this
                        // message and the number 3 before any other check.
                        user.RefreshForbidden("请稍后，正在导向页面。。。", 3);
                    }

                    string articleID = HttpContext.Current.Request.QueryString["ArticleID"];

                    // 检查是否既有浏览权限
                    if (!power.GPB("View"))
                    {
                        strError.Add(lang["sharePage", "denyViewErrorInfo"]);
                    }

                    // 类检查,必须为数字，且文章类存在
                    if (!Strings.Function.Str.IsNum(articleID))
                    {
                        strError.Add("文章索引ID必须为数字");
                    }
                    ArticleInfo article = new ArticleInfo(mp);
                    // The article is looked up even when the ID failed the numeric test, and a
                    // null row ends the method at once.
                    DataRow drArticle = article[articleID];
                    // 新闻不存在时，错误信息已由 ArticleInfo 加入
                    if (drArticle == null)
                    {
                        return;
                    }

                    // 阅读权限控制测试
                    string permitGroups = drArticle["permitGroups"].ToString();

                    ClassInfo classInfo = new ClassInfo(mp);
                    DataRow drClass = classInfo[drArticle["ClassID"]];
                    string classid = drClass["ClassID"].ToString();
                    string parentPath = drClass["ParentPath"].ToString();
                    string allowGroups = drClass["allowGroups"].ToString();

                    // 新建一个文章数据列,并进行相关操作，准备传送到模板
                    dt = drArticle.Table;
                    // Adds a ParentPath column to the table that owns drArticle and fills it from
                    // the class, then accepts the changes so the row reads as unchanged when it
                    // reaches mp.ArticleRow.
                    dt.Columns.Add("ParentPath");
                    drArticle.BeginEdit();
                    drArticle["ParentPath"] = parentPath;
                    drArticle.EndEdit();
                    drArticle.AcceptChanges();
                    dt.AcceptChanges();

                    // 浏览权限控制测试
                    if (!allowGroups.Equals(""))
                    {
                        // Unlike the list branch, this class-group test has no admin exemption;
                        // the article's own permitGroups list is then checked the same way.
                        if (!Strings.Function.InArray(user.userGroup.ToString(), allowGroups, ','))
                        {
                            strError.Add("对不起，该分类您无权浏览！");
                            return;
                        }
                    }
                    // 阅读权限控制测试
                    if (!permitGroups.Equals(""))
                    {
                        if (!Strings.Function.InArray(user.userGroup.ToString(), permitGroups, ','))
                        {
                            strError.Add("对不起，您无权阅读该新闻！");
                            return;
                        }
                    }
                    // 以上，任何一项内容出错则退出，不进行权限数据注入
                    if (strError.Count > 0)
                    {
                        return;
                    }

                    // 定向新闻检测
                    if (!drArticle["aUrl"].ToString().Equals(""))
                    {
                        // 注意，这里应该使用redirect来避免该页已经调用，而导致htmlcontrol对象无法赋值的错现象产生
                        // 具体错现现象是：cs文件中使用HttpContex.Current.Response.Redirect(drArticle["aUrl"].ToString());
                        // 当转向去定向窗口后，返回到本页，htmlcontrol对象的值将丢失。
                        HttpContext.Current.Response.Redirect(drArticle["aUrl"].ToString());
                        HttpContext.Current.Response.End();
                    }

                    // Only articles that passed every check and have no aUrl get here. The
                    // template ID chosen next uses the templateShowID config value when newsTempID
                    // is 0.
                    mp.ArticleRow = drArticle;

                    // 模板文件ID选择
                    string templateID = drClass["newsTempID"].Equals(0) ? config["templateShowID"] : drClass["newsTempID"].ToString();

                    if (drClass["headCode"].ToString().Trim() != "")
                    {
                        mp.headCode = drClass["headCode"].ToString();
                    }
                    mp.pageCode = drClass["pageCode"].ToString();
                    if (drClass["footCode"].ToString().Trim() != "")
                    {
                        mp.footCode = drClass["footCode"].ToString();
                    }

                    dt = bind.returnDataTable(user.templateDt, "ID = " + templateID, "", 1);
                    if (dt.Rows.Count == 1)
                    {
                        uc.CurrentUserControlPath = dt.Rows[0]["Path"].ToString();
                        return;
                    }
                    dt.Clear();
                    dt.Dispose();
                }

                // This default lookup is also reached when a list or show template ID matched no
                // single row. For example, for index.ascx the filter is "type = 'index.ascx' AND
                // Enable = 1", and the path is set only when exactly one enabled row has that
                // type.
                dt = Melrilin.AdoProvider.DataProvider.ConvertDataTable(user.templateDt, "type = '" + mp.IndexUserControlPath + "' AND Enable = 1", "", 1);
                if (dt.Rows.Count == 1)
                {
                    uc.CurrentUserControlPath = dt.Rows[0]["Path"].ToString();
                }
                dt.Clear();
                dt.Dispose();
            }
        }


        /// <summary>
        /// 已绑定ssTemplate表，读取用户控件
        /// </summary>
        /// <returns></returns>
        public DataTable TemplateTypeList()
        {
            // Does not read the cached templateDt; it runs the named command through dp on every
            // call.
            dp.CommandText = cmd["Template", "TYPE_DISTINCT"];
            return dp.DataTableSQL();
        }

        /// <summary>
        /// 读取模板信息行
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable TemplateDataRow(string ID)
        {
            // Returns a DataTable rather than a single row, so callers take the row from it
            // themselves.
            dp.CommandText = cmd["Template", "SELECT_INDEX"];
            dp.Parameter.Add("ID", ID);
            return dp.DataTableSQL();
        }

    }
}
