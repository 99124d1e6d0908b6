/*
 * Draws a watermark image onto a picture and saves the result over the same file. The picture is
 * loaded from an in-memory copy of its bytes, so the file is not held open when it is overwritten.
 * It is saved back in its original format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// 图片处理
	/// </summary>
	public class WebGDI
	{
		/// <summary>
		/// 在图片上加水印图片并保存回原文件
		/// </summary>
		/// <param name="imagePath">图片物理路径</param>
		/// <param name="markImagePath">水印图片物理路径</param>
		/// <param name="align">水印位置，wmPosition 的名称（如 RB）；无法识别时居中</param>
		public static void ImageMark(string imagePath, string markImagePath, string align)
		{
			wmPosition position = wmPosition.MM;
			if (Enum.IsDefined(typeof(wmPosition), align ?? string.Empty))
				position = (wmPosition)Enum.Parse(typeof(wmPosition), align);

			Image image;
			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(imagePath)))
			using (Image source = Image.FromStream(ms))
			{
				ImageFormat format = source.RawFormat;
				image = new Bitmap(source);
				using (Image mark = Image.FromFile(markImagePath))
				using (Graphics g = Graphics.FromImage(image))
				{
					// The mark is centred by default; L or R moves x to an edge and T or B moves
					// y, so RB on an 800x600 picture with a 100x50 mark gives x=700, y=550.
					int x = (image.Width - mark.Width) / 2, y = (image.Height - mark.Height) / 2;
					string p = position.ToString();
					if (p[0] == 'L') x = 0;
					if (p[0] == 'R') x = image.Width - mark.Width;
					if (p[1] == 'T') y = 0;
					if (p[1] == 'B') y = image.Height - mark.Height;
					g.DrawImage(mark, x, y, mark.Width, mark.Height);
				}
				image.Save(imagePath, format.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : format);
				image.Dispose();
			}
		}
	}
}
