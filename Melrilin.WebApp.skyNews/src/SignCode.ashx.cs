/*
 * Generates a four-digit code, stores it in session under SignCode and returns it as an uncached
 * PNG. Each digit sits in its own 16-pixel cell on a white image 24 pixels high.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace Melrilin.WebApp.skyNews
{
    /// <summary>
    /// 验证码图片：生成 4 位数字存入 Session["SignCode"](管理员登录时核对)，并画成 PNG 图片。
    /// 每个数字画在固定宽度的格子里，字体固定，不加干扰。
    /// </summary>
    public class SignCode : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            // Next(10000) gives 0 to 9999 and the 0000 format pads it, so 42 becomes 0042 and the
            // image is always 64 pixels wide.
            string code = new Random().Next(10000).ToString("0000");
            context.Session["SignCode"] = code;

            using (Bitmap bmp = new Bitmap(code.Length * 16, 24))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericMonospace, 14, FontStyle.Bold, GraphicsUnit.Pixel))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < code.Length; i++)
                    g.DrawString(code[i].ToString(), font, Brushes.Black, i * 16, 4);
                bmp.Save(ms, ImageFormat.Png);

                // No-store stops a cached image from showing a code other than the one now in
                // session.
                context.Response.Cache.SetNoStore();
                context.Response.ContentType = "image/png";
                context.Response.BinaryWrite(ms.ToArray());
            }
        }

        public bool IsReusable
        {
            get { return true; }
        }
    }
}
