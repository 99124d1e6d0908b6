/*
 * Lets an administrator change the password of the account named in UserID, which Page_Load sets
 * to the current user's id on every request. Button1_OnClick requires both password fields, reads
 * the stored password, and transforms both entered values with NoneEncrypt using the user's
 * EncryptMethod. It writes the new value only when the transformed old value equals the stored
 * one, and label1 reports the outcome.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
    public class ChangePwd : basePage
    {
        protected TextBox UserID;
        protected TextBox OldPassword;
        protected TextBox NewPassword;
        protected Label label1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if(!power.GPB("Admin"))
            {
                strError.Add(lang["sharePage","denyViewErrorInfo"]);
                return;
            }

            InitPage();
            // Page_Load runs before the click handler, so the account changed is always the
            // current user's, whatever was posted in UserID.
            UserID.Text = user.userID;
        }

        override protected void OnInit(EventArgs e)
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
        private void InitPage()
        {
            label1.Visible = false ;
        }

        protected void Button1_OnClick(object sender, System.EventArgs e)
        {
            if(!power.GPB("Admin")) return;
            string OldPwd = OldPassword.Text.Trim() ;
            string NewPwd = NewPassword.Text.Trim() ;

            // Inputs are trimmed first, and both messages are collected before returning, so blank
            // fields are all reported together.
            if(!user.CheckVariable(OldPwd))
                strError.Add("请输入旧密码");

            if(!user.CheckVariable(NewPwd))
                strError.Add("请输入新密码");

            if(strError.Count>0)
            {
                return;
            }

            dp.CommandText = "SELECT UserPwd FROM [ssUser] WHERE UserID = @UserID" ;
            dp.Parameter.Add("UserID", this.UserID.Text) ;
            // An empty or missing result is treated as the user not existing.
            string storedPwd = dp.ReaderSQL() ;

            if(user.CheckVariable(storedPwd))
            {
                // Both values pass through the same transform, so the comparison and the saved
                // value are in the stored column's form.
                OldPwd = Melrilin.Strings.Function.NoneEncrypt(OldPwd,this.user.EncryptMethod) ;
                NewPwd = Melrilin.Strings.Function.NoneEncrypt(NewPwd,this.user.EncryptMethod) ;
                if(OldPwd != storedPwd)
                {
                    label1.Text = "您的旧密码输入有误！" ;
                    label1.ForeColor = Color.Red ;
                }
                else
                {
                    dp.CommandText = "UPDATE [ssUser] SET UserPwd = @UserPwd WHERE UserID = @UserID" ;
                    dp.Parameter.Add("UserPwd", NewPwd) ;
                    dp.Parameter.Add("UserID", this.UserID.Text) ;
                    // Success requires exactly one updated row.
                    if(dp.NonQuerySQL()==1)
                    {
                        label1.Text = "密码修改成功，请记住新密码！";
                        label1.ForeColor = Color.BlueViolet ;
                    }
                    else
                    {
                        label1.Text = "密码修改失败，请重试！";
                        label1.ForeColor = Color.Red ;
                    }
                }
            }
            else
            {
                label1.Text = "对不起，当前指定要修改的用户不存在，请重试！";
                label1.ForeColor = Color.Red ;
            }
            // Reached by every outcome except the early returns, so the message set above always
            // shows.
            label1.Visible = true ;
        }
    }
}
