/*
 * Holds one database-query monitor status. The database name and query code form the monitor key,
 * and the response time in milliseconds plus display versions of both names form the monitor data.
 * After the base constructor fills MonitorKey and MonitorData, SetMonitorKeyAndData unpacks the
 * Base64 BSTRX lists into fields. GetMonitorKeyAndData, registered through SetCallBack, packs them
 * back in the same order. The sort key uses the display names while GetJxx405 uses the stored
 * names, so changing the display text changes ordering but not that index string.
 */
using System;

using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_DBQuery : TBLMonitorStatus
    {
        string m_DBName;

        string m_QueryCD;

        long m_ResponseTimeMilliSeconds;

        #region property
        public string DBName
        {
            get { return m_DBName; }
            set { m_DBName = value; }
        }

        public string QueryCD
        {
            get { return m_QueryCD; }
            set { m_QueryCD = value; }
        }

        public long ResponseTimeMilliSeconds
        {
            get { return m_ResponseTimeMilliSeconds; }
            set { m_ResponseTimeMilliSeconds = value; }
        }

        string m_DBNameForDisplay;
        public string DBNameForDisplay
        {
            get { return m_DBNameForDisplay; }
            set { m_DBNameForDisplay = value; }
        }

        string m_QueryCDForDisplay;
        public string QueryCDForDisplay
        {
            get { return m_QueryCDForDisplay; }
            set { m_QueryCDForDisplay = value; }
        }
        #endregion

        public TBLMonitorStatus_DBQuery(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.DBQuery)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_DBQuery(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        #region read -> local property + callback register
        /// <summary>
        /// An empty key leaves both names empty; otherwise item 0 is the database name and item 1
        /// the query code.
        /// </summary>
        void SetMonitorKeyAndData()
        {
            #region Get MonitorKey
            if (MonitorKey.Length == 0)
            {
                m_DBName = string.Empty;
                m_QueryCD = string.Empty;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorKey, BSTRX.StringStyle.Base64);
                m_DBName = data[0];
                m_QueryCD = data[1];
            }
            #endregion

            #region Get MonitorData
            if (MonitorData.Length == 0)
            {
                // -1 marks a response time with no stored data, and the display names copy the key
                // names.
                m_ResponseTimeMilliSeconds = -1;
                m_DBNameForDisplay = m_DBName;
                m_QueryCDForDisplay = m_QueryCD;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
                m_ResponseTimeMilliSeconds = long.Parse(data[0]);
                // Data holding only the response-time item keeps the display names equal to the
                // key names. With more items, items 1 and 2 are read as the display database name
                // and query code.
                if (data.Items.Length > 1)
                {
                    m_DBNameForDisplay = data[1];
                    m_QueryCDForDisplay = data[2];
                }
                else
                {
                    m_DBNameForDisplay = m_DBName;
                    m_QueryCDForDisplay = m_QueryCD;
                }
            }
            #endregion
        }
        #endregion

        #region local property -> write
        /// <summary>
        /// Always writes three data items, so a row read with only the response-time item has its
        /// display names stored on the next write.
        /// </summary>
        void GetMonitorKeyAndData()
        {
            #region Set MonitorKey
            BSTRX key = new BSTRX(2);
            key[0] = m_DBName;
            key[1] = m_QueryCD;
            MonitorKey = key.Base64Extension;
            #endregion

            #region Set MonitorData
            BSTRX data = new BSTRX(3);
            data[0] = m_ResponseTimeMilliSeconds.ToString();
            data[1] = m_DBNameForDisplay;
            data[2] = m_QueryCDForDisplay;
            MonitorData = data.Base64Extension;
            #endregion
        }

        #endregion

        // for TBLMonitorStatus
        protected override int GetSortKey2()
        {
            return SortKey2;
        }

        /// <summary>
        /// Static so callers can get the DBQuery value without an instance; GetSortKey2 returns the
        /// same number.
        /// </summary>
        static public int SortKey2
        {
            get
            {
                return 2100; // DBQuery
            }
        }

        protected override string GetSortKey3()
        {
            return GetKeyHex(DBNameForDisplay, QueryCDForDisplay);
        }

        /// <summary>
        /// Mimic Individualy Service MIB OID Index string
        /// </summary>
        public override string GetJxx405()  // whitout Enterprise and MIB OIDs
        {
            return GetKeyHex(DBName, QueryCD);
        }

        /// <summary>
        /// GetSortKey3 calls this with the display names and GetJxx405 with the stored names,
        /// always database name first and query code second.
        /// </summary>
        static public string GetKeyHex(string inDBName, string inQueryCD)
        {
            return Keys2HexString(new string[] { inDBName, inQueryCD });
        }
    }
}
