using System;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// A11T: error condition of a monitor type (the threshold values packed in ErrorConditionValue by the derived class)
    /// </summary>
    /// <description>
    ///    A11000  ErrorCondition Key        m_ErrorConditionID
    ///    A11001  NodeID (empty: the owner's default)  m_NodeID
    ///    A11002  startup record            m_IsStartupRecord
    ///    A11101  ErrorConditionType        m_ErrorConditionType
    ///    A11102  ErrorConditionValue       m_ErrorConditionValue
    ///    A11901  CreateTime / A11902 UpdateTime / A11903 UpdateCount
    /// </description>
    public class TBLErrorCondition : TBLBaseOwner
    {
        #region Fields
        private string m_ErrorConditionID;
        private string m_NodeID;
        private bool m_IsStartupRecord;
        private ErrorConditionTypeCode m_ErrorConditionType;
        private string m_ErrorConditionValue;
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        private int m_UpdateCount;
        private CallBackMethod m_GetErrorConditionValue;
        #endregion

        #region Constructor
        /// <summary>
        /// A new condition of the type (empty ErrorConditionValue: the derived class sets its defaults)
        /// </summary>
        protected TBLErrorCondition(ErrorConditionTypeCode inErrorConditionType)
        {
            // Each new condition gets its own key. The reader and string constructors keep the
            // stored key instead.
            m_ErrorConditionID = GUID.GetGUID();
            m_NodeID = string.Empty;
            m_IsStartupRecord = false;
            m_ErrorConditionType = inErrorConditionType;
            // Derived constructors read ErrorConditionValue.Length right after this, so it has to
            // be an empty string and not null.
            m_ErrorConditionValue = string.Empty;
            // Both times stay at InitialDateTime until InsertSQL stamps them.
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }

        /// <summary>
        /// The condition of the reader's current row
        /// </summary>
        protected TBLErrorCondition(SqlDataReader inSqlReader)
        {
            // The reader must already be on a row. The column names must match the A11T columns
            // that InsertSQL writes.
            m_ErrorConditionID = DBSQLControl.GetDBString(inSqlReader["A11000"]);
            m_NodeID = DBSQLControl.GetDBString(inSqlReader["A11001"]);
            m_IsStartupRecord = DBSQLControl.GetDBBoolString(inSqlReader["A11002"]);
            m_ErrorConditionType = (ErrorConditionTypeCode)DBSQLControl.GetDBInt(inSqlReader["A11101"]);
            m_ErrorConditionValue = DBSQLControl.GetDBString(inSqlReader["A11102"]);
            m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["A11901"]);
            m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["A11902"]);
            m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader["A11903"]);
        }

        /// <summary>
        /// The condition from its EncodeString
        /// </summary>
        protected TBLErrorCondition(string inEncodeString)
        {
            // Fields 0 to 7 are read in the order EncodeString writes them. A malformed bool or
            // int field makes Parse throw.
            BSTRX tmpEncode = new BSTRX(inEncodeString, BSTRX.StringStyle.Base64Extension);
            m_ErrorConditionID = tmpEncode[0];
            m_NodeID = tmpEncode[1];
            m_IsStartupRecord = bool.Parse(tmpEncode[2]);
            m_ErrorConditionType = (ErrorConditionTypeCode)int.Parse(tmpEncode[3]);
            m_ErrorConditionValue = tmpEncode[4];
            m_CreateTime = new UTCDateTime(tmpEncode[5]);
            m_UpdateTime = new UTCDateTime(tmpEncode[6]);
            m_UpdateCount = int.Parse(tmpEncode[7]);
        }
        #endregion

        #region CallBack
        /// <summary>
        /// Packs the derived class's values into ErrorConditionValue
        /// </summary>
        protected delegate void CallBackMethod();

        /// <summary>
        /// Sets the method that packs the values; it is called before the record is written or encoded
        /// </summary>
        protected void SetCallBack(CallBackMethod inGetErrorConditionValue)
        {
            // Every derived constructor calls this. InsertSQL and EncodeString always invoke the
            // delegate, so it must be set before either is used.
            m_GetErrorConditionValue = inGetErrorConditionValue;
        }
        #endregion

        #region Insert
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner))
            {
                // Exactly one row must be affected. Zero rows or more than one throws.
                int UpCount = cmd.ExecuteNonQuery();
                if (UpCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + UpCount.ToString());
                }
            }
        }

        private string InsertSQL()
        {
            // The derived properties are packed first, so A11102 holds their current values and
            // not the ones loaded.
            m_GetErrorConditionValue();
            // CreateTime and UpdateTime get the same instant. UpdateTime is its own instance built
            // from CreateTime's DateTime. UpdateCount is written as it stands, which is 0 for a
            // new condition.
            m_CreateTime = UTCDateTime.NowDateTime;
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            // The column list and the value list must stay in the same order.
            return "insert into A11T (A11000,A11001,A11002,A11101,A11102,A11901,A11902,A11903) values ("
                + SetDBString(m_ErrorConditionID) + ","
                + SetDBString(m_NodeID) + ","
                + SetDBBoolString(m_IsStartupRecord) + ","
                + SetDBInt((int)m_ErrorConditionType) + ","
                + SetDBString(m_ErrorConditionValue) + ","
                + SetDBUTCDateTime(m_CreateTime) + ","
                + SetDBUTCDateTime(m_UpdateTime) + ","
                + SetDBInt(m_UpdateCount)
                + ")";
        }
        #endregion

        #region Property
        /// <summary>
        /// The whole record as one string (the constructor from a string reads it)
        /// </summary>
        public string EncodeString
        {
            get
            {
                // Packing first makes field 4 match the derived properties as they are now.
                m_GetErrorConditionValue();
                BSTRX tmpEncode = new BSTRX(8);
                tmpEncode[0] = m_ErrorConditionID;
                tmpEncode[1] = m_NodeID;
                tmpEncode[2] = m_IsStartupRecord.ToString();
                tmpEncode[3] = ((int)m_ErrorConditionType).ToString();
                tmpEncode[4] = m_ErrorConditionValue;
                // Times are saved with milliseconds, so a decoded copy keeps the exact values.
                tmpEncode[5] = m_CreateTime.SaveDateTimeWithMillisec;
                tmpEncode[6] = m_UpdateTime.SaveDateTimeWithMillisec;
                tmpEncode[7] = m_UpdateCount.ToString();
                // Base64Extension is the style the string constructor decodes.
                return tmpEncode.Base64Extension;
            }
        }

        public string ErrorConditionID
        {
            get { return m_ErrorConditionID; }
        }

        /// <summary>
        /// The node the condition is for (empty: the owner's default)
        /// </summary>
        public string NodeID
        {
            get { return m_NodeID; }
            set { m_NodeID = value; }
        }

        /// <summary>
        /// A record made when the owner is created
        /// </summary>
        public bool IsStartupRecord
        {
            get { return m_IsStartupRecord; }
            set { m_IsStartupRecord = value; }
        }

        public ErrorConditionTypeCode ErrorConditionType
        {
            get { return m_ErrorConditionType; }
        }

        /// <summary>
        /// The derived class's values, packed
        /// </summary>
        protected string ErrorConditionValue
        {
            get { return m_ErrorConditionValue; }
            set { m_ErrorConditionValue = value; }
        }

        public UTCDateTime CreateTime
        {
            get { return m_CreateTime; }
        }

        public UTCDateTime UpdateTime
        {
            get { return m_UpdateTime; }
        }

        public int UpdateCount
        {
            get { return m_UpdateCount; }
        }
        #endregion
    }
}
