/*
 * A CustomBase subclass whose only member hands the master page to the base constructor.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Melrilin.WebApp.skyNews.Custom
{
    /// <summary>
    /// PollInfo
    /// </summary>
    public class PollInfo : CustomBase
    {
        #region 构造方法
        public PollInfo(MasterPage mp) : base(mp) { }
        #endregion

    }
}
