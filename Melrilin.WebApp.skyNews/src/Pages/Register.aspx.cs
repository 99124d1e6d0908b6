/*
 * A registration flow driven by panel visibility. InitPage hides everything on each request; a
 * first load shows the agreement panel and btAgree_Onclick shows the form. btReg_Onclick validates
 * the input, checks that the name and mail are unique, and inserts an ssUser row. Button1_Click
 * then logs in the user just registered. Session["RegUserID"] is the only link between the
 * registration and the login step, and any entry in strError stops btReg_Onclick at the next
 * check.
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

    public class Register : basePage
    {
        protected System.Web.UI.WebControls.Button btAgree;
        protected System.Web.UI.WebControls.Panel AgreePanel;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected System.Web.UI.WebControls.CompareValidator Comparevalidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator1;
        protected System.Web.UI.WebControls.Button btReg;
        protected System.Web.UI.WebControls.Panel RegPanel;
        protected System.Web.UI.WebControls.Label label1;
        protected System.Web.UI.WebControls.TextBox UserID;
        protected System.Web.UI.WebControls.TextBox UserPwd;
        protected System.Web.UI.WebControls.TextBox UserRPwd;
        protected System.Web.UI.WebControls.TextBox UserMail;
        protected System.Web.UI.WebControls.Panel SuccessPanel;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator5;
        protected System.Web.UI.WebControls.RegularExpressionValidator Regularexpressionvalidator4;
        /// <summary>
        /// Holds the newly inserted user row after a successful registration; otherwise it stays
        /// null.
        /// </summary>
        protected DataRow regInfo = null;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs on postbacks too, so a panel shows only if this postback's handler turns
            // it on again.
            InitPage();

            if(!Page.IsPostBack)
            {
                AgreePanel.Visible = true;
            }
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
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void InitPage()
        {
            AgreePanel.Visible = false;
            RegPanel.Visible = false;
            SuccessPanel.Visible = false;
            label1.Visible = false;
        }

        protected void btAgree_Onclick(object sender, System.EventArgs e)
        {
            RegPanel.Visible = true;
        }

        protected void btReg_Onclick(object sender, System.EventArgs e)
        {
            string theID = UserID.Text.Trim();
            string thePW = UserPwd.Text.Trim();
            string theMail = UserMail.Text.Trim();

            // Each field is checked on its own, so every missing input is reported in the same
            // response.
            if (!user.CheckVariable(theID))
            {
                strError.Add("请输入用户名");
            }
            if (!user.CheckVariable(thePW))
            {
                strError.Add("请输入密码");
            }
            if (!user.CheckVariable(theMail))
            {
                strError.Add("请输入正确的邮件地址");
            }
            // Reserved names come from the comma-separated config value denyRegUserID and are
            // matched against the lower-cased ID; a reserved name is reported as already
            // registered.
            if (Function.InArray(theID.ToLower(), config["denyRegUserID"], ','))
            {
                strError.Add("用户名“" + theID + "”已经被注册");
            }
            if (strError.Count > 0)
            {
                return;
            }

            // Both uniqueness queries run even when the first finds a match, so a duplicate name
            // and a duplicate mail can be reported together.
            dp.CommandText = "SELECT COUNT(UID) FROM [ssUser] WHERE UserID = @UserID";
            dp.Parameter.Add("UserID", theID);
            if (dp.ScalarSQL() > 0)
            {
                strError.Add("用户名“" + theID + "”已经存在");
            }

            dp.CommandText = "SELECT COUNT(UID) FROM [ssUser] WHERE UserMail = @UserMail";
            dp.Parameter.Add("UserMail", theMail);
            if (dp.ScalarSQL() > 0)
            {
                strError.Add("注册的邮件地址“" + theMail + "”已经存在");
            }

            if (strError.Count > 0)
            {
                return;
            }

            dp.CommandText = "INSERT INTO [ssUser] (UserID, UserPwd, UserMail, Addtime) VALUES (@UserID, @UserPwd, @UserMail, @Addtime)";
            dp.Parameter.Add("UserID", theID);
            // The password is stored in the NoneEncrypt form that QuickLogin compares against.
            dp.Parameter.Add("UserPwd", Function.NoneEncrypt(thePW, user.EncryptMethod));
            dp.Parameter.Add("UserMail", theMail);
            dp.Parameter.Add("Addtime", user.ConvertDateTimeInt(DateTime.Now));

            // Success means exactly one affected row; any other count shows the failure label.
            if (dp.NonQuerySQL() == 1)
            {
                // Re-reads the stored row to get columns the insert did not supply, such as UID.
                dp.CommandText = "SELECT TOP 1 * FROM [ssUser] WHERE UserID = @UserID";
                dp.Parameter.Add("UserID", theID);
                DataTable dt = dp.DataTableSQL();

                if (dt.Rows.Count == 1)
                {
                    regInfo = dt.Rows[0];
                }
                // Saved for Button1_Click, which logs in only this ID.
                Session["RegUserID"] = theID;

                SuccessPanel.Visible = true;
            }
            else
            {
                label1.Text = "注册失败！";
                label1.ForeColor = Color.Red;
                label1.Visible = true;
            }
        }

        private void Button1_Click(object sender, System.EventArgs e)
        {
            // 只登录本会话刚注册成功的用户
            if (!user.CheckVariable(Session["RegUserID"]))
            {
                return;
            }
            user.userID = Session["RegUserID"].ToString();
            user.CloseSession();
            user.AppendSession();

            log.Write("登陆成功", user.userID, Melrilin.LogProvider.LogType.Login);

            string url = "/skyNews/UserMSC.aspx";

            // Queues the same message, URL and link triple as QuickLogin.
            strDirectUrl.Add("登陆成功。");
            strDirectUrl.Add(url);
            strDirectUrl.Add("<a href=\"" + url + "\">用户中心</a>");
        }
    }
}
