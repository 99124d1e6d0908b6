/*
 * Base for admin pages. Its constructor hooks a Load handler that records an error in strError for
 * any non-admin user, except on the error, admin login and logout controls.
 */
using System;
using Melrilin.WebApp.skyNews;

namespace Melrilin.WebApp.skyNews.Pages.AdminMSC
{
    /// <summary>
    /// 此原型类主要提供进入后台管理的权限验证，以及作为后台管理所有单元的原型父类
    /// 后台中的任何资源都必须继承此类
    /// </summary>
    public class basePage : userBaseControl
    {
        public basePage()
        {
            this.Load += new EventHandler(basePage_Load);
            this.PreRender += new EventHandler(basePage_PreRender);
        }

        /// <summary>
        /// 在进行任何管理操作时，都首先检查用户是否有权限进入。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void basePage_Load(object sender, EventArgs e)
        {
            // controlPath is compared case-sensitively with these lowercase paths, so an exempt
            // control must report its path in exactly this form.
            if (controlPath == "adminmsc/error.ascx" ||
                controlPath == "adminmsc/adminlogin.ascx")
            {
                return;
            }
            else if (controlPath == "adminmsc/logout.ascx")
            {
                return;
            }
            else
            {
                if (!user.IsAdmin)
                    strError.Add("只有授权用户登陆后才能管理。");
            }
        }

        private void basePage_PreRender(object sender, System.EventArgs e)
        {
        }
    }
}
