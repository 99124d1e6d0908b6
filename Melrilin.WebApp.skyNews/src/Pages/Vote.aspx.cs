/*
 * A poll page dispatched by the action query value. "all" or any unknown action lists polls with
 * paging, "vote" and "view" bind one poll into different panels, and "result" records a submitted
 * vote. A poll keeps its option names and vote counts as two '|'-separated strings, items and
 * vote, aligned by position. PollsDataTable pairs them into rows and pollResult increments the
 * chosen positions and writes the string back. writeChart and GetCount turn the counts into a bar
 * chart and a total.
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

    public class Vote : basePage
    {
        protected System.Web.UI.WebControls.Panel allPolls;
        protected System.Web.UI.WebControls.Panel votePanel;
        protected System.Web.UI.WebControls.Panel viewPanel;
        protected System.Web.UI.WebControls.Panel resultPanel;
        protected System.Web.UI.WebControls.Repeater allRepeater;
        protected System.Web.UI.WebControls.Repeater voteRepeater;
        protected System.Web.UI.WebControls.Label label;
        /// <summary>
        /// The poll id from the query string; it also names the form field voteItem_{id} that
        /// carries the selected option indexes.
        /// </summary>
        protected string id;

        private void Page_Load(object sender, System.EventArgs e)
        {
            initPage();

            string action = base.Request.QueryString["action"];
            id = base.Request.QueryString["id"];

            switch (action)
            {
                case "all":
                    allPolls.Visible = true;
                    AllPolls();
                    break;
                case "vote":
                    votePanel.Visible = true;
                    PollBind();
                    break;
                case "view":
                    viewPanel.Visible = true;
                    PollBind();
                    break;
                case "result":
                    resultPanel.Visible = true;
                    pollResult();
                    break;
                default:
                    allPolls.Visible = true;
                    AllPolls();
                    break;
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
            allPolls.Visible = false;
            votePanel.Visible = false;
            viewPanel.Visible = false;
            resultPanel.Visible = false;
        }

        private void AllPolls()
        {
            dp.CommandText = cmd["aPoll", "COUNT"];
            // bind.totalRecord is set from the COUNT command before the paged bind runs.
            bind.totalRecord = dp.ScalarSQL();

            dp.CommandText = cmd["aPoll","SELECT"];
            bind.BindInfo_SplitPageRepeater(allRepeater,dp,"当前还没有任何调查");
        }

        private void PollBind()
        {
            dp.CommandText = cmd["aPoll","SELECT_INDEX"];
            dp.Parameter.Add("id",id);
            bind.BindInfo_Repeater(voteRepeater,dp,"您查看的调查不存在！");
        }

        private void pollResult()
        {
            // An empty selection sends the user back to the voting view of the same poll.
            if( Request.Form["voteItem_"+ id] == null || Request.Form["voteItem_"+ id] == "" )
            {
                Response.Redirect( basePath + "Index/Vote.aspx?action=vote&id=" + id );
                Response.End();
            }
            else
            {
                // The selection is zero-based option indexes separated by commas, e.g. "0,2".
                string[] voteItems = Function.SplitArray(Request.Form["voteItem_"+ id],',');
                string voteResult  = "";

                dp.CommandText = cmd["aPoll","SELECT_INDEX"];
                dp.Parameter.Add("id",id);
                DataTable dt = dp.DataTableSQL();
                if (dt.Rows.Count == 1)
                {
                    DataTable itemDt = PollsDataTable(dt.Rows[0]["items"].ToString(),dt.Rows[0]["vote"].ToString());

                    for (int i = 0;i < itemDt.Rows.Count;i++)
                    {
                        bool voted = false;

                        for (int j = 0;j < voteItems.Length;j++)
                        {
                            // Each selected value is parsed with int.Parse, so a non-numeric entry
                            // throws FormatException.
                            if (i == int.Parse(voteItems[j]))
                            {
                                voted = true;
                                break;
                            }
                        }
                        // Each option gets at most +1, even if its index appears twice; with vote
                        // "3|5|0" and selection "0,2" this builds "4|5|1|".
                        voteResult = voteResult + ((voted == true) ? int.Parse(itemDt.Rows[i]["itemVote"].ToString()) + 1 : int.Parse(itemDt.Rows[i]["itemVote"].ToString())) + "|";
                    }
                }

                // Drops the trailing "|", giving "4|5|1"; if the poll row was not found,
                // voteResult is still "" and the VOTE command runs with it.
                voteResult = Function.DelLast(voteResult,"|");

                dp.CommandText = cmd["aPoll","VOTE"];
                dp.Parameter.Add("vote",voteResult);
                dp.Parameter.Add("id",id);

                if (dp.NonQuerySQL() == 1)
                {
                    label.Text = "投票成功，谢谢您的投票！";
                    label.ForeColor = Color.BlueViolet;
                }
                else
                {
                    label.Text = "投票失败：（";
                    label.ForeColor = Color.Red;

                }
            }	
        }

        /// <summary>
        /// Sums a '|'-separated count string: null or "" gives "0", and empty segments count as 0,
        /// so "4||1" gives "5".
        /// </summary>
        protected string GetCount(string result)
        {
            string strCount = "";

            if (result == null || result == "")
            {
                strCount = "0";
            }
            else
            {
                string[] temp = Function.SplitArray(result,'|');
                int count = 0;

                for (int i = 0;i < temp.Length;i++)
                {
                    count += (temp[i] == "") ? 0 : int.Parse(temp[i]);
                }
                strCount = count.ToString();
            }
            return strCount;
        }

        protected DataTable PollsDataTable(string items,string vote)
        {
            DataTable retDt = new DataTable();

            retDt.Columns.Add("itemName");
            retDt.Columns.Add("itemVote");

            DataRow theDr;

            // Options past the end of the vote array, or with an empty count, get "0": items
            // "A|B|C" with vote "2" give A:2, B:0, C:0. Extra vote entries are ignored.
            string[] itemsArr = Function.SplitArray(items,'|');
            string[] voteArr  = Function.SplitArray(vote,'|');

            for (int i = 0;i < itemsArr.Length;i++)
            {
                theDr = retDt.NewRow();
                theDr["itemName"] = itemsArr[i];

                if (i > voteArr.Length - 1)
                {
                    theDr["itemVote"] = "0";
                }
                else
                {
                    theDr["itemVote"] = (voteArr[i] == "") ? "0" : voteArr[i];
                }
                retDt.Rows.Add(theDr);
            }

            return retDt;
        }

        /// <summary>
        /// Emits one table row per option with the name, a bar share×200 px wide, the share×100 as
        /// a percent, and the count, followed by the total. Counts 1 and 3 give a total of 4,
        /// shares 0.25 and 0.75, and bars of 50 px and 150 px.
        /// </summary>
        protected string writeChart(string items,string vote)
        {
            string retStr = "";
            DataTable theDt = PollsDataTable(items,vote);

            int theCount = 0;

            foreach (DataRow dr in theDt.Rows)
            {
                theCount += int.Parse(dr["itemVote"].ToString());
            }

            retStr += "<table width=\"100%\" cellspacing=\"1\" cellpadding=\"1\" border=\"0\" id=\"votebar\">";

            for (int i = 0;i < theDt.Rows.Count;i++)
            {
                double per = getPercent(double.Parse(theDt.Rows[i]["itemVote"].ToString()),double.Parse(theCount.ToString()));

                retStr += "<tr><td>" + theDt.Rows[i]["itemName"] + "</td><td width=250>";
                retStr += "<table cellspacing=\"0\" cellpadding=\"0\"><tr><td class=\"l\"></td><td class=\"m\" style=\"width:" + (per*200) + "px;\"></td><td class=\"r\"></td><td>" + (per*100) + "%</td></tr></table>";
                retStr += "</td><td>" + theDt.Rows[i]["itemVote"] + "票</td></tr>";
            }

            retStr += "</table>";
            retStr += "<p align=\"center\"><b>投票总数：" + theCount + " 票</b></p>";
            return retStr;
        }

        /// <summary>
        /// Returns a/b, or 0 when b is 0, rounded by formatting with "N" and parsing back; with the
        /// usual two decimals, 1/3 becomes 0.33.
        /// </summary>
        protected double getPercent(double a,double b)
        {
            double result = 0;
            if (b != 0)
            {
                result = a/b;
            }
            return double.Parse(result.ToString("N"));
        }
    }
}
