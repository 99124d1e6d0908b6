using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Melrilin.Strings;

namespace Melrilin.WebApp
{
	/// <summary>
	/// 全局运行信息及 Cookie 数据的加密、解密
	/// </summary>
	public static class Config
	{
		/// <summary>
		/// 当前请求的运行诊断信息，页面最后以 HTML 注释输出。
		/// </summary>
		public static StringBuilder writeLine = new StringBuilder();

		/// <summary>
		/// 当前请求的开始时间。
		/// </summary>
		public static DateTime dtStartTime;

		#region 加密、解密
		/// <summary>
		/// 加密字符串(用于 Cookie)。方案：由 SHA-512(keyValue 的 UTF-8 字节 + 秘钥文件的内容) 得到
		/// 前 32 字节为 AES-256 (CBC, PKCS7, 随机 IV) 的钥匙、后 32 字节为 HMAC-SHA256 的钥匙；
		/// 输出 IV + 密文 + HMAC 的 Base64 (以 '-'、'_' 代替 '+'、'/'，去掉 '=')，可直接放入 Cookie。
		/// </summary>
		/// <param name="text">明文</param>
		/// <param name="keyValue">钥匙</param>
		/// <param name="privateKeyFilePath">秘钥文件路径，空或文件不存在时只用 keyValue</param>
		/// <returns>密文</returns>
		public static string EncryptString(string text, string keyValue, string privateKeyFilePath)
		{
			byte[] key = DeriveKey(keyValue, privateKeyFilePath);
			using (Aes aes = Aes.Create())
			{
				aes.Key = Part(key, 0, 32);
				byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
				byte[] data = Join(aes.IV, aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
				byte[] all = Join(data, Mac(key, data));
				return Convert.ToBase64String(all).TrimEnd('=').Replace('+', '-').Replace('/', '_');
			}
		}

		/// <summary>
		/// 解密 EncryptString 的结果(注意参数顺序与 EncryptString 不同)。空值返回空字符串；
		/// 密文被改动或钥匙不对时抛出 CryptographicException。
		/// </summary>
		/// <param name="text">密文</param>
		/// <param name="privateKeyFilePath">秘钥文件路径</param>
		/// <param name="keyValue">钥匙</param>
		/// <returns>明文</returns>
		public static string DecryptString(string text, string privateKeyFilePath, string keyValue)
		{
			if (!Function.CheckVariable(text))
				return "";
			string b64 = text.Replace('-', '+').Replace('_', '/');
			byte[] all = Convert.FromBase64String(b64 + new string('=', (4 - b64.Length % 4) % 4));
			byte[] key = DeriveKey(keyValue, privateKeyFilePath);
			byte[] data = Part(all, 0, Math.Max(all.Length - 32, 0));
			if (data.Length < 32 || Convert.ToBase64String(Mac(key, data)) != Convert.ToBase64String(Part(all, data.Length, 32)))
				throw new CryptographicException("密文无效或钥匙错误");
			using (Aes aes = Aes.Create())
			{
				aes.Key = Part(key, 0, 32);
				aes.IV = Part(data, 0, 16);
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
			}
		}

		static byte[] DeriveKey(string keyValue, string privateKeyFilePath)
		{
			byte[] material = Encoding.UTF8.GetBytes(keyValue ?? "");
			if (Function.CheckVariable(privateKeyFilePath))
			{
				string file = Function.GetRealFile(privateKeyFilePath);
				if (File.Exists(file))
					material = Join(material, File.ReadAllBytes(file));
			}
			using (SHA512 sha = SHA512.Create())
				return sha.ComputeHash(material);
		}

		static byte[] Mac(byte[] key, byte[] data)
		{
			using (HMACSHA256 hmac = new HMACSHA256(Part(key, 32, key.Length - 32)))
				return hmac.ComputeHash(data);
		}

		static byte[] Part(byte[] bytes, int start, int length)
		{
			byte[] part = new byte[length];
			Array.Copy(bytes, start, part, 0, length);
			return part;
		}

		static byte[] Join(byte[] first, byte[] second)
		{
			byte[] all = new byte[first.Length + second.Length];
			first.CopyTo(all, 0);
			second.CopyTo(all, first.Length);
			return all;
		}
		#endregion
	}
}
