using System;

namespace Melrilin.WebApp.skyNews.Pages
{
    /// <summary>
    /// 前台各单元的原型父类
    /// </summary>
    public class basePage : userBaseControl
    {
    }
}
