/*
 * Gives the category and article helpers one way to share a request's objects. The constructor
 * copies the binder, power, data provider, user, error list and base path from a MasterPage. The
 * log, config, command and language objects come from Globals static fields when the object is
 * created. strError ends up as the master page's own list, so errors added here are seen by
 * anything reading mp.strError. ArticleInfo loads one article by a parameterised command, builds
 * article links under the category folder, and shortens titles and content with
 * Function.Str.CutLen.
 */
using System;
using System.Data;
using Melrilin.LogProvider;
using Melrilin.AdoProvider;
using Melrilin.WebApp.Utility;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews.Custom
{
    #region public class CustomBase
    /// <summary>
    /// CustomBase 的摘要描述。
    /// </summary>
    public class CustomBase
    {
        #region 定义变量
        /// <summary>
        /// 根目录
        /// </summary>
        protected string basePath = string.Empty;

        /// <summary>
        /// 默认提示框
        /// </summary>
        public System.Collections.ArrayList strError = new System.Collections.ArrayList();

        /// <summary>
        /// LogXml对象
        /// </summary>
        protected LogXml log = Globals._LogXml;

        /// <summary>
        /// userConfig对象
        /// </summary>
        protected userConfig config = Globals._userConfig;

        /// <summary>
        /// AdoCommand对象
        /// </summary>
        protected AdoCommand cmd = Globals._AdoCommand;

        /// <summary>
        /// userLanguage对象
        /// </summary>
        protected userLanguage lang = Globals._userLanguage;

        /// <summary>
        /// userBind对象
        /// </summary>
        protected userBind bind = null;

        /// <summary>
        /// userPower对象
        /// </summary>
        protected userPower power = null;

        /// <summary>
        /// DataProvider对象
        /// </summary>
        protected DataProvider dp = null;

        /// <summary>
        /// User对象
        /// </summary>
        protected skyNews.User user = null;

        /// <summary>
        /// MasterPage对象
        /// </summary>
        protected MasterPage mp = new MasterPage();

        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CustomBase(MasterPage mp)
        {
            // The MasterPage must be fully populated before construction, because the values are
            // copied once here rather than read later; the field initializer's own MasterPage is
            // discarded.
            this.mp = mp;
            bind = this.mp._userBind;
            power = this.mp._userPower;
            dp = this.mp._DataProvider;
            user = this.mp._User;
            strError = this.mp.strError;
            basePath = this.mp.basePath;
        }

        #endregion

    }
    #endregion

    #region public class ArticleInfo : CustomBase
    /// <summary>
    /// ArticleInfo 的摘要描述。
    /// </summary>
    public class ArticleInfo : CustomBase
    {
        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ArticleInfo(MasterPage mp)
            : base(mp)
        {
        }
        #endregion

        #region 新闻属性
        /// <summary>
        /// 新闻属性
        /// </summary>
        public DataRow this[object ArticleID]
        {
            get
            {
                // An ID that user.CheckVariable rejects adds a message to the shared error list
                // and yields null instead of throwing.
                if (!user.CheckVariable(ArticleID))
                {
                    strError.Add("对不起，您访问的页面不存在！");
                    return null;
                }
                // Command text and parameter are set on the data provider shared through the
                // MasterPage.
                dp.CommandText = cmd["Article", "SELECT_INDEX"];
                dp.Parameter.Add("ArticleID", ArticleID);
                DataTable dt = dp.DataTableSQL();
                // Zero or several rows both count as a failure and add the load-error message.
                if (dt.Rows.Count == 1)
                {
                    return dt.Rows[0];
                }
                strError.Add("新闻信息加载出错！");
                return null;
            }
        }
        #endregion

        #region 新闻链接
        /// <summary>
        /// 新闻链接
        /// </summary>
        public string GetUrl(object ArticleID, object ClassID)
        {
            // Example: ClassID 5, ArticleID 120 and extension ".html" give
            // "/Index/Catalog5/120.html"; the paged overload adds "_2" before the extension.
            return basePath + "Index/Catalog" + ClassID + "/" + ArticleID  + user.staticFileExt;
        }
        /// <summary>
        /// 新闻链接
        /// </summary>
        public string GetUrl(object ArticleID, object ClassID, int pageIndex)
        {
            return basePath + "Index/Catalog" + ClassID + "/" + ArticleID + "_" + pageIndex + user.staticFileExt;
        }
        #endregion

        #region 获取信息
        /// <summary>
        /// 截取
        /// </summary>
        public string GetTitle(string title, int length)
        {
            string tit = "";
            // The cut text is compared with the title after straight double quotes are turned into
            // full-width quotes. So a title containing a straight quote always gets the span, even
            // when it was not shortened.
            tit = Function.Str.CutLen(title, length);
            title = title.Replace("\"", "“");
            if (tit != title)
            {
                tit = "<span title=\"" + title + "\">" + tit + "</span>";
            }
            return tit;
        }
        /// <summary>
        /// 截取
        /// </summary>
        public string GetTitle(string title,string content, int length)
        {
            string tit = "";
            tit = Function.Str.CutLen(title, length);
            // Always wraps the cut title, with content attribute-encoded as the hover text.
            tit = "<span title=\"" + System.Web.HttpUtility.HtmlAttributeEncode(content) + "\">" + tit + "</span>";
            return tit;
        }
        /// <summary>
        /// 替换上传路径
        /// </summary>
        public string GetContent(string content,string Path)
        {
            // Swaps the upload placeholder token in stored content for the given path.
            return content.Replace("§uploadWebPath§", Path);
        }
        /// <summary>
        /// 截取
        /// </summary>
        public string GetContent(string content, int length)
        {
            string con = "";
            // The result is whatever CutLen returns for content and length.
            con = Function.Str.CutLen(content, length);
            if (con != content)
            {
                con = "" + con + "";
            }
            return con;
        }
        #endregion
    }
    #endregion
}
