/*
 * Gives derived controls a userControl property that finds and remembers the nearest ancestor
 * whose type is exactly UserControlBase, unless a value is assigned first.
 */
using System.Configuration.Assemblies;
using System.Data.Common;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Melrilin.WebApp.skyNews
{
    /// <summary>
    /// userBaseControl 用户基控件
    /// </summary>
    public class userBaseControl : baseUserControl
    {
        public UserControlBase userControl
        {
            get
            {
                if (this._userControl != null)
                    return this._userControl;

                Control p = this.Parent;
                // The test compares exact runtime types, so an ancestor of a class derived from
                // UserControlBase is passed over; the control must sit under a UserControlBase
                // itself.
                while (p.GetType() != typeof(UserControlBase))
                {
                    p = p.Parent;
                }
                this._userControl = (UserControlBase)p;
                return this._userControl;
            }
            set
            {
                this._userControl = value;
            }
        }
        /// <summary>
        /// Starts null, so the first read walks the tree to the ancestor control.
        /// </summary>
        private UserControlBase _userControl = null;
    }
}
