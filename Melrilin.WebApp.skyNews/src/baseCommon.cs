using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Data;
using Melrilin.AdoProvider;
using Melrilin.WebApp.Utility;

namespace Melrilin.WebApp.skyNews
{
    using WebApp.skyNews.Custom;

    /// <summary>
    /// 公共处理类，继承至 system.web.page
    /// </summary>
    public class baseCommon : System.Web.UI.Page
    {
        /// <summary>
        /// 用户控件基类
        /// </summary>
        protected UserControlBase UserControlBase1 = new UserControlBase();
        /// <summary>
        /// 母版页基类
        /// </summary>
        protected MasterPage mp = new MasterPage();
        /// <summary>
        /// 基本路径
        /// </summary>
        protected string basePath = string.Empty;
        /// <summary>
        /// 绝对路径
        /// </summary>
        protected string rPath = string.Empty;
        /// <summary>
        /// 绝对路径
        /// </summary>
        protected string rSkin = string.Empty;
        /// <summary>
        /// 引导路径
        /// </summary>
        protected string controlPath = string.Empty;
        /// <summary>
        /// AdoProvider
        /// </summary>
        protected DataProvider dp = null;
        /// <summary>
        /// 系统日志
        /// </summary>
        protected Melrilin.LogProvider.LogXml log = Globals._LogXml;
        /// <summary>
        /// 系统配置类
        /// </summary>
        protected userConfig config = Globals._userConfig;
        /// <summary>
        /// 自动执行命令
        /// </summary>
        protected AdoCommand cmd = new AdoCommand(Globals._userConfig);
        /// <summary>
        /// 绑定多个控件
        /// </summary>
        protected userBind bind = new userBind();
        /// <summary>
        /// 语言包
        /// </summary>
        protected userLanguage lang = new userLanguage(Globals._userConfig);
        /// <summary>
        /// 版权信息
        /// </summary>
        protected StringBuilder CopyRight = new StringBuilder();
        /// <summary>
        /// 基本标题
        /// </summary>
        protected StringBuilder baseTitle = new StringBuilder();
        /// <summary>
        /// 权限类
        /// </summary>
        protected userPower power = new userPower();
        /// <summary>
        /// 系统用户处理
        /// </summary>
        protected User user = new User();
        /// <summary>
        /// 构造函数，初始化基本信息
        /// </summary>
        public baseCommon()
        {
            // The handlers are wired here so each derived page runs them; Init must fill mp and
            // the path fields first, because Load, PreRender and Render read them.
            this.Init +=
                new System.EventHandler(baseCommon_Init);
            this.Load +=
                new System.EventHandler(baseCommon_Load);
            this.PreRender +=
                new System.EventHandler(baseCommon_PreRender);
            this.Unload +=
                new System.EventHandler(this.baseCommon_Unload);
        }
        #region 生成默认信息
        /// <summary>
        /// 初始化生成默认信息
        /// </summary>
        private void baseCommon_Init(object sender, EventArgs e)
        {
            // When UserControlBase1 is null, the control, module and skin paths are not set here
            // and mp keeps its own values.
            if (UserControlBase1 != null)
            {
                // Links the control base to the same mp instance that the rest of this method
                // fills in.
                UserControlBase1._MasterPage = mp;
                //确定控制路径，自动增加“/”
                if (user.CheckVariable(UserControlBase1.ControlDir))
                    UserControlBase1.ControlDir = Melrilin.Strings.Function.AddLast(UserControlBase1.ControlDir
                        , "/");

                //设置基本控制路径信息
                if (!user.CheckVariable(UserControlBase1.ControlName))
                {
                    #region 设置默认单元
                    //当地址栏中不存在单元名称时，设置默认单元路径
                    if (!user.CheckVariable(Request.QueryString["g"]))
                    {
                        // With no "g" value the default control name is used, and then
                        // RewriterUtils.RewriterMark is called.
                        UserControlBase1.ControlName = UserControlBase1.DefaultControlName;
                        Melrilin.WebApp.Utility.URLRewriter.RewriterUtils.RewriterMark();
                    }
                    else
                    {
                        // A "g" value is accepted only when the "UrlRewriter" item is present in
                        // the request context, and Unload removes that item at the end of each
                        // request.
                        if (!HttpContext.Current.Items.Contains("UrlRewriter"))
                        {
                            Response.Write("对不起，非法的访问路径！");
                            Response.End();
                        }
                        string result = "";
                        string aspxName = Request.QueryString["g"];
                        // Each segment split on commas and both slashes is checked, and a segment
                        // of two or more characters made only of dots, such as "..", is refused; a
                        // single "." passes the length test.
                        foreach (string part in aspxName.Split(',', '/', '\\'))
                        {
                            string p = part.Trim();
                            if (p.Length > 1 && p.Trim('.').Length == 0)
                            {
                                Response.Write("对不起，非法的访问路径！");
                                Response.End();
                            }
                        }
                        // Commas become path separators, so g = "news,list" gives
                        // "news/list.ascx"; slashes already in the value are kept as they are.
                        string[] s = aspxName.Split(',');

                        for (int k = 0; k < s.Length; k++)
                        {
                            if (k != 0) result += "/";
                            result += s[k];
                        }
                        result += ".ascx";

                        UserControlBase1.ControlName = result;
                    }
                    // The path is lowercased, so ControlDir "Modules/" with "news/list.ascx" gives
                    // "modules/news/list.ascx". It is set only when ControlName was empty on
                    // entry, and it later becomes controlPath.
                    mp.IndexUserControlPath = (UserControlBase1.ControlDir
                            + UserControlBase1.ControlName).ToLower();
                    #endregion
                }
                //设置中央 SKIN 路径
                if (!user.CheckVariable(UserControlBase1.Modules))
                {
                    // The module folder comes from config with "/" added by AddLast, and rPath
                    // joins it to mp.basePath.
                    UserControlBase1.Modules = Melrilin.Strings.Function.AddLast(config[ConfigType.Modules, "@Modules"], "/");
                    mp.rPath = mp.basePath + UserControlBase1.Modules;
                }
                //设置皮肤 SKIN 路径
                if (!user.CheckVariable(UserControlBase1.skinPath))
                {
                    // The skin folder is handled the same way, and rSkin is mp.basePath plus that
                    // folder.
                    UserControlBase1.skinPath = Melrilin.Strings.Function.AddLast(config["skinPath"], "/");
                    mp.rSkin = mp.basePath + UserControlBase1.skinPath;
                }
            }
            #region Cookies 验证
            //验证用户浏览器Cookie是否可用
            if (!config.IsCookieSupport)
                Config.writeLine.Append("您的浏览器不支持 Cookie，系统所有基于 Cookie 的功能都不能实现！\r\n");
            #endregion

            //设置页面编码
            Response.Charset = config[ConfigType.System, "@Encoding"];
            // The content type is fixed to HTML, while the charset comes from the system section
            // of the config.
            Response.ContentType = "text/html";
            //设置页面处理信息
            user.dataType = config[ConfigType.AppSetting, "DataType"];
            user.connectionString = config[ConfigType.AppSetting, "connectionString"];
            // dataType and connectionString must be set on user before InstanceDataProvider is
            // called; the provider created here is disposed in Unload.
            dp = user.InstanceDataProvider();

            // Copies the paths resolved above into this page's fields, where PreRender's filter
            // table and the power and language paths use them.
            basePath = mp.basePath;
            rPath = mp.rPath;
            rSkin = mp.rSkin;
            controlPath = mp.IndexUserControlPath;
            lang.Path = controlPath;

            // The title takes the form "AppName - siteName".
            baseTitle.Append(lang.AppName);
            baseTitle.Append(" - ");
            baseTitle.Append(config["siteName"]);

            //设置配置信息
            Globals._AdoCommand = cmd;
            // Publishes this request's command and language objects through Globals, for code that
            // reads them there.
            Globals._userLanguage = lang;

            // mp carries dp, user, bind and power to the helpers built in Load (GroupInfo,
            // ClassInfo and TemplateInfo).
            mp._userBind = bind;
            mp._DataProvider = dp;
            mp._User = user;

            mp._userPower = power;

            mp.CopyRight = CopyRight;
            mp.baseTitle = baseTitle;

            mp.headCode = config["headCode"];
            mp.pageCode = config["pageCode"];
            mp.footCode = config["footCode"];
        }
        #endregion

