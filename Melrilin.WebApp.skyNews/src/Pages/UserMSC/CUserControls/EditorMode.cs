namespace Melrilin.WebApp.skyNews.Pages.UserMSC.CUserControls
{
    /// <summary>
    /// 编辑器模式
    /// </summary>
    public enum EditorMode
    {
        /// <summary>
        /// 只有文本框
        /// </summary>
        LittleText = 0,
        /// <summary>
        /// Numeric values are fixed, so keep them if modes are stored.
        /// </summary>
        Text = 1,

        StandardHtml = 2,
        AdvancedHtml = 3,
    }

}
