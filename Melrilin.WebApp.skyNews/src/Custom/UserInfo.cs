/*
 * A CustomBase subclass built from the master page, with parameterless daily, weekly and monthly
 * methods named for scheduled work.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Melrilin.WebApp.skyNews.Custom
{
    public class UserInfo : CustomBase
    {
        public UserInfo(MasterPage mp) : base(mp) { }

        /// <summary>
        /// 每日执行
        /// </summary>
        public void DayManager()
        {

        }

        /// <summary>
        /// 每周执行
        /// </summary>
        public void WeekManager()
        {

        }

        /// <summary>
        /// 每月执行
        /// </summary>
        public void MonthManager()
        {

        }
    }
}
