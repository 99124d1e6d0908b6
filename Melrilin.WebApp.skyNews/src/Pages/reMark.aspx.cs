/*
 * A comment page for an article. It loads the article from ai by articleID and sets the page title
 * from it. A POST whose sessionID field equals the current session ID inserts a comment and shows
 * the result panel; any other request shows the list panel. After a successful insert it recounts
 * the article's comments and writes the count to Article.remarkNum.
 */
namespace Melrilin.WebApp.skyNews.Pages
{
    using System;
    using System.Web;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data.OleDb;
    using Melrilin.Strings;

    public class reMark : basePage
    {
        protected Panel reMarkList;
        protected Panel reMarkResult;
        protected Label label;

        private void Page_Load(object sender, EventArgs e)
        {
            ArticleRow = ai[base.Request.QueryString["articleID"]];
            // For an unknown articleID the method returns before setting either panel's
            // visibility.
            if (ArticleRow == null) return;
            ResetTitle("对 “" + ArticleRow["title"] + "” 的评论 - " + config["siteName"]);
            // The form must echo this session's ID; a GET, or a form from another session, only
            // shows the list.
            if (base.Request.Form["sessionID"] == base.Session.SessionID)
            {
                // A remark value of "0" disables comments for the article.
                if (ArticleRow["remark"].ToString() == "0")
                {
                    label.Text = "对不起，本文不允许评论，评论失败！";
                    label.ForeColor = Color.Red;
                }
                else
                {
                    string articleID = base.Request.QueryString["articleID"];

                    dp.CommandText = cmd["reMark", "INSERT"];
                    dp.Parameter.Add("ArticleID", articleID);
                    dp.Parameter.Add("userName", base.Request.Form["username"]);
                    dp.Parameter.Add("Content", base.Request.Form["body"]);
                    dp.Parameter.Add("Face", base.Request.Form["face"]);
                    dp.Parameter.Add("IP", base.Request.ServerVariables["REMOTE_ADDR"]);
                    dp.Parameter.Add("UserID", user.userID);
                    // Comments are inserted with Passed already set to 1.
                    dp.Parameter.Add("Passed", 1);

                    if (dp.NonQuerySQL() == 1)
                    {
                        label.Text = "评论成功！";
                        label.ForeColor = Color.BlueViolet;

                        dp.CommandText = "SELECT COUNT(ID) FROM [reMark] WHERE ArticleID = @ArticleID";
                        dp.Parameter.Add("ArticleID", articleID);
                        // The count is taken after the insert, so it includes the new comment;
                        // bind.totalRecord serves as the holder.
                        bind.totalRecord = dp.ScalarSQL();

                        // The count from ScalarSQL is concatenated into the SQL text as an
                        // integer; only ArticleID is a parameter.
                        dp.CommandText = "UPDATE [Article] SET remarkNum = " + bind.totalRecord + " WHERE ArticleID = @ArticleID";
                        dp.Parameter.Add("ArticleID", articleID);
                        dp.NonQuerySQL();
                    }
                    else
                    {
                        label.Text = "评论失败，请重试！";
                        label.ForeColor = Color.Red;
                    }
                    // Clears dp's parameters at the end of the insert path, whether the insert
                    // succeeded or not.
                    dp.Parameter.Clear();
                }
                reMarkList.Visible = false;
                reMarkResult.Visible = true;
            }
            else
            {
                reMarkList.Visible = true;
                reMarkResult.Visible = false;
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
