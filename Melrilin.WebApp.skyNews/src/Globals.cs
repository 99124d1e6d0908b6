/*
 * Holds the process-wide log, config, command and language objects and the fixed product strings.
 * CustomBase and baseUserControl read these fields in their initializers when each object is
 * created, so the fields must be assigned before any such object exists. EnableLog reads the
 * "EnableLog" app setting again on every access.
 */
using System;
using System.Web;
using System.Security.Cryptography;
using System.Web.Security;
using Melrilin.Strings;
using Melrilin.WebApp.Utility;
using Melrilin.LogProvider;
using Melrilin.AdoProvider;

namespace Melrilin.WebApp.skyNews
{
    #region public class Globals
    /// <summary>
    /// Globals 的摘要描述。
    /// </summary>
    public class Globals
    {
        #region 变量

        /// <summary>
        /// LogXml对象
        /// </summary>
        public static LogXml _LogXml = null;

        /// <summary>
        /// userConfig对象
        /// </summary>
        public static userConfig _userConfig = null;

        /// <summary>
        /// AdoCommand对象
        /// </summary>
        public static AdoCommand _AdoCommand = null;

        /// <summary>
        /// userLanguage对象
        /// </summary>
        public static userLanguage _userLanguage = null;

        /// <summary>
        /// 应用程序名称
        /// </summary>
        public static string appName = "云帆.Net新闻系统";
        /// <summary>
        /// 程序版本
        /// </summary>
        public static string appVersion = "1.2 正式版";
        /// <summary>
        /// 产品名称
        /// </summary>
        public static string productName = "skyNews";
        /// <summary>
        /// 公司标示
        /// </summary>
        public static string productPowered = "云帆";

        /// <summary>
        /// 应用程序启动时间
        /// </summary>
        public static DateTime ApplicationStartTime = DateTime.MinValue;

        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public Globals()
        {
        }
        #endregion

        #region 属性值
        /// <summary>
        /// 是否记录全局日志
        /// </summary>
        public static bool EnableLog
        {
            get
            {
                bool enableLog = false;
                try
                {
                    // A missing setting or a value Boolean.Parse rejects leaves false: "True"
                    // gives true, "yes" gives false.
                    enableLog = Boolean.Parse(Function.GetAppSettings("EnableLog"));
                }
                catch
                {
                }
                return enableLog;
            }
        }
        #endregion
    }
    #endregion
}
