/*
 * Reads an XML document, either from the fileContent string or from filePath, selects the node
 * named by xPath, and moves data between its nodes and DataTables. ConvertXmlNodeListDataTable and
 * SetValues share one column-name rule, so a table read from a node can be edited and written back
 * through CreateNode or ChangeNode. Each public call reloads the document with Load, so no parsed
 * state is kept between calls. Every change method loads, edits and then hands the document to
 * Save, which always writes to filePath, even when the content came from fileContent.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;

namespace Melrilin.XML
{
	/// <summary>
	/// XML 文件操作类：读取节点为 DataTable，在 xPath 指定的节点上新增、修改、删除子节点并写回文件。
	/// DataTable 的列名规则：以 "@" 开头的为属性，"#text" 为节点自身的文本，其他为同名子节点的文本。
	/// </summary>
	public class OperateXml
	{
		private string _filePath;
		private string _fileContent;
		private string _xPath;

		/// <summary>
		/// XML 文件的物理路径或 http:// 地址。
		/// </summary>
		public string filePath
		{
			get { return _filePath; }
			set { _filePath = value; }
		}

		/// <summary>
		/// XML 内容；指定时不读取 filePath。
		/// </summary>
		public string fileContent
		{
			get { return _fileContent; }
			set { _fileContent = value; }
		}

		/// <summary>
		/// 进行操作的节点的 XPath (可为相对于文档的路径，如 "AdoCmd")。
		/// </summary>
		public string xPath
		{
			get { return _xPath; }
			set { _xPath = value; }
		}

		/// <summary>
		/// 取得节点列表。
		/// </summary>
		/// <param name="xPath">XPath 路径</param>
		/// <param name="type">1 为与 xPath 匹配的节点，其他值为匹配节点的子元素</param>
		public XmlNodeList GetXmlNodeList(string xPath, int type)
		{
			return Load().SelectNodes(type == 1 ? xPath : xPath + "/*");
		}

		/// <summary>
		/// 将节点列表转换为 DataTable，每个节点一行，子节点的值为字符串。
		/// </summary>
		public DataTable ConvertXmlNodeListDataTable(XmlNodeList nodes)
		{
			return ConvertXmlNodeListDataTable(nodes, 0);
		}

		/// <summary>
		/// 将节点列表转换为 DataTable，每个节点一行：属性为 "@名称" 列，子元素为同名列(同名子元素取第一个)，节点自身文本为 "#text" 列。
		/// </summary>
		/// <param name="nodes">节点列表</param>
		/// <param name="type">子元素的值：0 为其文本(含 CDATA 内容)的字符串，1 为其子节点的 XmlNode[]</param>
		public DataTable ConvertXmlNodeListDataTable(XmlNodeList nodes, int type)
		{
			// Columns are added as they are first met, so a column that first appears on a later
			// node leaves DBNull in the earlier rows.
			DataTable dt = new DataTable();
			foreach (XmlNode node in nodes)
			{
				ArrayList cells = new ArrayList();
				// Attributes is null for nodes that are not elements, such as text or comments.
				if (node.Attributes != null)
					foreach (XmlAttribute a in node.Attributes)
						cells.Add(new object[] { "@" + a.Name, a.Value });
				foreach (XmlNode child in node.ChildNodes)
				{
					if (child is XmlElement)
					{
						object value = child.InnerText;
						// With type 1 the string from InnerText is replaced by a copied array of
						// the child's own child nodes.
						if (type == 1)
						{
							XmlNode[] inner = new XmlNode[child.ChildNodes.Count];
							for (int i = 0; i < inner.Length; i++)
								inner[i] = child.ChildNodes[i];
							value = inner;
						}
						cells.Add(new object[] { child.Name, value });
					}
					else if (child is XmlText || child is XmlCDataSection)
						cells.Add(new object[] { "#text", child.Value });
				}
				foreach (object[] cell in cells)
					if (!dt.Columns.Contains((string)cell[0]))
						dt.Columns.Add((string)cell[0], cell[1] is string ? typeof(string) : typeof(object));
				DataRow row = dt.NewRow();
				foreach (object[] cell in cells)
					if (row[(string)cell[0]] == DBNull.Value)
						row[(string)cell[0]] = cell[1];
				dt.Rows.Add(row);
			}
			return dt;
		}

		/// <summary>
		/// 在 xPath 节点下新增名为 nodeName 的子节点，值取自 values 的第一行(无行时为空节点)，并写回文件。
		/// </summary>
		public void CreateNode(string nodeName, DataTable values)
		{
			XmlDocument doc = Load();
			// The new element is added as the last child of the xPath node.
			XmlElement el = (XmlElement)ContextNode(doc).AppendChild(doc.CreateElement(nodeName));
			// Rows after the first are ignored.
			if (values.Rows.Count > 0)
				SetValues(el, values.Rows[0]);
			Save(doc);
		}

		/// <summary>
		/// 用 values 第一行的值修改 xPath 节点的属性、文本和子节点(不存在的子节点自动建立)，并写回文件。
		/// </summary>
		public void ChangeNode(DataTable values)
		{
			XmlDocument doc = Load();
			// At least one row is required, because Rows[0] throws on an empty table.
			SetValues((XmlElement)ContextNode(doc), values.Rows[0]);
			Save(doc);
		}

		/// <summary>
		/// 删除 xPath 节点下与 childXPath (相对路径，如 "add[@key='x']") 匹配的全部子节点，并写回文件。
		/// </summary>
		public void DeleteNode(string childXPath)
		{
			XmlDocument doc = Load();
			XmlNodeList list = ContextNode(doc).SelectNodes(childXPath);
			// The list is walked from the end, so removing a node does not disturb the entries
			// still to be visited.
			for (int i = list.Count - 1; i >= 0; i--)
				list[i].ParentNode.RemoveChild(list[i]);
			Save(doc);
		}

		#region 内部方法
		XmlDocument Load()
		{
			XmlDocument doc = new XmlDocument();
			// A non-empty fileContent takes precedence and filePath is not read.
			if (!string.IsNullOrEmpty(fileContent))
				doc.LoadXml(fileContent);
			else
				doc.Load(filePath);
			return doc;
		}

		/// <summary>
		/// 先写入临时文件再替换原文件，同时读取此文件的请求不会读到写了一半的内容。
		/// </summary>
		void Save(XmlDocument doc)
		{
			doc.Save(filePath + ".tmp");
			// File.Replace needs filePath to exist already; null means no backup copy is kept.
			File.Replace(filePath + ".tmp", filePath, null);
		}

		XmlNode ContextNode(XmlDocument doc)
		{
			// SelectSingleNode returns only the first match, so a path matching several nodes
			// edits just the first one.
			XmlNode node = doc.SelectSingleNode(xPath);
			if (node == null)
				throw new Exception("XML 文件(" + filePath + ")中不存在节点“" + xPath + "”");
			return node;
		}

		static void SetValues(XmlElement el, DataRow row)
		{
			foreach (DataColumn c in row.Table.Columns)
			{
				// DBNull cells are skipped, so empty columns leave the existing attribute, text or
				// child untouched.
				if (row[c] == DBNull.Value)
					continue;
				string name = c.ColumnName, value = row[c].ToString();
				// "@name" sets an attribute, "#text" overwrites the first text child or adds one,
				// and any other name sets the InnerText of the first child element with that name,
				// creating it if needed.
				if (name.StartsWith("@"))
					el.SetAttribute(name.Substring(1), value);
				else if (name == "#text")
				{
					XmlNode text = el.SelectSingleNode("text()");
					if (text != null) text.Value = value;
					else el.AppendChild(el.OwnerDocument.CreateTextNode(value));
				}
				else
					(el[name] ?? el.AppendChild(el.OwnerDocument.CreateElement(name))).InnerText = value;
			}
		}
		#endregion
	}
}
