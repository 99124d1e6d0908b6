/*
 * Shows bulletins. With an id query value it loads that single bulletin through SELECT_INDEX into
 * viewPanel; without one it lists all bulletins through bind.BindInfo_Repeater in allPanel. Both
 * modes share Repeater1, and initPage hides both panels first so only the chosen one renders.
 */
namespace Melrilin.WebApp.skyNews.Pages
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Data.OleDb;
    using Melrilin.Strings;

    public class ViewAnn : basePage
    {
        protected Repeater Repeater1;
        protected Panel viewPanel;
        protected Panel allPanel;

        private void Page_Load(object sender, System.EventArgs e)
        {
            initPage();

            string id = base.Request.QueryString["id"];

            if (user.CheckVariable(id))
            {
                viewPanel.Visible = true;
                dp.CommandText = cmd["aBulletin", "SELECT_INDEX"];
                dp.Parameter.Add("id", id);
                DataTable dt = dp.DataTableSQL();
                // Anything other than exactly one row, including none, shows the not-found message
                // instead of binding.
                if (dt.Rows.Count == 1)
                {
                    Repeater1.DataSource = dt.DefaultView;
                    Repeater1.DataBind();
                }
                else
                {
                    user.MessageShow("您查看的公告不存在！",this.Page);
                }
            }
            else
            {
                allPanel.Visible = true;
                dp.CommandText = cmd["aBulletin", "SELECT"];
                bind.BindInfo_Repeater(Repeater1, dp, "当前还没有任何公告");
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

        private void initPage()
        {
            viewPanel.Visible = false;
            allPanel.Visible = false;
        }

        protected void Repeater1_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Called for each bound item, but it always targets the repeater's first child control
            // and turns off view state there.
            Repeater1.Controls[0].EnableViewState = false;
        }
    }
}
