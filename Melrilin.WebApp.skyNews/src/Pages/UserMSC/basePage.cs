/*
 * Base page for the user section. It hooks empty Init and PreRender handlers and provides
 * GetAnnStatus, which maps a start date and an end date to a coloured status label.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Melrilin.Strings ;
using Melrilin.WebApp.Utility ;
using Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls ;

namespace Melrilin.WebApp.skyNews.Pages.UserMSC
{
	public class basePage : userBaseControl
	{
		public basePage() : base()
		{
			this.Init += new EventHandler( basePage_Init );
			this.PreRender += new EventHandler( basePage_PreRender );
		}


		private void basePage_Init( object sender , EventArgs e )
		{
		}

		private void basePage_PreRender( object sender , EventArgs e )
		{
		}

		protected string GetAnnStatus( string addDate , string endDate )
		{
			DateTime addD = Convert.ToDateTime( addDate ) ;
			DateTime endD = Convert.ToDateTime( endDate ) ;
			
			// Whole days are truncated toward zero, so a start later today gives d1 = 0 and
			// already counts as in use; an end two days ago gives d2 = 2, shown as used.
			int d1 = (int) DateTime.Now.Subtract( addD ).TotalDays ;
			int d2 = (int) DateTime.Now.Subtract( endD ).TotalDays ;
			
			string statusInfo = "" ;
			
			if( d1 < 0 ) { statusInfo = "<font color=#c0c0c0>未使用</font>" ; }
			else if( d1 >= 0 && d2 <= 0 ){ statusInfo = "<font color=red>使用中</font>" ; }
			else if( d2 > 0 ) { statusInfo = "<font color=BlueViolet>已使用</font>" ; }
			
			return statusInfo ;
		}
}
}
