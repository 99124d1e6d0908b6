/*
 * Wraps the response output stream and buffers every byte the page writes. On Close it decodes the
 * whole page with the response encoding and applies each key/value replacement row in table order.
 * It can then convert simplified to traditional Chinese through the native OpenCC library,
 * re-encodes the text and writes it to the wrapped stream. The filter is write-only: reading,
 * seeking and setting Position throw.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;

namespace Melrilin.WebApp.skyNews
{
    /// <summary>
    /// 页面输出过滤器：替换输出中的路径，并可将简体中文转换为繁体中文（由 libopencc 完成）
    /// </summary>
    public class Convert_Filter : Stream
    {
        private Stream _sink;
        private bool _toTraditional;
        private DataTable _replace;
        private Encoding _encoding;
        private MemoryStream _buffer = new MemoryStream();

        /// <summary>
        /// Native OpenCC calls: open a conversion config, convert a UTF-8 buffer into a newly
        /// allocated string, free that string, and close the handle.
        /// </summary>
        [DllImport("libopencc.so.1.1")]
        private static extern IntPtr opencc_open(string configFileName);
        [DllImport("libopencc.so.1.1")]
        private static extern IntPtr opencc_convert_utf8(IntPtr opencc, byte[] input, UIntPtr length);
        [DllImport("libopencc.so.1.1")]
        private static extern void opencc_convert_utf8_free(IntPtr str);
        [DllImport("libopencc.so.1.1")]
        private static extern int opencc_close(IntPtr opencc);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sink">原输出流</param>
        /// <param name="toTraditionalChinese">是否转换为繁体中文</param>
        /// <param name="replace">替换表（key、value 两列）</param>
        public Convert_Filter(Stream sink, bool toTraditionalChinese, DataTable replace)
        {
            _sink = sink;
            _toTraditional = toTraditionalChinese;
            _replace = replace;
            // The encoding is captured at construction, so the filter has to be built while
            // HttpContext.Current exists; the same encoding both decodes and re-encodes the page.
            _encoding = HttpContext.Current.Response.ContentEncoding;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return _buffer.Length; } }
        public override long Position { get { return _buffer.Position; } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        /// <summary>
        /// 先缓存全部输出，关闭时一次转换，避免替换键或多字节字符被分块截断
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            _buffer.Write(buffer, offset, count);
        }

        /// <summary>
        /// Flush does nothing, so no partial page reaches the sink before Close.
        /// </summary>
        public override void Flush()
        {
        }

        public override void Close()
        {
            string html = _encoding.GetString(_buffer.ToArray());
            // Each replacement runs on the output of the previous ones, so a later key can match
            // text inserted by an earlier value.
            foreach (DataRow row in _replace.Rows)
                html = html.Replace(row["key"].ToString(), row["value"].ToString());
            if (_toTraditional)
                html = ToTraditional(html);
            byte[] data = _encoding.GetBytes(html);
            _sink.Write(data, 0, data.Length);
            _sink.Flush();
            _buffer.SetLength(0);
            base.Close();
        }

        /// <summary>
        /// 简体转繁体
        /// </summary>
        private static string ToTraditional(string text)
        {
            // The code treats a handle of -1 as failure to load s2t.json.
            IntPtr cc = opencc_open("s2t.json");
            if (cc == new IntPtr(-1))
                throw new Exception("无法打开 OpenCC 转换配置 s2t.json");
            try
            {
                byte[] input = Encoding.UTF8.GetBytes(text);
                IntPtr result = opencc_convert_utf8(cc, input, new UIntPtr((uint)input.Length));
                // A null result leaves the text unconverted instead of failing the page.
                if (result == IntPtr.Zero)
                    return text;
                // The native string is freed even if decoding throws, and the outer finally closes
                // the handle.
                try { return Utf8FromPtr(result); }
                finally { opencc_convert_utf8_free(result); }
            }
            finally
            {
                opencc_close(cc);
            }
        }

        private static string Utf8FromPtr(IntPtr ptr)
        {
            // Counts bytes up to the terminating zero, then copies exactly that many.
            int len = 0;
            while (Marshal.ReadByte(ptr, len) != 0) len++;
            byte[] bytes = new byte[len];
            Marshal.Copy(ptr, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
