/*
 * Request-side user object built on userBase. It holds the category and template tables other code
 * assigns; ClassInfo.BuildClass sets classDt. It reads app settings for the upload folder, the
 * static file extension and the allowed domains. GetIndexStr turns one page of a table's first
 * column into a comma list. RefreshForbidden uses a short-lived cookie to stop a request from
 * being processed again within a time window.
 */
using System;
using System.Data;
using System.Web;
using Melrilin.Strings;
using Melrilin.WebApp.Utility;

namespace Melrilin.WebApp.skyNews
{
    #region public class User : userBase
    /// <summary>
    /// User 的摘要描述。
    /// </summary>
    public class User : userBase
    {
        #region 定义变量

        /// <summary>
        /// 模块栏目缓存
        /// </summary>
        private DataTable _templateDt;

        /// <summary>
        /// 栏目缓存
        /// </summary>
        private DataTable _classDt;
        #endregion

        #region 属性
        /// <summary>
        /// 获取程序集版本
        /// </summary>
        public string GetVersion
        {
            get
            {
                // This is the version of the assembly containing this code, not the calling page.
                System.Reflection.Assembly info = System.Reflection.Assembly.GetExecutingAssembly();
                return info.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// 上传路径
        /// </summary>
        public string UploadSavePath
        {
            get
            {
                return Function.GetRealPath(GetAppSettings("UploadSavePath"));
            }
        }

        /// <summary>
        /// 静态页文件的后缀，如果用户没设置在App.config中,使用 .aspx后缀
        /// </summary>
        public string staticFileExt
        {
            get
            {
                string fext = ".aspx";
                try
                {
                    // ".aspx" stays only when GetAppSettings throws; any returned value, even an
                    // empty one, replaces it.
                    fext = GetAppSettings("staticFileExt");
                }
                catch
                {
                }
                return fext;
            }
        }

        /// <summary>
        /// 是否允许域名
        /// </summary>
        /// <returns></returns>
        public bool IsEnableDomain
        {
            get
            {
                string EnableDomain = GetAppSettings("EnableDomains");
                // With no EnableDomains setting, every request is allowed.
                if (EnableDomain == "")
                {
                    return true;
                }
                // The referrer's host is checked first; the request's own host is used only when
                // there is no referrer. Example: EnableDomains "hostA,hostB" allows a referrer
                // host of hostA.
                Uri referrer = HttpContext.Current.Request.UrlReferrer;
                if (CheckVariable(referrer))
                {
                    string host = referrer.Host;
                    if (host == "")
                    {
                        return false;
                    }
                    else
                    {
                        return Function.InArray(host, EnableDomain, ',');
                    }
                }
                else
                {
                    Uri requestUrl = HttpContext.Current.Request.Url;
                    if (CheckVariable(requestUrl))
                    {
                        string host = requestUrl.Host;
                        if (host == "")
                        {
                            return false;
                        }
                        else
                        {
                            return Function.InArray(host, EnableDomain, ',');
                        }

                    }
                    // No referrer and no request URL means the check fails.
                    return false;
                }
            }
        }

        /// <summary>
        /// 获取或设置栏目缓存
        /// </summary>
        public DataTable classDt
        {
            get
            {
                return _classDt;
            }
            set
            {
                _classDt = value;
            }
        }

        /// <summary>
        /// 获取或设置模块栏目缓存
        /// </summary>
        public DataTable templateDt
        {
            get
            {
                return _templateDt;
            }
            set
            {
                _templateDt = value;
            }
        }

        #endregion

        #region GetIndexStr

        /// <summary>
        /// 取得当前页的主键字符串
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <param name="page">页</param>
        /// <param name="pagesize">每页的行数</param>
        /// <returns>数组转换后的值</returns>
        public string GetIndexStr(DataTable dt, int page, int pagesize)
        {
            System.Text.StringBuilder tmpstr = new System.Text.StringBuilder();
            int count = dt.Rows.Count;
            if (count != 0)
            {
                // page is 1-based. Example: page 2 with pagesize 10 reads rows 10 to 19.
                for (int i = (page - 1) * pagesize; i < page * pagesize; i++)
                {
                    try
                    {
                        // Int32 keys are written bare and String keys in single quotes; any other
                        // column type adds nothing.
                        if (dt.Columns[0].DataType.ToString() == "System.Int32")
                        {
                            tmpstr.AppendFormat("{0},", dt.Rows[i][0]);
                        }
                        else if (dt.Columns[0].DataType.ToString() == "System.String")
                        {
                            tmpstr.AppendFormat("'{0}',", dt.Rows[i][0]);
                        }
                    }
                    catch
                    {
                        // Reading past the last row throws, and the loop stops there, so a short
                        // last page simply gives fewer ids.
                        break;
                    }
                }
            }
            // The trailing comma is removed; an empty table gives an empty list.
            return Function.DelLast(tmpstr.ToString(), ",");
        }
        #endregion

        #region RefreshForbidden
        /// <summary>
        /// 检测脚本刷新
        /// </summary>
        /// <param name="ClientInfo">COOKIE项目</param>
        /// <param name="timeSpan">时间间隔/秒</param>
        public void RefreshForbidden(string ClientInfo, double timeSpan)
        {
            HttpRequest Request = HttpContext.Current.Request;
            HttpResponse Response = HttpContext.Current.Response;
            HttpCookie aCookie = Request.Cookies["ForbiddenRefresh"];
            // The first request sets a cookie that expires timeSpan seconds from now.
            if (aCookie == null)
            {
                aCookie = new HttpCookie("ForbiddenRefresh");
                aCookie.Value = ClientInfo;
                aCookie.Expires = System.DateTime.Now.AddSeconds(timeSpan);
                Response.Cookies.Add(aCookie);
            }
            else
            {
                // While the browser still sends that cookie, the response becomes a page that
                // shows the cookie value and meta-refreshes to the same URL after timeSpan
                // seconds.
                Response.Write("<html><head><title></title><meta http-equiv=refresh content=\"" + timeSpan + ";URL=" + HttpUtility.HtmlAttributeEncode(Request.RawUrl) + "\"></head><body><p>" + HttpUtility.HtmlEncode(Request.Cookies["ForbiddenRefresh"].Value) + "</p></body></html>");
                // Ends the response so the rest of the page is not processed.
                Response.End();
            }
        }
        #endregion

    }
    #endregion
}
