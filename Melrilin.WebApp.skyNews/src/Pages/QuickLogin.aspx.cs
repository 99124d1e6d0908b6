/*
 * Checks a user ID and password against ssUser, joined to UserInfo for the account status, and on
 * success opens a session and queues a redirect message. Page_Load hides the label on every
 * request. Each failure branch sets the label text and falls through to the code at the end, which
 * shows it in red. The success branch returns early, so the label stays hidden.
 */
namespace Melrilin.WebApp.skyNews.Pages
{
    using System;
    using System.Web;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Data.OleDb;
    using Melrilin.Strings;

    public class QuickLogin: basePage
    {
        protected System.Web.UI.WebControls.TextBox UserID;
        protected System.Web.UI.WebControls.TextBox UserPwd;
        protected System.Web.UI.WebControls.Button LoginButton;
        protected System.Web.UI.WebControls.Label label1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            label1.Visible = false;
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoginButton.Click += new System.EventHandler(this.LoginButton_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void LoginButton_Click(object sender, System.EventArgs e)
        {
            string un = UserID.Text.Trim();
            string up = UserPwd.Text.Trim();

            // The LEFT OUTER JOIN keeps users without a UserInfo row; their UserStatus is DBNull,
            // whose ToString() is "", so the status check lets them through.
            dp.CommandText = "SELECT s.UserPwd, u.UserStatus FROM [ssUser] s LEFT OUTER JOIN [UserInfo] u ON (s.UID = u.UID) WHERE s.UserID = @UserID";
            dp.Parameter.Add("UserID", un);
            DataRow dr = dp.ReaderDataRowSQL();

            if (dr == null)
            {
                label1.Text = "用户名输入不正确！";
            }
            else if (dr[0].ToString() != Function.NoneEncrypt(up, user.EncryptMethod))
            {
                label1.Text = "密码错误！";
            }
            else if (dr[1].ToString() == "1" || dr[1].ToString() == "-1")
            {
                // UserStatus：1 锁定，-1 未开通
                label1.Text = "该帐号已被锁定或尚未开通！";
            }
            else
            {
                user.userID = un;
                // The current session data is closed before the new user's session is appended.
                user.CloseSession();
                user.AppendSession();

                log.Write("登陆成功", user.userID, Melrilin.LogProvider.LogType.Login);

                string url = "/skyNews/UserMSC.aspx";

                // Three entries in this order: the message, the target URL, then the link markup.
                strDirectUrl.Add("登陆成功。");
                strDirectUrl.Add(url);
                strDirectUrl.Add("<a href=\"" + url + "\">用户中心</a>");
                return;
            }
            label1.ForeColor = Color.Red;
            label1.Visible = true;
        }
    }
}
