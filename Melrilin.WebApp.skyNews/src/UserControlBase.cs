/*
 * A placeholder control that, during Load, loads a user control and adds it to its children. The
 * control's path is Modules + ControlDir + ControlName, unless CurrentUserControlPath was set
 * first, in which case that path wins and the swap is recorded in Config.writeLine. If LoadControl
 * reports a 404 or an invalid cast, showError decides the outcome. When showError is true the
 * failure is rethrown as ApplicationException; otherwise the request is redirected to the static
 * 404 or 500 page under the application path.
 */
namespace Melrilin.WebApp.skyNews
{
    using System;
    using System.Web;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.IO;
    using System.Security.Principal;
    using Melrilin.WebApp.Utility;
    using Melrilin.LogProvider;
    using Melrilin.Strings;

    /// <summary>
    /// ParseChildren(false) keeps nested markup as child controls rather than parsing it into
    /// properties.
    /// </summary>
    [DefaultProperty("Modules"), ToolboxData("<{0}:UserControlBase runat=server></{0}:UserControlBase>"), ParseChildren(false)]
    public class UserControlBase : PlaceHolder
    {
        public MasterPage _MasterPage = new MasterPage();
        private string _Modules = String.Empty;
        private string _skinPath = String.Empty;
        /// <summary>
        /// Defaults to true, so load failures throw unless a page turns this off.
        /// </summary>
        private bool _showError = true;
        private string _ErrorUrl = String.Empty;
        private string _DirectUrl = String.Empty;
        private string _ControlDir = String.Empty;
        private string _ControlName = String.Empty;
        private string _DefaultControlName = String.Empty;
        /// <summary>
        /// When this is non-empty at Load time, it replaces the path built from Modules, ControlDir
        /// and ControlName.
        /// </summary>
        public string CurrentUserControlPath = string.Empty;

        /*属性 Begin*/
        public string Modules
        {
            // The path segments are joined with no separator, so each must carry its own slashes,
            // e.g. "~/Modules/" + "User/" + "Login.ascx".
            set
            {
                _Modules = value;
            }
            get
            {
                return _Modules;
            }
        }

        public string skinPath
        {
            set
            {
                _skinPath = value;
            }
            get
            {
                return _skinPath;
            }
        }

        public bool showError
        {
            set
            {
                _showError = value;
            }
            get
            {
                return _showError;
            }
        }

        public string ControlDir
        {
            set
            {
                _ControlDir = value;
            }
            get
            {
                return _ControlDir;
            }
        }

        public string ControlName
        {
            set
            {
                _ControlName = value;
            }
            get
            {
                return _ControlName;
            }
        }

        public string DefaultControlName
        {
            set
            {
                _DefaultControlName = value;
            }
            get
            {
                return _DefaultControlName;
            }
        }

        public string ErrorUrl
        {
            set
            {
                _ErrorUrl = value;
            }
            get
            {
                return _ErrorUrl;
            }
        }

        public string DirectUrl
        {
            set
            {
                _DirectUrl = value;
            }
            get
            {
                return _DirectUrl;
            }
        }

        public UserControlBase()
        {
            // Load is wired in the constructor, so the child control is loaded during the page's
            // Load phase rather than at init.
            Load += new EventHandler(UserControlBase_Load);
        }

        private void UserControlBase_Load(Object sender, EventArgs e)
        {
            HttpRequest Request = HttpContext.Current.Request;
            HttpResponse Response = HttpContext.Current.Response;
            HttpServerUtility Server = HttpContext.Current.Server;

            string UserControlPath = Modules + ControlDir + ControlName;

            if (CurrentUserControlPath == string.Empty)
            {
                CurrentUserControlPath = UserControlPath;
            }
            else
            {
                // The log line records both the path that would have been loaded and the one
                // actually loaded.
                Config.writeLine.Append("预载入控件 " + UserControlPath + "，实际载入 " + CurrentUserControlPath + "\r\n");
            }

            try
            {
                // LoadControl parses the .ascx at the virtual path, and adding it to Controls lets
                // it join the rest of the page lifecycle.
                Control uc = this.Page.LoadControl(CurrentUserControlPath);
                Controls.Add(uc);
            }
            catch (HttpException ex) when (ex.GetHttpCode() == 404)
            {
                if (showError)
                {
                    throw new ApplicationException("指定控件 “" + CurrentUserControlPath + "” 不存在！");
                }
                // The redirect target is the application path plus ErrorPage/404.html, with the
                // original raw URL URL-encoded in aspxerrorpath.
                Response.Redirect(Function.AddLast(Request.ApplicationPath, "/") + "ErrorPage/404.html?aspxerrorpath=" + Server.UrlEncode(Request.RawUrl));
                // Ends the response so nothing after the redirect runs.
                Response.End();
            }
            catch (InvalidCastException)
            {
                if (showError)
                {
                    throw new ApplicationException("指定控件 " + CurrentUserControlPath + " 加载无效！");
                }
                // This is the same redirect pattern as the 404 case, aimed at the 500 page.
                Response.Redirect(Function.AddLast(Request.ApplicationPath, "/") + "ErrorPage/500.html?aspxerrorpath=" + Server.UrlEncode(Request.RawUrl));
                Response.End();
            }
        }
    }
}
