/*
 * Static helpers over System.IO for the site's file handling: existence checks, creating,
 * deleting, reading, writing and copying, plus a folder listing returned as a DataTable. FsoMethod
 * picks the target kind. Only Folder selects the directory calls, so File and Url both act on
 * files in IsExist, Create and Delete.
 */
using System;
using System.Data;
using System.IO;

namespace Melrilin.FSO
{
	/// <summary>
	/// 文件系统对象的类型
	/// </summary>
	public enum FsoMethod
	{
		/// <summary>文件夹</summary>
		Folder,
		/// <summary>文件</summary>
		File,
		/// <summary>文件夹及文件(列目录时两者都列出)</summary>
		Url
	}

	/// <summary>
	/// 文件及文件夹操作
	/// </summary>
	public static class FObject
	{
		/// <summary>
		/// 文件或文件夹是否存在。
		/// </summary>
		public static bool IsExist(string path, FsoMethod kind)
		{
			return kind == FsoMethod.Folder ? Directory.Exists(path) : System.IO.File.Exists(path);
		}

		/// <summary>
		/// 建立文件夹(含上级文件夹)或空文件。
		/// </summary>
		public static void Create(string path, FsoMethod kind)
		{
			// Creating an existing file empties it, and the parent folder must already exist.
			if (kind == FsoMethod.Folder)
				Directory.CreateDirectory(path);
			else
				System.IO.File.WriteAllText(path, "");
		}

		/// <summary>
		/// 删除文件，或删除文件夹及其全部内容。
		/// </summary>
		public static void Delete(string path, FsoMethod kind)
		{
			// A missing file is ignored by File.Delete, whereas a missing folder makes
			// Directory.Delete throw.
			if (kind == FsoMethod.Folder)
				Directory.Delete(path, true);
			else
				System.IO.File.Delete(path);
		}

		/// <summary>
		/// 读取文本文件的全部内容(按 BOM 识别编码，缺省 UTF-8)。
		/// </summary>
		public static string ReadFile(string path)
		{
			return System.IO.File.ReadAllText(path);
		}

		/// <summary>
		/// 以 UTF-8 建立或覆盖文本文件。
		/// </summary>
		public static void WriteFile(string path, string content)
		{
			// Without an explicit encoding, WriteAllText writes UTF-8 with no BOM.
			System.IO.File.WriteAllText(path, content);
		}

		/// <summary>
		/// 复制文件，目标已存在时覆盖。
		/// </summary>
		public static void CopyFile(string source, string dest)
		{
			System.IO.File.Copy(source, dest, true);
		}

		/// <summary>
		/// 列出文件夹的内容：Folder 只列子文件夹，File 只列文件，Url 两者都列。
		/// 列：name(名称)、size(字节数，文件夹为 0)、type(Folder/File)、updateTime(最后修改时间)。
		/// </summary>
		public static DataTable getDirectoryInfos(string path, FsoMethod kind)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("name");
			dt.Columns.Add("size", typeof(long));
			dt.Columns.Add("type");
			dt.Columns.Add("updateTime", typeof(DateTime));
			DirectoryInfo dir = new DirectoryInfo(path);
			// Folders are added before files, so with Url all subfolders come first, each with
			// size 0.
			if (kind != FsoMethod.File)
				foreach (DirectoryInfo d in dir.GetDirectories())
					dt.Rows.Add(d.Name, 0L, "Folder", d.LastWriteTime);
			if (kind != FsoMethod.Folder)
				foreach (FileInfo f in dir.GetFiles())
					dt.Rows.Add(f.Name, f.Length, "File", f.LastWriteTime);
			return dt;
		}
	}
}
