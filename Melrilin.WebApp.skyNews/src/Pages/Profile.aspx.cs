/*
 * Shows an HTML editor control and a button; clicking the button writes the editor's Value into
 * the response. OnInit calls InitializeComponent before the base init so the Click and Load
 * handlers are attached in time.
 */
namespace Melrilin.WebApp.skyNews.Pages
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data.OleDb;
    using Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls;

    public class Profile: basePage
    {
        protected System.Web.UI.WebControls.Button Button1;
        protected Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls.HtmlEditor HtmlEditor1;

        private void Page_Load(object sender, System.EventArgs e){}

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

        private void Button1_Click(object sender, System.EventArgs e)
        {
            // The value is written as is, ahead of the page's rendered markup.
            base.Response.Write(HtmlEditor1.Value);
        }
    }
}
