/*
 * Renders a redirect notice from a '§'-separated DirectUrlString query value. Element 1 becomes
 * the target of a 3-second meta refresh, and elements 2 onward become <li> items in
 * DirectUrlString for the markup. A request is refused when Context.Handler is this page, meaning
 * it was requested directly rather than transferred from another page. It is also refused when
 * CheckVariable accepts the goto query value.
 */
namespace Melrilin.WebApp.skyNews.Pages
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data.OleDb;
    using Melrilin.Strings;

    public class RedirectURL: basePage
    {
        protected string[] strArray;
        protected string DirectUrlString;

        private void Page_Load(object sender, System.EventArgs e)
        {
            /*跳转页面：只接受本站其他页面转交(Server.Transfer)来的跳转信息*/
            if (user.CheckVariable(base.Request.QueryString["goto"]) || Context.Handler == Page)
            {
                base.Response.Write("URL跳转失败，请联系管理员");
                base.Response.End();
            }
            else
            {
                // For "a§b§c", strArray is ["a","b","c"]: "b" is the refresh target and only "c"
                // is listed; element 0 is not rendered here.
                strArray = Function.SplitArray(base.Request.QueryString["DirectUrlString"],'§');
                if (strArray[1] != "")
                {
                    base.Response.Write("<meta http-equiv=refresh content=\"3;URL=" + strArray[1] + "\">");
                }
                for (int i = 2; i < strArray.Length; i++)
                {
                    // DirectUrlString starts as null, and concatenating null with a string gives
                    // just the string, so the first item needs no special case.
                    DirectUrlString = DirectUrlString + "<li>" + strArray[i] + "</li>";
                }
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
