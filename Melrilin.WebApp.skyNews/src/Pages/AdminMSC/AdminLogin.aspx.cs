/*
 * Code-behind for the admin login form. Page_Load sends a visitor whose userID fails
 * user.CheckVariable to the site login page. Submit_Click checks a one-time verification code from
 * Session, then the user name and password against [ssUser], and finally issues a forms
 * authentication cookie and redirects to Admin/Main.aspx. Code failures are shown in label1;
 * account failures go through user.MessageShowBack.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Melrilin.AdoProvider;
using Melrilin.Strings;
using Melrilin.WebApp.Utility;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
    public class AdminLogin : basePage
    {
        protected System.Web.UI.WebControls.TextBox Username;
        protected System.Web.UI.WebControls.TextBox Password;
        protected System.Web.UI.WebControls.TextBox VertifyCode;
        protected System.Web.UI.WebControls.DropDownList ssUserID;
        protected System.Web.UI.WebControls.Label label1;
        protected System.Web.UI.HtmlControls.HtmlTableRow loginType;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!user.CheckVariable(user.userID))
            {
                // 如果当前用户尚未登陆，则转向登陆页面
                Response.Redirect(this.basePath + "Index/Login.aspx");
            }
            // The message label starts hidden on every load and is shown only by a failed code
            // check.
            label1.Visible = false;
        }
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        #region 按钮事件们
        protected void Submit_Click(object sender, System.EventArgs e)
        {
            // Both fields are trimmed, so leading or trailing spaces typed in either are dropped
            // before the lookup and the comparison.
            string un = Username.Text.Trim();
            string up = Password.Text.Trim();

            if (!user.CheckVariable(Session["SignCode"]))
            {
                label1.Text = "验证码已失效，请刷新重试。";
                label1.ForeColor = Color.Red;
                label1.Visible = true;
                return;
            }
            // object.Equals succeeds only when Session holds a string equal to the typed text,
            // character for character including case. A wrong entry leaves the code in Session for
            // another try.
            if (!object.Equals(Session["SignCode"], VertifyCode.Text))
            {
                label1.Text = "验证码输入错误";
                label1.ForeColor = Color.Red;
                label1.Visible = true;
                return;
            }
            // 验证码只能使用一次
            Session.Remove("SignCode");

            dp.CommandText = "SELECT UserPwd FROM [ssUser] WHERE UserID = @UserID";
            dp.Parameter.Add("UserID", un);
            DataRow dr = dp.ReaderDataRowSQL();

            // A missing row and a wrong password give different messages. The stored UserPwd is
            // compared with the typed password after Function.NoneEncrypt with user.EncryptMethod,
            // so both must come from the same method.
            if (dr == null)
            {
                user.MessageShowBack("用户名输入不正确！");
                return;
            }
            else if (dr[0].ToString() != Function.NoneEncrypt(up, user.EncryptMethod))
            {
                user.MessageShowBack("密码错误！");
                return;
            }
            try
            {
                // The cookie is not persistent and is scoped to path "/", so it covers the whole
                // site and ends with the browser session.
                FormsAuthentication.SetAuthCookie(un, false, "/");
                // Redirect without ending the response, so the catch below runs only on a real error.
                Response.Redirect(this.basePath + "Admin/Main.aspx", false);
            }
            catch
            {
                user.MessageShowBack("未知错误，请重试", this.Page);
            }
        }
        #endregion
    }
}
