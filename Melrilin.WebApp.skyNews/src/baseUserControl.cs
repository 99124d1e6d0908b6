using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Melrilin.WebApp.Utility;
using Melrilin.LogProvider;
using Melrilin.Strings;
using Melrilin.AdoProvider;

namespace Melrilin.WebApp.skyNews
{
    #region public class baseUserControl : System.Web.UI.UserControl
    /// <summary>
    /// baseUserControl 的摘要描述。
    /// </summary>
    public class baseUserControl : System.Web.UI.UserControl
    {
        #region 定义变量
        /// <summary>
        /// 当前类别
        /// </summary>
        protected DataRow ClassRow;

        /// <summary>
        /// 当前新闻
        /// </summary>
        protected DataRow ArticleRow;

        /// <summary>
        /// 头部附加代码
        /// </summary>
        protected string headCode;

        /// <summary>
        /// 主体附加代码
        /// </summary>
        protected string pageCode;

        /// <summary>
        /// 尾部附加代码
        /// </summary>
        protected string footCode;
        #endregion

        #region 定义属性
        /// <summary>
        /// 应用程序名称
        /// </summary>
        protected string appName = Globals.appName;

        /// <summary>
        /// 程序版本
        /// </summary>
        protected string appVersion = Globals.appVersion;

        /// <summary>
        /// 产品名称
        /// </summary>
        protected string productName = Globals.productName;

        /// <summary>
        /// 公司标示
        /// </summary>
        protected string productPowered = Globals.productPowered;

        /// <summary>
        /// 根目录
        /// </summary>
        protected string basePath = string.Empty;

        /// <summary>
        /// 资源目录
        /// </summary>
        protected string rPath = string.Empty;

        /// <summary>
        /// 皮肤目录
        /// </summary>
        protected string rSkin = string.Empty;

        /// <summary>
        /// 程序集路径
        /// </summary>
        protected string controlPath = string.Empty;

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
        protected StringBuilder CopyRight = new StringBuilder();

        /// <summary>
        /// 页面标题
        /// </summary>
        protected StringBuilder baseTitle = new StringBuilder();

        /// <summary>
        /// log对象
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
        protected User user = null;

        /// <summary>
        /// UserControlBase对象
        /// </summary>
        protected UserControlBase UserControlBase1 = new UserControlBase();

        /// <summary>
        /// ClassInfo对象
        /// </summary>
        protected Custom.ClassInfo ci = null;

        /// <summary>
        /// ArticleInfo对象
        /// </summary>
        protected Custom.ArticleInfo ai = null;

        /// <summary>
        /// 记录日志信息
        /// </summary>
        protected string LogInfo = string.Empty;

        /// <summary>
        /// MasterPage对象
        /// </summary>
        protected MasterPage mp = new MasterPage();
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public baseUserControl()
        {
            // Registered in the constructor so the base handlers are attached before any handler a
            // derived control adds.
            this.Init += new EventHandler(baseControl_Init);
            this.Load += new EventHandler(baseControl_Load);
            this.PreRender += new EventHandler(baseControl_PreRender);
            this.Unload += new EventHandler(baseControl_Unload);
        }
        #endregion

        #region baseControl_Init
        /// <summary>
        /// 控件初始化
        /// </summary>
        private void baseControl_Init(object sender, EventArgs e)
        {
            // The page must contain a control with ID "UserControlBase1"; otherwise the lookup
            // returns null and reading _MasterPage throws.
            UserControlBase1 = (UserControlBase)Page.FindControl("UserControlBase1");
            //权限
            mp = UserControlBase1._MasterPage;
            // These values are copied at Init, so anything set on the MasterPage later, such as
            // ClassRow, is not seen by this control.
            bind = mp._userBind;
            power = mp._userPower;
            dp = mp._DataProvider;
            user = mp._User;

            //常用
            basePath = mp.basePath;
            rSkin = mp.rSkin;
            rPath = mp.rPath;
            controlPath = mp.IndexUserControlPath;
            // References, not copies: adding an error here adds it to the page's list.
            strError = mp.strError;
            strDirectUrl = mp.strDirectUrl;
            CopyRight = mp.CopyRight;
            baseTitle = mp.baseTitle;
            //默认属性
            ai = new Custom.ArticleInfo(mp);
            // BuildClass is not called here, so user.classDt must already be set before ci's
            // lookups are used.
            ci = new Custom.ClassInfo(mp);

            ClassRow = mp.ClassRow;
            ArticleRow = mp.ArticleRow;

            headCode = mp.headCode;
            pageCode = mp.pageCode;
            footCode = mp.footCode;

        }
        #endregion

        #region baseControl_Load
        /// <summary>
        /// 控件载入
        /// </summary>
        private void baseControl_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region baseControl_PreRender
        /// <summary>
        /// 控件预处理
        /// </summary>
        private void baseControl_PreRender(object sender, EventArgs e)
        {
        }
        #endregion

        #region baseControl_Unload
        /// <summary>
        /// 控件卸载
        /// </summary>
        private void baseControl_Unload(object sender, EventArgs e)
        {
        }
        #endregion

        #region ResetTitle
        /// <summary>
        /// ResetTitle
        /// </summary>
        /// <param name="title">标题</param>
        protected void ResetTitle(string title)
        {
            // Cleared and refilled in place rather than replaced, so the shared builder changes
            // for every holder.
            baseTitle.Remove(0, baseTitle.Length);
            baseTitle.Append(title);
        }
        #endregion

        #region GetControl
        /// <summary>
        /// 查找控件
        /// </summary>
        /// <param name="id">控件ID</param>
        /// <returns></returns>
        protected System.Web.UI.UserControl GetUserControlObject(string id)
        {
            try
            {
                // A missing id makes FindControl return null without an exception; the catch runs
                // only when the control found is not a UserControl.
                return (System.Web.UI.UserControl)this.FindControl(id);
            }
            catch
            {
                throw new Exception("服务器端 ID 为“" + id + "”的 UserControl 控件不存在。");
            }
        }
        #endregion

        #region GetSplitPageString
        /// <summary>
        /// 取得分页的字符串
        /// </summary>
        /// <param name="url">地址</param>
        /// <returns>分页字符串</returns>
        protected string GetSplitPageString(string url)
        {
            // Fills the "splitPageInfo" language string with the page index, page count, page
            // size, total records and the paging links from user.SplitPages.
            return string.Format(lang["sharePage", "splitPageInfo"], bind.PageIndex, bind.pageNum, bind.PageSize, bind.totalRecord, user.SplitPages(url, bind.PageIndex, bind.pageNum, bind.totalRecord));
        }
        #endregion
    }
    #endregion
}
