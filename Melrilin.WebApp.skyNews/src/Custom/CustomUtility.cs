using Melrilin.LogProvider;
using Melrilin.AdoProvider;
using Melrilin.WebApp.Utility;

namespace Melrilin.WebApp.skyNews.Custom
{
    #region public class CustomUtility : CustomBase
    /// <summary>
    /// CustomUtility 的摘要描述。
    /// </summary>
    public class CustomUtility : CustomBase
    {
        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CustomUtility(MasterPage mp)
            : base(mp)
        {
        }
        #endregion

        #region CronDay
        /// <summary>
        /// 日任务
        /// </summary>
        public void DayManager()
        {
        }
        #endregion

        #region CronWeek
        /// <summary>
        /// 周任务
        /// </summary>
        public void WeekManager()
        {
        }
        #endregion

        #region CronMonth
        /// <summary>
        /// 月任务
        /// </summary>
        public void MonthManager()
        {
        }

        #endregion
    }
    #endregion
}
