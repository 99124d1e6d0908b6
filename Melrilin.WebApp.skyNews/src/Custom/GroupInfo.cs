/*
 * Works out which user group a visitor belongs to and loads permission tables for a user or a
 * group. GetGroupID reads the visitor's GroupID; on a first visit it copies the account from
 * [ssUser] into [UserInfo] with the configured default group, then stores GroupName and GroupCss
 * in Session. GetUserPowerInfo prefers the user's own serialized UserPower and otherwise calls
 * GetGroupPowerInfo with the user's group or the guest group. Permission sets are kept as
 * serialized DataTable bytes and come back as a DataTable, which is empty when nothing is found.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Melrilin.WebApp.skyNews.Custom
{
    public class GroupInfo : CustomBase
    {
        #region 字段
        private int _GroupID = 0;
        private string _GroupName = string.Empty;
        private int _SystemGroup = 0;
        private string _Description = string.Empty;
        private string _GroupPic = string.Empty;
        private byte[] _GroupPower = null;
        #endregion

        #region 构造方法
        public GroupInfo(MasterPage mp) : base(mp) { }
        #endregion

        #region 属性
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        public int SystemGroup
        {
            get { return _SystemGroup; }
            set { _SystemGroup = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string GroupPic
        {
            get { return _GroupPic; }
            set { _GroupPic = value; }
        }

        public byte[] GroupPower
        {
            get { return _GroupPower; }
            set { _GroupPower = value; }
        }

        /// <summary>
        /// 取得用户组的编号
        /// </summary>
        public int GetGroupID
        {
            // Every read runs queries and can insert and update rows and write Session, so read it
            // once per request and keep the value. It starts from the guest group ID, which is
            // returned unchanged when user.CheckVariable rejects user.userID.
            get
            {
                // 设置游客的组号
                int ret = int.Parse(config["guestGroupID"]);

                if (user.CheckVariable(user.userID))
                {
                    dp.CommandText = "SELECT GroupID FROM [UserInfo] WHERE UserID = @UserID";
                    dp.Parameter.Add("UserID", user.userID);
                    string groupid = dp.ReaderSQL();

                    // An empty result means no GroupID came back for this user, so the account is
                    // copied from [ssUser] into [UserInfo] on the spot.
                    if (groupid == "")
                    {
                        dp.CommandText = "INSERT INTO [UserInfo] (UID, UserID) SELECT UID, UserID FROM [ssUser] WHERE UserID = @UserID";
                        dp.Parameter.Add("UserID", user.userID);
                        // Exactly one inserted row counts as success. For example, a user present
                        // in [ssUser] gets the defaultGroupID value, while one absent from
                        // [ssUser] inserts 0 rows and falls back to the guest group.
                        if (dp.NonQuerySQL() == 1)
                        {
                            // 插入成功
                            groupid = config["defaultGroupID"];
                            // 将默认组id更新到用户信息表
                            dp.CommandText = "UPDATE [UserInfo] SET GroupID = @GroupID WHERE UserID = @UserID";
                            dp.Parameter.Add("GroupID", groupid);
                            dp.Parameter.Add("UserID", user.userID);
                            dp.NonQuerySQL();
                            Page p = new Page();
                            user.MessageShow("欢迎 " + user.userID + " 第一次登陆本系统。", p);
                        }
                        else
                        {
                            // 两种情况可能会导致插入失效: 1>用户权限不够 2>用户不存在
                            groupid = config["guestGroupID"];
                        }
                    }
                    // int.Parse throws if the stored GroupID or the config value is not an integer
                    // string.
                    ret = int.Parse(groupid);


                    // 注册用户表与用户组表己然相关联，现在保存用户组名至Session
                    dp.CommandText = "SELECT u.*, g.GroupName, g.GroupCss FROM [UserInfo] u LEFT JOIN [UserGroup] g ON (u.GroupID = g.GroupID) WHERE UserID = @UserID";
                    dp.Parameter.Add("UserID", user.userID);
                    DataTable dt = dp.DataTableSQL();
                    // Session is refreshed only when the join finds exactly one row.
                    // HttpSessionState.Add overwrites an existing key, so each read replaces the
                    // old values, and a missing group row stores DBNull.
                    if (dt.Rows.Count == 1)
                    {
                        HttpContext.Current.Session.Add("GroupName", dt.Rows[0]["GroupName"]);
                        HttpContext.Current.Session.Add("GroupCss", dt.Rows[0]["GroupCss"]);
                    }
                }

                return ret;
            }
        }
        #endregion

        #region GetUserPowerInfo
        /// <summary>
        /// 取得根据用户ID取得权限信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataTable GetUserPowerInfo(string UserID)
        {
            // Stays empty, and is returned that way, when UserID passes the check but has no
            // [UserInfo] row.
            DataTable dt = new DataTable();
            string groupid = config["guestGroupID"];

            if (Strings.Function.CheckVariable(UserID))
            {
                // g.GroupID comes from the left-joined [UserGroup], so it is NULL both when the
                // user has no group and when the group row is missing; either way the guest group
                // is used.
                dp.CommandText = "SELECT u.UserPower, g.GroupID FROM [UserInfo] u LEFT OUTER JOIN [UserGroup] g ON (u.GroupID = g.GroupID) WHERE UserID = @UserID";
                dp.Parameter.Add("UserID", UserID);
                IDataReader idr = dp.ReaderExecuteSQL();
                // 如果用户存在，那么尝试取得用户所在组的权限描述
                if (idr.Read())
                {
                    object userPower = idr["UserPower"];
                    object userGroupID = idr["GroupID"];
                    // Closed before any branch below issues another query through dp.
                    idr.Close();

                    // DBNull.ToString() yields an empty string while a byte array does not, so
                    // this test means the UserPower column is not NULL.
                    if (!userPower.ToString().Equals(""))
                    {
                        // 如果用户个人权限不为空，那就从个人权限读取
                        dt = (DataTable)Strings.FormatterHelper.Deserialize((byte[])userPower);
                        Config.writeLine.Append("调用用户自定义权限信息\r\n");
                    }
                    // 否则读取用户所在组的权限
                    else if (userGroupID.ToString().Equals(""))
                    {
                        // 如果该组不存在权限
                        dt = GetGroupPowerInfo(groupid);
                        Config.writeLine.Append("当前用户所在的组不存在，默认调用游客组权限\r\n");
                    }
                    else
                    {
                        groupid = userGroupID.ToString();
                        dt = GetGroupPowerInfo(groupid);
                        Config.writeLine.Append("调用组 “" + groupid + "” 权限\r\n");
                    }
                }
                else
                {
                    idr.Close();
                }
            }
            else
            {
                dt = this.GetGroupPowerInfo(groupid);
                Config.writeLine.Append("调用游客组权限信息\r\n");
            }

            return dt;
        }
        #endregion

        #region GetGroupPowerInfo
        /// <summary>
        /// 通过组ID取得权限信息
        /// </summary>
        /// <param name="GroupID"></param>
        /// <returns></returns>
        public DataTable GetGroupPowerInfo(string GroupID)
        {
            // Returned empty when the group row is missing or its GroupPower is NULL; only the
            // message written to Config.writeLine tells these two cases apart.
            DataTable dt = new DataTable();

            dp.CommandText = "SELECT * FROM [UserGroup] WHERE GroupID = @GroupID";
            dp.Parameter.Add("GroupID", GroupID);
            IDataReader idr = dp.ReaderExecuteSQL();
            if (idr.Read())
            {
                if (!idr["GroupPower"].ToString().Equals(""))
                {
                    dt = (DataTable)Strings.FormatterHelper.Deserialize((byte[])idr["GroupPower"]);
                }
            }
            else
            {
                Config.writeLine.Append("组ID “" + GroupID + "” 不存在\r\n");
            }
            // Closed on both paths, after GroupPower has been taken from the open reader.
            idr.Close();

            return dt;
        }
        #endregion

        #region Insert
        public void Insert()
        {

        }
        #endregion

        #region Update
        public void Update()
        {

        }
        #endregion

        #region Delete
        public void Delete(string GroupsID)
        {

        }
        #endregion


    }
}
