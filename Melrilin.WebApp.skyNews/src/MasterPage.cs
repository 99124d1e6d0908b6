using System;
using System.Text;
using System.Web;
using System.Collections;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Melrilin.WebApp.Utility;
using Melrilin.LogProvider;
using Melrilin.AdoProvider;
using Melrilin.Strings;

namespace Melrilin.WebApp.skyNews
{
    #region public class MasterPage
    /// <summary>
    /// MasterPage 的摘要描述。
    /// </summary>
	public class MasterPage
	{
        #region 变量
        /// <summary>
        /// 选中的类别
        /// </summary>
        public DataRow ClassRow;

        /// <summary>
        /// 选中的新闻
        /// </summary>
        public DataRow ArticleRow;

        /// <summary>
        /// 列表样式
        /// </summary>
        public string listStyle;

        /// <summary>
        /// 头部附加代码
        /// </summary>
        public string headCode;

        /// <summary>
        /// 主体附加代码
        /// </summary>
        public string pageCode;

        #region 引用的主要对象
        /// <summary>
        /// userBind对象
        /// </summary>
        public userBind _userBind = null;

        /// <summary>
        /// userPower对象
        /// </summary>
        public userPower _userPower = null;

        /// <summary>
        /// DataProvider对象
        /// </summary>
        public DataProvider _DataProvider = null;

        /// <summary>
        /// User对象
        /// </summary>
        public User _User = null;
        #endregion

        /// <summary>
        /// 是否重定向URL
        /// </summary>
        public ArrayList strDirectUrl = new ArrayList();
        /// <summary>
        /// 默认错误提示
        /// </summary>
        public ArrayList strError = new ArrayList();
        /// <summary>
        /// 系统版权
        /// </summary>
        public StringBuilder CopyRight = new StringBuilder();
        /// <summary>
        /// 页面标题
        /// </summary>
        public StringBuilder baseTitle = new StringBuilder();

        /// <summary>
        /// 是否转换繁体中文
        /// </summary>
        public bool EnableConvertToTraditionalChinese = false;

        /// <summary>
        /// 资源目录
        /// </summary>
        public string rPath = string.Empty;

        /// <summary>
        /// 皮肤目录
        /// </summary>
        public string rSkin = string.Empty;

        /// <summary>
        /// 标签供内容页调用
        /// </summary>
        public string IndexUserControlPath = string.Empty;

        /// <summary>
        /// 尾部附加代码
        /// </summary>
        public string footCode = string.Empty;

        /// <summary>
        /// 根目录
        /// </summary>
        private string _basePath = string.Empty;

        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
		public MasterPage()
		{
		}
        #endregion

        #region 经处理的ApplicationPath值
        /// <summary>
        /// 返回系统根目录
        /// </summary>
        /// <returns>根目录的路径</returns>
        public string basePath 
        {
            get
            {
                // An empty string marks "not yet computed", so the value is worked out once per
                // MasterPage and then reused.
                if (_basePath == string.Empty)
                {
                    _basePath = Function.AddLast(HttpContext.Current.Request.ApplicationPath, "/");
                }
                return _basePath;
            }
        }
        #endregion

        #region GetWebPath
        /// <summary>
        /// GetWebPath
        /// </summary>
        /// <returns>返回Web的绝对路径</returns>
        public string GetWebPath
        {
            get
            {
                // The scheme is always http, and Uri.Authority includes the port when it is not
                // the default.
                return "http://" + HttpContext.Current.Request.Url.Authority + basePath;
            }
        }
        #endregion

        #region GetWebFilePath
        /// <summary>
        /// GetWebFilePath
        /// </summary>
        /// <param name="config">参数对象</param>
        /// <returns>返回文件的绝对路径</returns>
        public string GetWebFilePath(userConfig config)
        {
            string uploadWebPath = config["uploadWebPath"];
            if (uploadWebPath.StartsWith("http://"))
            {
                return uploadWebPath;
            }
            return "http://" + HttpContext.Current.Request.Url.Authority + basePath + uploadWebPath;
        }
        #endregion

        #region ConvertContent
        /// <summary>
        /// 转换入库内容
        /// </summary>
        /// <param name="Content">文本</param>
        /// <param name="config">参数对象</param>
        /// <returns>转换后的文本</returns>
        public string ConvertContent(string Content, userConfig config)
        {
            // The upload URL is replaced first because, when relative, it begins with the site
            // URL. Replacing the site URL first would leave only the upload remainder behind the
            // site token.
            return Content.Replace(GetWebFilePath(config), "<§WebFilePath§>").Replace(GetWebPath, "<§WebPath§>");
        }
        #endregion

        #region ConvertToContent
        /// <summary>
        /// 转换入库内容
        /// </summary>
        /// <param name="Content">文本</param>
        /// <param name="config">参数对象</param>
        /// <returns>转换后的文本</returns>
        public string ConvertToContent(string Content, userConfig config)
        {
            // Exact reverse of ConvertContent, rebuilt from the current request, so stored content
            // follows whatever host serves it.
            return Content.Replace("<§WebFilePath§>", GetWebFilePath(config)).Replace("<§WebPath§>", GetWebPath);
        }
        #endregion

        #region ConvertKeyWords
        /// <summary>
        /// 转换入库内容
        /// </summary>
        /// <param name="KeyWords">关键词</param>
        /// <param name="trans">转换入库</param>
        /// <returns>转换后的文本</returns>
        public string ConvertKeyWords(string KeyWords,bool trans)
        {
            string newContent = "";
            if (trans)
            {
                // Storing turns commas into § and passes the result through Function.AddFirst and
                // AddLast with §; reading strips those ends and turns § back into commas.
                newContent = KeyWords.Replace(",", "§");
                newContent = Function.AddFirst(newContent, "§");
                newContent = Function.AddLast(newContent, "§");
            }
            else
            {
                newContent = Function.DelFirst(KeyWords, "§");
                newContent = Function.DelLast(newContent, "§");
                newContent = newContent.Replace("§", ",");
            }
            return newContent;
        }
        #endregion

    }
    #endregion
}
