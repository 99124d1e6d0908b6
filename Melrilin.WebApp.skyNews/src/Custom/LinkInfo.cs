/*
 * Declares a CustomBase subclass whose only member passes the master page to the base constructor.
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
    /// LinkInfo 连接类
    /// </summary>
    public class LinkInfo : CustomBase
    {
        #region 构造方法
        public LinkInfo(MasterPage mp) : base(mp) { }
        #endregion

    }
}
