/*
 * Admin maintenance page whose buttons recount stored data and clear cached data. Page_Load only
 * records an error for non-admins. Each click handler checks user.IsAdmin itself and returns
 * silently when it fails. All database work goes through the shared dp, with CommandText set
 * before each ScalarSQL, DataTableSQL or NonQuerySQL call.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Melrilin.FSO;
using Melrilin.AdoProvider;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
	/// <summary>
	/// ResetData 的摘要说明。
	/// </summary>
	public class ResetData : basePage
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!user.IsAdmin)
			{
				strError.Add("您无权执行 “"+lang.AppName+"” 操作，详情请与管理员联系！");
				return;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		
		protected void Reset_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			dp.CommandText = "SELECT COUNT(articleID) FROM [Article]";
			int articleNum = dp.ScalarSQL();
			dp.CommandText = "SELECT COUNT(articleID) FROM [Article] WHERE imgNews = 1";
			int imgNewsNum = dp.ScalarSQL();
			dp.CommandText = "SELECT COUNT(articleid) FROM [Article_nc]";
			int ncarticleNum = dp.ScalarSQL();
			dp.CommandText = "SELECT COUNT(id) FROM [Member] WHERE passed = 1";
			int memberNum = dp.ScalarSQL();
			dp.CommandText = "SELECT COUNT(id) FROM [Member] WHERE passed = 0";
			int ncMemberNum = dp.ScalarSQL();
			dp.CommandText = "SELECT COUNT(topicid) FROM [Atopic]";
			int topicNum = dp.ScalarSQL();
			Hashtable ht = new Hashtable();
			ht.Add("articleNum", articleNum);
			ht.Add("imgNewsNum", imgNewsNum);
			ht.Add("ncarticleNum", ncarticleNum);
			ht.Add("memberNum", memberNum);
			ht.Add("ncMemberNum", ncMemberNum);
			ht.Add("topicNum", topicNum);
			ht.Clear();
		}

		protected void ResetTopic_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			dp.CommandText = cmd["aTopic", "SELECT_ALL"];
			DataTable dt = dp.DataTableSQL();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				// For each topic, its articles are counted and the count is written back to
				// newsnum, so a topic with 12 articles ends with newsnum = 12; the topic ID comes
				// from the topic table itself.
				dp.CommandText = "SELECT COUNT(articleID) FROM [Article] WHERE topicid = "+dt.Rows[i]["topicid"].ToString()+"";
				int newsNum = dp.ScalarSQL();
				dp.CommandText = "UPDATE [aTopic] SET newsnum = "+ newsNum +" WHERE topicid = "+dt.Rows[i]["topicid"].ToString()+"";
				dp.NonQuerySQL();
			}
			dt.Clear();
			dt.Dispose();

		}

		protected void ResetClass_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			// Removing the classCache entry makes the next lookup of that key miss the cache.
			Cache.Remove("classCache");
		}
        
		protected void BuildNews_OnClick(object sender, System.EventArgs e)
		{
			if(!user.IsAdmin) return;
			dp.CommandText = @"SELECT Article.*, aClass.pPath FROM [Article], [aClass] WHERE (Article.classid = aClass.classID)";
			DataTable dt = dp.DataTableSQL();
			for(int i=0;i<dt.Rows.Count;i++)
			{
			}

		}

	}
}
