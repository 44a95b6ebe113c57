using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// B01T: latest status of one monitored item of a node instance (the values packed in MonitorKey/MonitorData by the derived class)
    /// </summary>
    /// <description>
    ///    B01000  MonitorStatus Key         m_MonitorStatusID
    ///    B01101  NodeID                    m_NodeID
    ///    B01102  NodeInstanceID            m_NodeInstanceID
    ///    B01103  MonitorType               m_MonitorType
    ///    B01201  MonitorKey                m_MonitorKey
    ///    B01202  MonitorData               m_MonitorData
    ///    B01301  SortKey2                  GetSortKey2()
    ///    B01302  SortKey3                  GetSortKey3()
    ///    B01901  CreateTime / B01902 UpdateTime / B01903 UpdateCount
    /// </description>
    public abstract class TBLMonitorStatus : TBLBaseOwner
    {
        /// <summary>
        /// Separator of the keys in Keys2HexString (not a hex digit, and below them, so the first key sorts first)
        /// </summary>
        private const char c_KeySeparator = '.';

        #region Fields
        private string m_MonitorStatusID;
        private string m_NodeID;
        private string m_NodeInstanceID;
        private MonitorTypeCode m_MonitorType;
        private string m_MonitorKey;
        private string m_MonitorData;
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        private int m_UpdateCount;
        private CallBackMethod m_GetMonitorKeyAndData;
        #endregion

        #region Constructor
        /// <summary>
        /// A new status of the node instance (empty MonitorKey/MonitorData: the derived class sets its defaults)
        /// </summary>
        protected TBLMonitorStatus(string inNodeID, string inNodeInstanceID, MonitorTypeCode inMonitorType)
        {
            // Every new status gets a fresh GUID key, so inserting two new objects for the same
            // item gives two rows.
            m_MonitorStatusID = GUID.GetGUID();
            m_NodeID = inNodeID;
            m_NodeInstanceID = inNodeInstanceID;
            m_MonitorType = inMonitorType;
            // These stay empty until the callback packs them at insert time.
            m_MonitorKey = string.Empty;
            m_MonitorData = string.Empty;
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }

        /// <summary>
        /// The status of the reader's current row
        /// </summary>
        protected TBLMonitorStatus(SqlDataReader inSqlReader)
        {
            m_MonitorStatusID = DBSQLControl.GetDBString(inSqlReader["B01000"]);
            m_NodeID = DBSQLControl.GetDBString(inSqlReader["B01101"]);
            m_NodeInstanceID = DBSQLControl.GetDBString(inSqlReader["B01102"]);
            m_MonitorType = (MonitorTypeCode)DBSQLControl.GetDBInt(inSqlReader["B01103"]);
            m_MonitorKey = DBSQLControl.GetDBString(inSqlReader["B01201"]);
            m_MonitorData = DBSQLControl.GetDBString(inSqlReader["B01202"]);
            m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["B01901"]);
            m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["B01902"]);
            m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader["B01903"]);
        }
        #endregion

        #region CallBack
        /// <summary>
        /// Packs the derived class's values into MonitorKey and MonitorData
        /// </summary>
        protected delegate void CallBackMethod();

        /// <summary>
        /// Sets the method that packs the values; it is called before the record is written
        /// </summary>
        protected void SetCallBack(CallBackMethod inGetMonitorKeyAndData)
        {
            // A later call replaces the earlier method; whichever is set last is run on each
            // insert.
            m_GetMonitorKeyAndData = inGetMonitorKeyAndData;
        }
        #endregion

        #region Insert
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner))
            {
                int UpCount = cmd.ExecuteNonQuery();
                if (UpCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + UpCount.ToString());
                }
            }
        }

        private string InsertSQL()
        {
            // The derived class must call SetCallBack before Insert, or this throws
            // NullReferenceException. The values are packed before the SQL is built, so
            // MonitorKey, MonitorData and the sort keys below all reflect the derived class's
            // current values.
            m_GetMonitorKeyAndData();
            m_CreateTime = UTCDateTime.NowDateTime;
            // UpdateTime starts at the same instant as CreateTime, as its own object.
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            return "insert into B01T (B01000,B01101,B01102,B01103,B01201,B01202,B01301,B01302,B01901,B01902,B01903) values ("
                + SetDBString(m_MonitorStatusID) + ","
                + SetDBString(m_NodeID) + ","
                + SetDBString(m_NodeInstanceID) + ","
                + SetDBInt((int)m_MonitorType) + ","
                + SetDBString(m_MonitorKey) + ","
                + SetDBString(m_MonitorData) + ","
                + SetDBInt(GetSortKey2()) + ","
                + SetDBString(GetSortKey3()) + ","
                + SetDBUTCDateTime(m_CreateTime) + ","
                + SetDBUTCDateTime(m_UpdateTime) + ","
                + SetDBInt(m_UpdateCount)
                + ")";
        }
        #endregion

        #region SortKey
        /// <summary>
        /// Order of the monitor type among a node's statuses (B01301)
        /// </summary>
        protected abstract int GetSortKey2();

        /// <summary>
        /// Order of the item within its monitor type, as hex (B01302)
        /// </summary>
        protected abstract string GetSortKey3();

        /// <summary>
        /// Statistics key Jxx403 of the item (empty where the type has none)
        /// </summary>
        public virtual string GetJxx403()
        {
            return string.Empty;
        }

        /// <summary>
        /// Statistics key Jxx405 of the item (by default its SortKey3)
        /// </summary>
        public virtual string GetJxx405()
        {
            // Types whose statistics key must differ from their sort order override this.
            return GetSortKey3();
        }

        /// <summary>
        /// The keys as one hex string: each key's UTF-8 bytes as hex, joined by '.'
        /// </summary>
        public static string Keys2HexString(string[] inKeys)
        {
            string[] tmpHex = new string[inKeys.Length];
            for (int i = 0; i < inKeys.Length; i++)
            {
                // A null key is written as an empty key, so HexString2Keys gives back "" in its
                // place rather than null.
                tmpHex[i] = ConvertMethod.String2HexString(inKeys[i] ?? string.Empty);
            }
            // An empty array gives an empty string, and HexString2Keys reads that back as one
            // empty key, not as no keys.
            return string.Join(c_KeySeparator.ToString(), tmpHex);
        }

        /// <summary>
        /// The keys of a Keys2HexString string
        /// </summary>
        public static string[] HexString2Keys(string inHexString)
        {
            // Hex digits never include '.', so every '.' splits two keys. A null input throws
            // here.
            string[] tmpKeys = inHexString.Split(c_KeySeparator);
            for (int i = 0; i < tmpKeys.Length; i++)
            {
                tmpKeys[i] = ConvertMethod.HexString2String(tmpKeys[i]);
            }
            return tmpKeys;
        }
        #endregion

        #region Property
        public string MonitorStatusID
        {
            get { return m_MonitorStatusID; }
        }

        public string NodeID
        {
            get { return m_NodeID; }
        }

        public string NodeInstanceID
        {
            get { return m_NodeInstanceID; }
        }

        public MonitorTypeCode MonitorType
        {
            get { return m_MonitorType; }
        }

        /// <summary>
        /// The derived class's key values, packed
        /// </summary>
        protected string MonitorKey
        {
            get { return m_MonitorKey; }
            // Set by the derived class's callback while packing its values.
            set { m_MonitorKey = value; }
        }

        /// <summary>
        /// The derived class's data values, packed
        /// </summary>
        protected string MonitorData
        {
            get { return m_MonitorData; }
            set { m_MonitorData = value; }
        }
        #endregion
    }
}