        /// <summary>
        /// 加载连接信息
        /// </summary>
        private void baseCommon_Load(object sender, EventArgs e)
        {
            // GroupInfo is built over mp, so it relies on the dp and user that Init stored there.
            GroupInfo groupInfo = new GroupInfo(mp);
            #region Session 值验证

            //设定Session值
            if (!user.CheckVariable(Session["UserID"]))
            {
                // With no UserID in session, GetUserID fills user.userID, and whatever value
                // results is stored in session.
                user.GetUserID();
                //判断是否登录
                Session.Add("UserID", user.userID);
            }
            else
            {
                //获取Session值
                user.userID = Session["UserID"].ToString();
            }

            // The timeout check runs only for a non-empty id, and an AppTimeOut of 0 means no
            // expiry. With a 20-minute timeout and a last session at 10:00, a request at 10:15
            // passes (10:20 >= 10:15) and updates the session; one at 10:25 closes it.
            if (user.CheckVariable(user.userID))
            {
                int userAppOverTime = config.AppTimeOut;
                if (userAppOverTime == 0)
                {
                    Config.writeLine.Append("当前用户“" + user.userID + "”的会话状态无限时，无需更新\r\n");
                }
                else if (user.GetLastSession().AddMinutes(userAppOverTime) >= DateTime.Now)
                {
                    Config.writeLine.Append("当前用户“" + user.userID + "”实时更新其会话状态信息\r\n");
                    user.UpdateSession();
                }
                else
                {
                    // Session.Clear also removes GroupID and userPowerCache, so both are filled
                    // again by the code below.
                    Config.writeLine.Append("用户超时退出，清空当前的会话状态\r\n");
                    user.CloseSession();
                    Session.Clear();
                }
            }

            if (!user.CheckVariable(Session["GroupID"]))
            {//获取自由组的值
                Session.Add("GroupID", groupInfo.GetGroupID);
            }
            // int.Parse throws if the stored GroupID is not an integer string.
            user.userGroup = int.Parse(Session["GroupID"].ToString());

            #endregion

            #region Power
            // The permission table is fetched once per session and stored there; later requests
            // load power from the cached DataTable.
            if (Session["userPowerCache"] == null)
            {
                DataTable dt = new DataTable();
                dt = groupInfo.GetUserPowerInfo(user.userID);
                power.LoadFromDataTable(dt);
                Session.Add("userPowerCache", dt);
                dt.Dispose();
            }
            else
            {
                power.LoadFromDataTable((DataTable)Session["userPowerCache"]);
            }

            // Sets the permission path to the current control path, the same value lang.Path
            // received in Init.
            power.Path = controlPath;
            #endregion

            ClassInfo cInfo = new ClassInfo(mp);
            //建立下拉分类
            cInfo.BuildClass();
            //基础模板选择
            TemplateInfo tInfo = new TemplateInfo(mp);
            // The template is chosen for UserControlBase1 after the class data is built.
            tInfo.BuildTemplate(UserControlBase1);

            //站点自定义地址代码
            CustomUrl_GetInfo();
        }
        /// <summary>
        /// 生成版权信息
        /// </summary>
        private void baseCommon_PreRender(object sender, EventArgs e)
        {
            // Runs a second time so that errors or redirects queued by controls after Load are
            // handled before output is produced.
            CustomUrl_GetInfo();

            #region 生成自定义版权信息

            CopyRight.Append("\r\n<!--\r\n");
            CopyRight.Append("星河系列产品之\r\n");
            CopyRight.Append("\t\t" + Globals.appName + "\r\n");
            CopyRight.Append("产品名称：\t" + Globals.productName + "\r\n");
            CopyRight.Append("产品版本：\t" + "Version " + Globals.appVersion + "\r\n");
            CopyRight.Append("内部版本号\t" + user.GetVersion + "\r\n");
            CopyRight.Append("版权所有：\t星河 http://www.vendor.example \r\n");
            CopyRight.Append("技术支持：\t星河工作室 (Xinghe Studio.)\r\n");
            CopyRight.Append("\t\t-> 开发者甲\tdev1@mail.example\r\n");
            CopyRight.Append("\t\t-> 开发者乙\t\tdev2@mail.example\r\n");
            CopyRight.Append("\t\t-> 开发者丙\t\t\r\n\r\n");
            CopyRight.AppendFormat("当前数据库：\t{0}\r\n", user.dataType);
            CopyRight.AppendFormat("引导页路径：\t{0}\r\n", controlPath);
            CopyRight.AppendFormat("采用模板路径：\t{0}\r\n", UserControlBase1.CurrentUserControlPath);
            CopyRight.Append("-->\r\n");
            mp.CopyRight = CopyRight;

            #endregion

            #region 配置地址
            // Builds the key/value table handed to Convert_Filter, where the first row pairs
            // "/skyNews/" with basePath.
            DataTable dt = new DataTable();
            dt.Columns.Add("key", Type.GetType("System.String"));
            dt.Columns.Add("value", Type.GetType("System.String"));
            DataRow dr = dt.NewRow();
            dr["key"] = "/skyNews/";
            dr["value"] = basePath;
            dt.Rows.Add(dr);

            string _path = basePath + "Skin/Default/default/";

            // The second row is added only when rSkin differs, ignoring case, from the default
            // skin path. For example, with basePath "/site/" and rSkin "/site/Skin/Blue/", it
            // pairs "/site/Skin/Default/default/" with "/site/Skin/Blue/".
            if (string.Compare(rSkin, _path, true) != 0)
            {
                dr = dt.NewRow();
                dr["key"] = basePath + "Skin/Default/default/";
                dr["value"] = rSkin;
                dt.Rows.Add(dr);
            }

            #endregion

            userCookie tempCookie = new userCookie("UserCustomConfig");

            // Only a cookie charset of exactly "big5" turns on traditional Chinese conversion, and
            // any other value, including a missing one, turns it off.
            if (tempCookie["charset"] == "big5")
            {
                mp.EnableConvertToTraditionalChinese = true;
            }
            else
            {
                mp.EnableConvertToTraditionalChinese = false;
            }

            // Wraps the current Response.Filter, so the page output passes through Convert_Filter
            // with the flag and table above.
            Response.Filter = new Convert_Filter(Response.Filter, mp.EnableConvertToTraditionalChinese, dt);
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        private void baseCommon_Unload(object sender, EventArgs e)
        {
            // dp is null only if Init did not reach InstanceDataProvider.
            if (dp != null) dp.Dispose();

            // Removing the rewriter item means the next request must set it again before a "g"
            // value is accepted; clearing writeLine empties the log that Render printed.
            HttpContext.Current.Items.Remove("UrlRewriter");
            Config.writeLine.Remove(0, Config.writeLine.Length);

            GC.Collect();
        }

        /// <summary>
        /// 自定义跳转地址页面
        /// </summary>
        private void CustomUrl_GetInfo()
        {
            #region 多于一个存在错误信息
            // Errors take priority over direct URLs. Each list is joined with "§", so ["a","b"]
            // becomes "a§b", then URL-encoded and cleared, so the second call in PreRender does
            // not send the same entries again.
            if (mp.strError.Count > 0)
            {
                string strError = "";
                for (int i = 0; i < mp.strError.Count; i++)
                {
                    strError += mp.strError[i] + (i == mp.strError.Count - 1 ? "" : "§");
                }
                strError = Server.UrlEncode(strError);
                mp.strError.Clear();
                // The value is appended with "&", so ErrorUrl must already carry a query string;
                // DirectUrl below is used the same way.
                Server.Transfer(UserControlBase1.ErrorUrl + "&ErrString=" + strError);
                Response.End();
            }
            #endregion
            #region 直接提交跳转
            else if (mp.strDirectUrl.Count > 0)
            {
                string strDirectUrl = "";
                for (int i = 0; i < mp.strDirectUrl.Count; i++)
                {
                    strDirectUrl += mp.strDirectUrl[i] + (i == mp.strDirectUrl.Count - 1 ? "" : "§");
                }
                strDirectUrl = Server.UrlEncode(strDirectUrl);
                mp.strDirectUrl.Clear();
                Server.Transfer(UserControlBase1.DirectUrl + "&DirectUrlString=" + strDirectUrl);
                Response.End();
            }
            #endregion
        }

        /// <summary>
        /// 覆写渲染事件
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // RenderForm may return a different writer, and base.Render writes through whatever it
            // returns.
            writer = user.RenderForm(writer);

            base.Render(writer);
            // The bind status is appended after base.Render so that it covers the whole render;
            // the full log is then written after the page markup as one HTML comment.
            Config.writeLine.Append(bind.RunStatus(dp) + "\r\n");

            writer.WriteLine("<!--\r\n{0}-->", Config.writeLine.ToString());
        }
    }
}
