using  System;
using  System.Data;
using  System.Configuration;
using  System.Web;
using  System.Web.Caching;
using  Melrilin.AdoProvider;
using  Melrilin.XML;
using  Melrilin.Strings;
using  strFunction = Melrilin.Strings.Function;

namespace Melrilin.WebApp.Utility
{
    /// <summary>
    /// 获取 SQL 语句操作类
    /// </summary>
    public sealed class AdoCommand
    {
        private userBase ubase = new userBase();
        // 文件操作路径
        private string _filePath = string.Empty;

        // 当前对象的 (System Cache) key
        private string _AdoCmdCache = string.Empty;
        //数据表结构
        private DataSet adoCommandDs = new DataSet();


        public AdoCommand(userConfig config)
        {
            this._filePath = strFunction.GetRealFile(config[ConfigType.AdoCmd, "@Path"]);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="config">配置对象</param>
        /// <param name="AdoCmdCache">缓存键</param>
        public AdoCommand(userConfig config, string AdoCmdCache)
        {
            this._filePath = strFunction.GetRealFile(config[ConfigType.AdoCmd, "@Path"]);
            _AdoCmdCache = AdoCmdCache;

            // A cache entry already stored under this key is shared as is, so every instance built
            // with the same key reads one DataSet; only the first instance, or one created after
            // the entry is removed, reads the file.
            if (HttpContext.Current.Cache[_AdoCmdCache] == null)
                BuildAdoCmdCache();
            else
                adoCommandDs = (DataSet)(HttpContext.Current.Cache[_AdoCmdCache]);
        }


        /// <summary>
        /// SQL 索引器
        /// </summary>
        /// <param name="tableName">数据表名称</param>
        /// <param name="CommandID">命令ID</param>
        /// <returns>指定命令名称的 SQL 语句</returns>
        public string this[string tableName, string CommandID]
        {
            get
            {
                if (IsFromXml)
                {
                    DataTable dtAdoCmdInfo = this.GetAdoCmdInfo(tableName, CommandID);
                    if (dtAdoCmdInfo.Rows.Count == 0)
                        throw new Exception("命令ID“" + CommandID + "”在表“" + tableName + "”中不存在");
                    // Two or more matches mean the ID is duplicated.
                    if (dtAdoCmdInfo.Rows.Count >= 2)
                        throw new Exception("命令ID“" + CommandID + "”存在异常");

                    DataRow rowAdoCmdInfo = dtAdoCmdInfo.Rows[0];
                    try
                    {
                        // Reading a column that the XML did not produce throws, which the catch
                        // turns into a message naming the missing sqlStr node.
                        return rowAdoCmdInfo["sqlStr", DataRowVersion.Current].ToString();
                    }
                    catch
                    {
                        throw new Exception("节点 sqlStr 在命令ID“" + CommandID + "”中不存在");
                    }
                }
                else
                {
                    // The cached table for this name is assumed to exist and to hold a row with
                    // this ID; a missing table or row fails here with a null reference rather than
                    // the descriptive exceptions thrown on the XML path.
                    DataTable dtAdoCmdInfo = adoCommandDs.Tables[tableName];
                    DataRow rowAdoCmdInfo = dtAdoCmdInfo.Rows.Find(CommandID);
                    return rowAdoCmdInfo["sqlStr", DataRowVersion.Current].ToString();
                }
            }
        }
        private bool IsFromXml
        {
            // An empty cache key means every lookup rereads the XML file; any other key means
            // lookups use the DataSet held in memory.
            get { return (_AdoCmdCache == string.Empty); }
        }


        /// <summary>
        /// 建立 [当前对象的 (System Cache)] 对象
        /// </summary>
        private void BuildAdoCmdCache()
        {
            ubase.xfilePath = _filePath;
            DataSet dsAdoCmd = new DataSet();
            DataTable dtAdoCmd = new DataTable();
            DataTable dtAdoCmdTables;

            // The table list is stored as "_AdoCmdTables" next to one table per configured table
            // name; a configured table called "_AdoCmdTables" would clash with it when added.
            dtAdoCmdTables = GetAdoCmdTableList();
            dtAdoCmdTables.TableName = "_AdoCmdTables";
            dsAdoCmd.Tables.Add(dtAdoCmdTables);
            for (int i = 0; i < dtAdoCmdTables.Rows.Count; i++)
            {
                string tableName = dtAdoCmdTables.Rows[i]["@Name"].ToString();
                ubase.xPath = "//AdoCmd/Table[@Name='" + tableName + "']/Command";
                dtAdoCmd = ubase.ConvertXmlToDataTable();
                // Setting "@ID" as the primary key lets the indexer look commands up with
                // Rows.Find, and makes filling the table fail if two commands in one table share
                // an ID.
                dtAdoCmd.PrimaryKey = new DataColumn[] { dtAdoCmd.Columns["@ID"] };
                dtAdoCmd.TableName = tableName;
                dsAdoCmd.Tables.Add(dtAdoCmd);
            }

            adoCommandDs = dsAdoCmd;
            // An absolute expiry of DateTime.MaxValue with a zero sliding window keeps the entry
            // until it is evicted or replaced. Cache.Insert overwrites an existing key, so a
            // rebuild after an edit replaces the older cached entry.
            HttpContext.Current.Cache.Insert(_AdoCmdCache, adoCommandDs, null,
                    DateTime.MaxValue, TimeSpan.Zero, CacheItemPriority.High, null);
            Config.writeLine.Append("(System Cache)建立多数据库 SQL 语句信息缓存对象\r\n");
        }
        /// <summary>
        /// 获取配置文件中所有数据表列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetAdoCmdTableList()
        {
            ubase.xfilePath = _filePath;
            ubase.xPath = "//AdoCmd/Table";

            return ubase.ConvertXmlToDataTable(0);
        }
        /// <summary>
        /// 获取指定数据表中所有数据行信息
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public DataTable GetAdoCmdInfo(string tableName)
        {
            if (IsFromXml)
            {
                ubase.xfilePath = _filePath;
                ubase.xPath = "//AdoCmd/Table[@Name='" + tableName + "']/Command";

                return ubase.ConvertXmlToDataTable();
            }
            else
            {
                return adoCommandDs.Tables[tableName];
            }
        }
        /// <summary>
        /// 获取指定数据表中指定条数据的数据行信息
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="CommandID"></param>
        /// <returns></returns>
        public DataTable GetAdoCmdInfo(string tableName, string CommandID)
        {
            if (IsFromXml)
            {
                ubase.xfilePath = _filePath;
                ubase.xPath = "//AdoCmd/Table[@Name='" + tableName + "']/Command[@ID='" + CommandID + "']";

                return ubase.ConvertXmlToDataTable();
            }
            else
            {
                // The filter compares "@ID" with the ID as a quoted string, and at most one row is
                // returned.
                return DataProvider
                        .ConvertDataTable(adoCommandDs.Tables[tableName]
                        , "@ID = '" + CommandID.Replace("'", "''") + "'", "", 1);
            }
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="CommandInfo"></param>
        public void Add(string tableName, DataTable CommandInfo)
        {
            OperateXml ox = new OperateXml();
            ox.filePath = this._filePath;
            ox.xPath = "//AdoCmd/Table[@Name='" + tableName + "']";
            ox.CreateNode("Command", CommandInfo);

            // Rebuilding after the write keeps the in-memory copy in step with the file.
            if (!IsFromXml) BuildAdoCmdCache();
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="CommandID"></param>
        /// <param name="CommandInfo"></param>
        public void Set(string tableName, string CommandID, DataTable CommandInfo)
        {
            OperateXml ox = new OperateXml();
            ox.filePath = this._filePath;
            ox.xPath = "//AdoCmd/Table[@Name='" + tableName + "']/Command[@ID='" + CommandID + "']";
            ox.ChangeNode(CommandInfo);

            if (!IsFromXml) BuildAdoCmdCache();
        }
        /// <summary>
        /// 确定某数据行是否存在于配置文件中
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="CommandID"></param>
        /// <returns></returns>
        public bool Contains(string tableName, string CommandID)
        {
            DataTable dtAdoCmdInfo = GetAdoCmdInfo(tableName, CommandID);
            int intNum = dtAdoCmdInfo.Rows.Count;
            // The table is cleared and disposed after counting; on the cached path this clears a
            // filtered copy, not the cached table.
            dtAdoCmdInfo.Clear();
            dtAdoCmdInfo.Dispose();
            if (intNum > 0) return true; else return false;
        }
        /// <summary>
        /// 复制当前数据行到数据表中
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="CommandID"></param>
        public void CopyTo(string tableName, string CommandID)
        {
            DataTable dtAdoCmdInfo = GetAdoCmdInfo(tableName, CommandID);
            // Only a lookup that finds exactly one command is copied; no match or several matches
            // throw.
            if (dtAdoCmdInfo.Rows.Count == 1)
            {
                object ObjCmdName = dtAdoCmdInfo.Rows[0]["@ID"];
                // The copy keeps every other field and gets its ID prefixed with "复件_". For
                // example, ID "GetUser" becomes "复件_GetUser"; copying it again gives
                // "复件_复件_GetUser", so every copy has its own ID.
                string copyID = "复件_" + ObjCmdName;
                while (Contains(tableName, copyID)) copyID = "复件_" + copyID;
                dtAdoCmdInfo.Rows[0]["@ID"] = copyID;
                this.Add(tableName, dtAdoCmdInfo);
            }
            else
                throw new Exception("复制失败");
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="CommandID"></param>
        public void Remove(string tableName, string CommandID)
        {
            OperateXml ox = new OperateXml();
            ox.filePath = this._filePath;
            ox.xPath = "//AdoCmd/Table[@Name='" + tableName + "']";
            ox.DeleteNode("Command[@ID='" + CommandID + "']");

            if (!IsFromXml) BuildAdoCmdCache();
        }
        /// <summary>
        /// 删除数据表
        /// </summary>
        /// <param name="tableName"></param>
        public void RemoveAll(string tableName)
        {
            OperateXml ox = new OperateXml();
            ox.filePath = this._filePath;
            // This path is relative rather than "//AdoCmd", so it resolves against the node
            // OperateXml starts from.
            ox.xPath = "AdoCmd";
            ox.DeleteNode("Table[@Name='" + tableName + "']");

            if (!IsFromXml) BuildAdoCmdCache();
        }


    }
}
