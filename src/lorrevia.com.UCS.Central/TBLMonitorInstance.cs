/*
 * Maps one row of table B03T, a node instance keyed by B03000, to an object and back. Static
 * readers build SQL, obtain a command from GetSQLCommand through either a connection owner or a
 * transaction owner, and turn each row into an instance through SetRecord. Insert, Update and
 * Delete write the current fields; Update and Delete match both the key and the update counter
 * B03903, so a row changed since it was read is left alone and SQLNonQueryException is thrown. Two
 * packed columns are split into properties: B03402 into Azure or Amazon fields by
 * NodeInstanceAdditionalType, and B03800 into HostName and OSVersion.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Insert, Update, Delete and page overloads without a timeout argument pass the inherited
    /// CommandTimeout on, while the plain GetTBLMonitorInstances and GetTBLMonitorInstance
    /// overloads call the GetSQLCommand form that takes no timeout.
    /// </summary>
    public class TBLMonitorInstance : TBLBaseOwner
    {
        #region Unique系のSELECT文

        // Uniqueキーをキーにしたテーブル検索
        private const string c_UniqueSelect = "Select * From B03T Where B03000 = {0}";
        // Uniqueキーをキーにしたテーブル検索 WITHLOCK 編集中以外使用禁止
        private const string c_UniqueSelectLock = "Select * From B03T with (TABLOCKX) Where B03000 = {0}";

        #endregion

        #region TBLMonitorInstance メンバ

        // NodeInstanceID
        private string m_NodeInstanceID;
        // NodeID(Mスキーマの各クラスのID)
        private string m_NodeID;
        // NodeInstance名
        private string m_NodeInstanceName;
        // 現在の状態
        private NodeStatusTypeCode m_NodeStatusType;
        // HeartBeat時間(接続時刻)
        private UTCDateTime m_HeartBeatTime;
        // OSのバージョン
        private string m_OSVersion;
        // エージェントモジュールのバージョン
        private string m_WatcherVersion;
        // インスタンスの付加情報タイプ
        private NodeInstanceAdditionalTypeCode m_NodeInstanceAdditionalType;
        // Azureのロール名
        private string m_Azure_RoleName;
        // AzureのディプロイメントＩＤ
        private string m_Azure_DeploymentID;
        // Azureのインスタンス名
        private string m_Azure_InstanceName;
        // AmazonのインスタンスＩＤ
        private string m_Amazon_InstanceID;
        // 追加成功時刻(処理開始時刻)
        private UTCDateTime m_CreateTime;
        // 排他用更新時刻
        private UTCDateTime m_UpdateTime;
        // 排他用更新カウンタ
        private int m_UpdateCount;

        #endregion

        #region TBLMonitorInstance メソッド(GetTBLMonitorInstances)

        /// <summary>
        /// SQL文：GetSQLCommandを呼び出します
        /// 列挙したTBLMonitorInstanceを戻します。
        /// TBLMonitorInstanceを読み込みに行きます。
        /// </summary>
        /// <param name="inSelect">SELECT文</param>
        /// <param name="inUCSDBConnectOwner">DBコントロールオーナー</param>
        /// <returns>TBLMonitorInstance配列</returns>
        public static TBLMonitorInstance[] GetTBLMonitorInstances(
            string inSelect,
            UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // inSelect is run as given, and it must return B03T columns by name, because SetRecord
            // reads each column such as B03000 and B03903 from the reader by its column name.
            SqlCommand wDBcmd =
                    GetSQLCommand(inSelect, inUCSDBConnectOwner);
            return (doGetTBLMonitorInstances(wDBcmd));
        }
        public static TBLMonitorInstance[] GetTBLMonitorInstances(
            string inSelect,
            UCSDBConnectOwner inUCSDBConnectOwner,
            int inCommandTimeout)
        {
            SqlCommand wDBcmd =
                    GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout);
            return (doGetTBLMonitorInstances(wDBcmd));
        }
        public static TBLMonitorInstance[] GetTBLMonitorInstances(
            string inSelect,
            UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            SqlCommand wDBcmd =
                    GetSQLCommand(inSelect, inUCSDBTransactionOwner);
            return (doGetTBLMonitorInstances(wDBcmd));
        }
        public static TBLMonitorInstance[] GetTBLMonitorInstances(
            string inSelect,
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            int inCommandTimeout)
        {
            SqlCommand wDBcmd =
                    GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout);
            return (doGetTBLMonitorInstances(wDBcmd));
        }
        /// <summary>
        /// Shared by all four GetTBLMonitorInstances overloads: reads every row in order into a new
        /// instance, and a query with no rows gives an empty array, not null.
        /// </summary>
        private static TBLMonitorInstance[] doGetTBLMonitorInstances(
            SqlCommand inCmd)
        {
            List<TBLMonitorInstance> wList = new List<TBLMonitorInstance>();
            // The using statements dispose both the command passed in and its reader when the loop
            // ends or throws, so a command given to this method cannot be run again afterwards.
            using (inCmd)
            using (SqlDataReader wDBReader = inCmd.ExecuteReader())
            {
                while (wDBReader.Read())
                {
                    TBLMonitorInstance wData = new TBLMonitorInstance(wDBReader);
                    wList.Add(wData);
                }
            }
            return (wList.ToArray());
        }

        #endregion

        #region TBLMonitorInstance メソッド(GetTBLMonitorInstance)

        /// <summary>
        /// SQL文：GetSQLCommand呼び出します
        /// Uniqueキーをキーにしたテーブル検索
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DBコントロールオーナー</param>
        /// <param name="inPrimaryKey">NodeInstanceID</param>
        /// <returns>TBLMonitorInstance</returns>
        public static TBLMonitorInstance GetTBLMonitorInstance(
            UCSDBConnectOwner inUCSDBConnectOwner,
            string inPrimaryKey)
        {
            // The key goes through DBTableSQLBase.SetDBString before it is placed in the B03000
            // filter of c_UniqueSelect.
            SqlCommand wDBcmd = GetSQLCommand(
                    string.Format(c_UniqueSelect,
                        DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inUCSDBConnectOwner);
            return (doGetTBLMonitorInstance(wDBcmd));
        }
        public static TBLMonitorInstance GetTBLMonitorInstance(
            UCSDBConnectOwner inUCSDBConnectOwner,
            string inPrimaryKey,
            int inCommandTimeout)
        {
            SqlCommand wDBcmd = GetSQLCommand(
                    string.Format(c_UniqueSelect,
                        DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inUCSDBConnectOwner,
                    inCommandTimeout);
            return (doGetTBLMonitorInstance(wDBcmd));
        }
        public static TBLMonitorInstance GetTBLMonitorInstance(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            string inPrimaryKey)
        {
            SqlCommand wDBcmd = GetSQLCommand(
                    string.Format(c_UniqueSelect,
                        DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inUCSDBTransactionOwner);
            return (doGetTBLMonitorInstance(wDBcmd));
        }
        public static TBLMonitorInstance GetTBLMonitorInstance(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            string inPrimaryKey,
            int inCommandTimeout)
        {
            SqlCommand wDBcmd = GetSQLCommand(
                    string.Format(c_UniqueSelect,
                        DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inUCSDBTransactionOwner,
                    inCommandTimeout);
            return (doGetTBLMonitorInstance(wDBcmd));
        }

        /// <summary>
        /// Uses c_UniqueSelectLock, whose TABLOCKX hint makes SQL Server take an exclusive lock on
        /// all of B03T and hold it until the transaction ends; only transaction-owner overloads
        /// exist, so the lock always has a transaction to live in.
        /// </summary>
        public static TBLMonitorInstance GetTBLMonitorInstanceWithLock(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            string inPrimaryKey)
        {
            SqlCommand wDBcmd = GetSQLCommand(
                    string.Format(c_UniqueSelectLock,
                        DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inUCSDBTransactionOwner);
            return (doGetTBLMonitorInstance(wDBcmd));
        }
        public static TBLMonitorInstance GetTBLMonitorInstanceWithLock(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            string inPrimaryKey,
            int inCommandTimeout)
        {
            SqlCommand wDBcmd = GetSQLCommand(
                    string.Format(c_UniqueSelectLock,
                        DBTableSQLBase.SetDBString(inPrimaryKey)),
                    inUCSDBTransactionOwner,
                    inCommandTimeout);
            return (doGetTBLMonitorInstance(wDBcmd));
        }

        /// <summary>
        /// TBLMonitorInstanceを読み込みに行きます
        /// </summary>
        /// <param name="inCmd">SQLコマンド</param>
        /// <returns>TBLMonitorInstance</returns>
        private static TBLMonitorInstance doGetTBLMonitorInstance(
            SqlCommand inCmd)
        {
            // Returns null when the query yields no rows; otherwise it returns an instance built
            // from the first row, and any further rows are not read. The command and the reader
            // are both disposed on return.
            using (inCmd)
            using (SqlDataReader wDBReader = inCmd.ExecuteReader())
            {
                if (!wDBReader.HasRows)
                {
                    return (null);
                }
                else
                {
                    if (!wDBReader.Read())
                    {
                        return (null);
                    } 
                    else
                    {
                        return (new TBLMonitorInstance(wDBReader));
                    }
                }
            }
        }

        #endregion

        #region TBLMonitorInstance メソッド(Insert)

        /// <summary>
        /// TBLに一レコード分を追加挿入する
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DBコントロールオーナー</param>
        public void Insert(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Passes the inherited CommandTimeout.
            Insert(inUCSDBConnectOwner, CommandTimeout);
        }
        public void Insert(
            UCSDBConnectOwner inUCSDBConnectOwner,
            int inCommandTimeout)
        {
            // InsertSQL runs while the command is built and stamps CreateTime and UpdateTime with
            // the current time before the text is sent.
            using (SqlCommand wDBcmd = GetSQLCommand(
                    InsertSQL(),
                    inUCSDBConnectOwner,
                    inCommandTimeout))
            {
                int wRows = wDBcmd.ExecuteNonQuery();
                // Exactly one row must be inserted; any other count raises SQLNonQueryException
                // carrying that count.
                if (wRows != 1)
                {
                    throw (new SQLNonQueryException("Insert Error : UpCount=" + wRows.ToString()));
                }
            }
        }

        /// <summary>
        /// TBLに一レコード分を追加挿入する
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBコントロールオーナー</param>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Insert(inUCSDBTransactionOwner, CommandTimeout);
        }
        public void Insert(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            int inCommandTimeout)
        {
            using (SqlCommand wDBcmd = GetSQLCommand(
                    InsertSQL(),
                    inUCSDBTransactionOwner,
                    inCommandTimeout))
            {
                int wRows = wDBcmd.ExecuteNonQuery();
                if (wRows != 1)
                {
                    throw (new SQLNonQueryException("Insert Error : UpCount=" + wRows.ToString()));
                }
            }
        }

        #endregion

        #region TBLMonitorInstance メソッド(Update)

        /// <summary>
        /// 現在のレコードを排他チェック付き更新する
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DBコントロールオーナー</param>
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount)
        {
            // inUpCount is the counter value the row is expected to hold in B03903, and the row is
            // updated only if it still matches.
            Update(inUCSDBConnectOwner, inUpCount, CommandTimeout);
        }
        public void Update(
            UCSDBConnectOwner inUCSDBConnectOwner,
            int inUpCount,
            int inCommandTimeout)
        {
            // Saves the counter and the time before UpdateSQL increments and restamps them, so a
            // failed update leaves the object as it was and a retry sends the same expected
            // counter.
            int wDefUpdateCount = m_UpdateCount;
            // A new UTCDateTime is built from the current DateTime rather than keeping the
            // reference, so the restore puts back the earlier moment.
            UTCDateTime wDefUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);
            try
            {
                // UpdateSQL is called inside the try block, so its changes to m_UpdateCount and
                // m_UpdateTime are also undone if building or running the command throws.
                using (SqlCommand wDBcmd = GetSQLCommand(
                    UpdateSQL(inUpCount),
                    inUCSDBConnectOwner,
                    inCommandTimeout))
                {
                    int wRows = wDBcmd.ExecuteNonQuery();
                    // Zero rows means the key is gone or B03903 no longer equals inUpCount.
                    // Example: the row was read with counter 5 and another writer has already
                    // moved it to 6, so WHERE B03903 = 5 matches nothing.
                    if (wRows != 1)
                    {
                        // The rethrown exception also passes through the catch below, which writes
                        // the same saved values again.
                        m_UpdateCount = wDefUpdateCount;
                        m_UpdateTime = wDefUpdateTime;
                        throw (new SQLNonQueryException("Update Error : UpCount=" + wRows.ToString()));
                    }
                }
            }
            catch
            {
                // Any exception, including SQL errors and timeouts, puts back the in-memory
                // counter and time before it is rethrown with its original stack.
                m_UpdateCount = wDefUpdateCount;
                m_UpdateTime = wDefUpdateTime;
                throw;
            }
        }
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Uses the counter loaded by SetRecord or left by the last successful Update. Example:
            // a row read with B03903 = 3 is sent as SET B03903 = 4 WHERE B03903 = 3, and
            // afterwards the object holds 4.
            Update(inUCSDBConnectOwner, m_UpdateCount);
        }
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }
        public void Update(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            int inUpCount,
            int inCommandTimeout)
        {
            // Same save, update and restore sequence as the connection-owner overload, with the
            // command supplied through the caller's transaction owner.
            int wDefUpdateCount = m_UpdateCount;
            UTCDateTime wDefUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);
            try
            {
                using (SqlCommand wDBcmd = GetSQLCommand(
                    UpdateSQL(inUpCount),
                    inUCSDBTransactionOwner,
                    inCommandTimeout))
                {
                    int wRows = wDBcmd.ExecuteNonQuery();
                    if (wRows != 1)
                    {
                        m_UpdateCount = wDefUpdateCount;
                        m_UpdateTime = wDefUpdateTime;
                        throw (new SQLNonQueryException("Update Error : UpCount=" + wRows.ToString()));
                    }
                }
            }
            catch
            {
                m_UpdateCount = wDefUpdateCount;
                m_UpdateTime = wDefUpdateTime;
                throw;
            }
        }
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Expects the counter the object currently holds.
            Update(inUCSDBTransactionOwner, m_UpdateCount, CommandTimeout);
        }

        #endregion

        #region TBLMonitorInstance メソッド(Delete)

        /// <summary>
        /// 現在のレコードを排他チェック付き削除する
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DBコントロールオーナー</param>
        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount)
        {
            Delete(inUCSDBConnectOwner, inUpCount, CommandTimeout);
        }
        public void Delete(
            UCSDBConnectOwner inUCSDBConnectOwner,
            int inUpCount,
            int inCommandTimeout)
        {
            // Deletes only when both the key and the counter match, so a row updated since it was
            // read is kept and the row-count check below throws.
            using (SqlCommand wDBcmd = GetSQLCommand(
                "Delete from B03T where B03000 = " + DBTableSQLBase.SetDBString(m_NodeInstanceID) + " and " +
                                       "B03903 = " + DBTableSQLBase.SetDBInt(inUpCount),
                    inUCSDBConnectOwner,
                    inCommandTimeout))
            {
                int wRows = wDBcmd.ExecuteNonQuery();
                // Zero rows is reported the same way as an Update conflict; Delete changes none of
                // the object's fields.
                if (wRows != 1)
                {
                    throw (new SQLNonQueryException("Delete Error : UpCount=" + wRows.ToString()));
                }
            }
        }
        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Uses the counter currently held by the object.
            Delete(inUCSDBConnectOwner, m_UpdateCount);
        }
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }
        public void Delete(
            UCSDBTransactionOwner inUCSDBTransactionOwner,
            int inUpCount,
            int inCommandTimeout)
        {
            // Same conditional delete as the connection-owner overload, run under the caller's
            // transaction.
            using (SqlCommand wDBcmd = GetSQLCommand(
                "Delete from B03T where B03000 = " + DBTableSQLBase.SetDBString(m_NodeInstanceID) + " and " +
                                       "B03903 = " + DBTableSQLBase.SetDBInt(inUpCount),
                    inUCSDBTransactionOwner,
                    inCommandTimeout))
            {
                int wRows = wDBcmd.ExecuteNonQuery();
                if (wRows != 1)
                {
                    throw (new SQLNonQueryException("Delete Error : UpCount=" + wRows.ToString()));
                }
            }
        }
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Delete(inUCSDBTransactionOwner, m_UpdateCount);
        }

        #endregion

        #region TBLMonitorInstance コンストラクタ

        /// <summary>
        /// TBLMonitorInstance コンストラクタ
        /// 初期値設定
        /// </summary>
        public TBLMonitorInstance(
            string inNodeInstanceID,
            string inNodeID,
            string inNodeInstanceName,
            NodeStatusTypeCode inNodeStatusType)
        {
            m_NodeInstanceID = inNodeInstanceID;
            m_NodeID = inNodeID;
            // Goes through the NodeInstanceName setter, so names over 100 characters are cut the
            // same way as later assignments.
            this.NodeInstanceName = inNodeInstanceName;
            m_NodeStatusType = inNodeStatusType;
            m_OSVersion = string.Empty;
            m_WatcherVersion = string.Empty;
            // With None, NodeInstanceAdditionalInfo encodes as an empty string, so a new object
            // writes an empty B03402.
            m_NodeInstanceAdditionalType = NodeInstanceAdditionalTypeCode.None;
            m_Azure_RoleName = string.Empty;
            m_Azure_DeploymentID = string.Empty;
            m_Azure_InstanceName = string.Empty;
            m_Amazon_InstanceID = string.Empty;
            // InitialDateTime marks a heartbeat that has not happened yet, and EditHeartBeatTime
            // shows it as "not occurred".
            m_HeartBeatTime = UTCDateTime.InitialDateTime;
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            // A new row starts with counter 0: Insert writes this value, and the first Update then
            // expects 0 and writes 1.
            m_UpdateCount = 0;
            // Sets HostName and OSVersion to empty strings, which Information packs into B03800 on
            // insert.
            ClearInformation();
        }

        /// <summary>
        /// TBLMonitorInstance コンストラクタ
        /// 取得したレコードを設定する。
        /// </summary>
        public TBLMonitorInstance(SqlDataReader inSqlReader)
        {
            // Every field comes from the reader's current row, so the caller must already have
            // advanced the reader with Read.
            SetRecord(inSqlReader);
        }

        #endregion

        #region TBLMonitorInstance メソッド(SQL作成)

        /// <summary>
        /// SQL文を作成し戻ります
        /// </summary>
        private string InsertSQL()
        {
            // Creation and update stamps are set when the SQL text is built, both to the same
            // moment, so a new row starts with B03901 equal to B03902.
            m_CreateTime = UTCDateTime.NowDateTime;
            // Assigns into the DateTime of the existing m_UpdateTime object instead of replacing
            // the object.
            m_UpdateTime.DateTime = m_CreateTime.DateTime;
            // The column list and the values list must stay in the same order: B03402 gets the
            // packed additional info, B03800 gets the packed HostName and OSVersion, and B03301
            // holds the separate m_OSVersion field.
            return ("insert into B03T " +
                    "(B03000,B03001,B03802,B03101,B03201,B03301,B03302,B03401,B03402,B03800,B03901,B03902,B03903) " +
                    "values (" +
                    DBTableSQLBase.SetDBString(m_NodeInstanceID) + "," +
                    DBTableSQLBase.SetDBString(m_NodeID) + "," +
                    DBTableSQLBase.SetDBBase64ExtensionSortString(m_NodeInstanceName) + "," +
                    ((int)m_NodeStatusType).ToString() + "," +
                    DBTableSQLBase.SetDBUTCDateTime(m_HeartBeatTime) + "," +
                    DBTableSQLBase.SetDBString(m_OSVersion) + "," +
                    DBTableSQLBase.SetDBString(m_WatcherVersion) + "," +
                    ((int)m_NodeInstanceAdditionalType).ToString() + "," +
                    DBTableSQLBase.SetDBString(NodeInstanceAdditionalInfo) + "," +
                    DBTableSQLBase.SetDBString(Information) + "," +
                    DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + "," +
                    DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + "," +
                    DBTableSQLBase.SetDBInt(m_UpdateCount) + ")");
        }
        /// <summary>
        /// SQL文を作成し戻ります
        /// </summary>
        private string UpdateSQL(int inUpCount)
        {
            // Increments the counter and restamps the time before the text is built, so SET writes
            // the new counter while WHERE still checks inUpCount; the Update overloads restore
            // both if the update fails.
            m_UpdateCount++;
            m_UpdateTime = UTCDateTime.NowDateTime;
            // B03000 and B03001 are not in the SET list, so Update never changes the key or
            // NodeID.
            return ("UPDATE B03T SET " +
                    "B03802=" + DBTableSQLBase.SetDBBase64ExtensionSortString(m_NodeInstanceName) + "," +
                    "B03101=" + ((int)m_NodeStatusType).ToString() + "," +
                    "B03201=" + DBTableSQLBase.SetDBUTCDateTime(m_HeartBeatTime) + "," +
                    "B03301=" + DBTableSQLBase.SetDBString(m_OSVersion) + "," +
                    "B03302=" + DBTableSQLBase.SetDBString(m_WatcherVersion) + "," +
                    "B03401=" + ((int)m_NodeInstanceAdditionalType).ToString() + "," +
                    "B03402=" + DBTableSQLBase.SetDBString(NodeInstanceAdditionalInfo) + "," +
                    "B03800=" + DBTableSQLBase.SetDBString(Information) + "," +
                    "B03901=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + "," +
                    "B03902=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + "," +
                    "B03903=" + DBTableSQLBase.SetDBInt(m_UpdateCount) +
                    " where " +
                    "B03000 = " + DBTableSQLBase.SetDBString(m_NodeInstanceID) + " and " +
                    "B03903 = " + DBTableSQLBase.SetDBInt(inUpCount));
        }

        #endregion

        #region TBLMonitorInstance メソッド(Recordプロパティー反映)

        /// <summary>
        /// 検索用テーブルから取得したレコードを設定します。
        /// </summary>
        /// <param name="inSqlReader">検索用テーブル</param>
        private void SetRecord(SqlDataReader inSqlReader)
        {
            // Fields are assigned in dependency order: m_NodeInstanceAdditionalType before
            // NodeInstanceAdditionalInfo, and m_OSVersion before Information, because those
            // setters read the earlier fields.
            m_NodeInstanceID = DBSQLControl.GetDBString(inSqlReader["B03000"]);
            m_NodeID = DBSQLControl.GetDBString(inSqlReader["B03001"]);
            // Assigned to the field directly, so a stored name is kept exactly as read, without
            // the 100-character cut of the property.
            m_NodeInstanceName = DBSQLControl.GetDBBase64ExtensionString(inSqlReader["B03802"]);
            m_NodeStatusType = (NodeStatusTypeCode)DBSQLControl.GetDBInt(inSqlReader["B03101"]);
            m_HeartBeatTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["B03201"]);
            m_OSVersion = DBSQLControl.GetDBString(inSqlReader["B03301"]);
            m_WatcherVersion = DBSQLControl.GetDBString(inSqlReader["B03302"]);
            // A NULL B03401 becomes NodeInstanceAdditionalTypeCode.None, which makes the B03402
            // setter below clear the cloud fields instead of decoding.
            m_NodeInstanceAdditionalType = (NodeInstanceAdditionalTypeCode)DBSQLControl.GetDBInt_Null(inSqlReader["B03401"], (int)NodeInstanceAdditionalTypeCode.None);
            NodeInstanceAdditionalInfo = DBSQLControl.GetDBString(inSqlReader["B03402"]);
            // A NULL B03800 becomes an empty string, so HostName is empty and OSVersion falls back
            // to the B03301 value read above.
            Information = DBSQLControl.GetDBString_Null(inSqlReader["B03800"], string.Empty);
            m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["B03901"]);
            m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["B03902"]);
            // The loaded counter is the value that later Update and Delete calls expect to find in
            // B03903.
            m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader["B03903"]);
        }

        #endregion

        #region TBLMonitorInstance プロパティー

        /// <summary>
        /// NodeInstanceID
        /// </summary>
        public string NodeInstanceID
        {
            get { return (m_NodeInstanceID); }
        }
        /// <summary>
        /// NodeID(Mスキーマの各クラスのID)
        /// </summary>
        public string NodeID
        {
            get { return (m_NodeID); }
        }
        /// <summary>
        /// NodeInstance名
        /// </summary>
        public string NodeInstanceName
        {
            set
            {
                const int wMax = 100;
                // Example: a 150-character name keeps its first 99 characters plus "…", 100
                // characters in all, while a name of 100 characters or fewer is stored unchanged.
                if (value.Length > wMax)
                {
                    m_NodeInstanceName = value.Substring(0, (wMax - 1)) + "…";
                }
                else
                {
                    m_NodeInstanceName = value;
                }

            }
            get { return (m_NodeInstanceName); }
        }
        /// <summary>
        /// 現在の状態
        /// </summary>
        public NodeStatusTypeCode NodeStatusType
        {
            set { m_NodeStatusType = value; }
            get { return (m_NodeStatusType); }
        }
        /// <summary>
        /// HeartBeat時間(接続時刻)
        /// </summary>
        public UTCDateTime HeartBeatTime
        {
            set { m_HeartBeatTime = value; }
            get { return (m_HeartBeatTime); }
        }
        /// <summary>
        /// 表示用のHeartBeat時間(接続時刻)を取得する
        /// </summary>
        /// <returns>表示用のHeartBeat時間(接続時刻)</returns>
        public string EditHeartBeatTime()
        {
            // Compares the DateTime values, not the objects, with the InitialDateTime that marks
            // an unset heartbeat.
            if (m_HeartBeatTime.DateTime == UTCDateTime.InitialDateTime.DateTime)
            {
                return ("not occurred");
            }
            return (m_HeartBeatTime.ToDisplayLocalDateTime());
        }
        /// <summary>
        /// エージェントモジュールのバージョン
        /// </summary>
        public string WatcherVersion
        {
            set { m_WatcherVersion = value; }
            get { return (m_WatcherVersion); }
        }
        public bool ReadyAzureDeploymentID
        {
            get { return (TBLMonitorNode.CheckReadyAzureDeploymentID(m_WatcherVersion)); }
        }
        /// <summary>
        /// 編集用のエージェントモジュールのバージョンを取得する
        /// </summary>
        public string EditWatcherVersion
        {
            get { return (TBLMonitorNode.GetEditWatcherVersion(@"Agent Version:", m_WatcherVersion)); }
        }
        /// <summary>
        /// インスタンスの付加情報タイプ
        /// </summary>
        public NodeInstanceAdditionalTypeCode NodeInstanceAdditionalType
        {
            set { m_NodeInstanceAdditionalType = value; }
            get { return (m_NodeInstanceAdditionalType); }
        }
        /// <summary>
        /// インスタンスの付加情報
        /// </summary>
        public string NodeInstanceAdditionalInfo
        {
            set 
            {
                // The setter decodes according to the type already in
                // m_NodeInstanceAdditionalType, so the type must be assigned first; with None the
                // value is ignored and all four cloud fields are cleared.
                if (m_NodeInstanceAdditionalType == NodeInstanceAdditionalTypeCode.None)
                {
                    m_Azure_RoleName = string.Empty;
                    m_Azure_DeploymentID = string.Empty;
                    m_Azure_InstanceName = string.Empty;
                    m_Amazon_InstanceID = string.Empty;
                    return;
                }
                if (m_NodeInstanceAdditionalType == NodeInstanceAdditionalTypeCode.Azure)
                {
                    // An Azure value has three slots, holding the role name, the deployment ID and
                    // the instance name in that order; the Amazon ID is cleared.
                    BSTRX wRet = new BSTRX(value, BSTRX.StringStyle.Base64ExtensionString);
                    m_Azure_RoleName = wRet[0];
                    m_Azure_DeploymentID = wRet[1];
                    m_Azure_InstanceName = wRet[2];
                    m_Amazon_InstanceID = string.Empty;
                    return;
                }
                // Every type other than None and Azure is read as a one-slot value holding the
                // Amazon instance ID, and the three Azure fields are cleared.
                BSTRX wAmazonRet = new BSTRX(value, BSTRX.StringStyle.Base64ExtensionString);
                m_Azure_RoleName = string.Empty;
                m_Azure_DeploymentID = string.Empty;
                m_Azure_InstanceName = string.Empty;
                m_Amazon_InstanceID = wAmazonRet[0];
                return;
            }
            get
            {
                // Mirrors the setter: None gives an empty string, Azure a three-slot BSTRX and any
                // other type a one-slot BSTRX, both in Base64 extension form.
                if (m_NodeInstanceAdditionalType == NodeInstanceAdditionalTypeCode.None)
                {
                    return (string.Empty);
                }
                if (m_NodeInstanceAdditionalType == NodeInstanceAdditionalTypeCode.Azure)
                {
                    BSTRX wX = new BSTRX(3);
                    wX[0] = m_Azure_RoleName;
                    wX[1] = m_Azure_DeploymentID;
                    wX[2] = m_Azure_InstanceName;
                    return (wX.Base64Extension);
                }
                BSTRX wAmazonX = new BSTRX(1);
                wAmazonX[0] = m_Amazon_InstanceID;
                return (wAmazonX.Base64Extension);
            }
        }
        /// <summary>
        /// Azureのロール名
        /// </summary>
        public string Azure_RoleName
        {
            set { m_Azure_RoleName = value; }
            get { return (m_Azure_RoleName); }
        }
        /// <summary>
        /// AzureのディプロイメントＩＤ
        /// </summary>
        public string Azure_DeploymentID
        {
            set { m_Azure_DeploymentID = value; }
            get { return (m_Azure_DeploymentID); }
        }
        /// <summary>
        /// Azureインスタンス名
        /// </summary>
        public string Azure_InstanceName
        {
            set { m_Azure_InstanceName = value; }
            get { return (m_Azure_InstanceName); }
        }
        /// <summary>
        /// AmazonのインスタンスＩＤ
        /// </summary>
        public string Amazon_InstanceID
        {
            set { m_Amazon_InstanceID = value; }
            get { return (m_Amazon_InstanceID); }
        }
        /// <summary>
        /// 追加成功時刻(処理開始時刻)
        /// </summary>
        public UTCDateTime CreateTime
        {
            get { return (m_CreateTime); }
        }
        /// <summary>
        /// 排他用更新時刻
        /// </summary>
        public UTCDateTime UpdateTime
        {
            get { return (m_UpdateTime); }
        }
        /// <summary>
        /// 排他用更新カウンタ
        /// </summary>
        public int UpdateCount
        {
            get { return (m_UpdateCount); }
        }

        /// <summary>
        /// 記述情報
        /// </summary>
        private string Information
        {
            // Packs HostName and OSVersion into two Base64 extension slots for column B03800.
            get { 
                BSTRX wX = new BSTRX(2);
                wX[0] = HostName;
                wX[1] = OSVersion;
                return (wX.Base64Extension);
            }
            set {
                // Null or empty packed data leaves nothing to split, so OSVersion falls back to
                // m_OSVersion, which SetRecord has already read from B03301.
                if (string.IsNullOrEmpty(value))
                {
                    HostName = string.Empty;
                    OSVersion = m_OSVersion;
                }
                else
                {
                    // Slot 0 is HostName and slot 1 is OSVersion, the same order the getter
                    // writes.
                    BSTRX wInformation = new BSTRX(value, BSTRX.StringStyle.Base64ExtensionString);
                    HostName = wInformation[0];
                    OSVersion = wInformation[1];
                }
            }
        }
        /// <summary>
        /// Called by the field constructor, so a new object packs two empty slots into B03800.
        /// </summary>
        private void ClearInformation()
        {
            HostName = string.Empty;
            OSVersion = string.Empty;
        }
        /// <summary>
        /// ホスト名
        /// </summary>
        public string HostName { set; get; }
        /// <summary>
        /// OSのバージョン
        /// </summary>
        public string OSVersion { set; get; }

        #endregion

        /// <summary>
        /// inRowNumber and inOffset go to PageControl.GetPageControlSelectString, which builds the
        /// paged query text from inSelect; each returned row becomes an instance through SetRecord.
        /// </summary>
        public static TBLMonitorInstance[] GetTBLMonitorInstancePage(
            string inSelect,
            int inRowNumber,
            int inOffset,
            UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Passes the inherited CommandTimeout.
            return (GetTBLMonitorInstancePage(inSelect, inRowNumber, inOffset, inUCSDBConnectOwner, CommandTimeout));
        }
        public static TBLMonitorInstance[] GetTBLMonitorInstancePage(
            string inSelect,
            int inRowNumber,
            int inOffset,
            UCSDBConnectOwner inUCSDBConnectOwner,
            int inCommandTimeout)
        {
            List<TBLMonitorInstance> wList = new List<TBLMonitorInstance>();
            using (SqlCommand wDBcmd = GetSQLCommand(
                PageControl.GetPageControlSelectString(inSelect, inRowNumber, inOffset),
                inUCSDBConnectOwner,
                inCommandTimeout))
            {
                // The reader and the command are both disposed when reading ends, and an empty
                // result gives an empty array.
                using (SqlDataReader wDBReader = wDBcmd.ExecuteReader())
                {
                    while (wDBReader.Read())
                    {
                        TBLMonitorInstance wData = new TBLMonitorInstance(wDBReader);
                        wList.Add(wData);
                        wDBReader.NextResult();
                    }
                }
            }
            return (wList.ToArray());
        }
    }
}
