/*
 * Holds the physical-memory monitor status: capacity and free bytes plus the limit-over time, with
 * no monitor key. As in the other monitor types, the base constructor fills MonitorData,
 * SetMonitorKeyAndData unpacks its Base64 BSTRX list, and GetMonitorKeyAndData, registered via
 * SetCallBack, packs it back. Nothing identifies an item within this type, so MonitorKey is never
 * read, is written as empty, and GetSortKey3 returns an empty string.
 */
using System;

using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_PhysicalMemory : TBLMonitorStatus
    {
        long m_CapacityBytes;

        long m_FreeSpaceBytes;

        #region property
        public long CapacityBytes
        {
            get { return m_CapacityBytes; }
            set { m_CapacityBytes = value; }
        }

        public long FreeSpaceBytes
        {
            get { return m_FreeSpaceBytes; }
            set { m_FreeSpaceBytes = value; }
        }

        UTCDateTime m_LimitOverTime;
        public UTCDateTime LimitOverTime
        {
            get { return m_LimitOverTime; }
            set { m_LimitOverTime = value; }
        }
        /// <summary>
        /// Returns "not occurred" while the time equals UTCDateTime.InitialDateTime, the value set
        /// when MonitorData was empty.
        /// </summary>
        public string EditLimitOverTime()
        {
            if (m_LimitOverTime.DateTime == UTCDateTime.InitialDateTime.DateTime) return "not occurred";
            return m_LimitOverTime.ToDisplayLocalDateTime();
        }
        #endregion

        public TBLMonitorStatus_PhysicalMemory(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.PhysicalMemory)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_PhysicalMemory(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        #region read -> local property + callback register
        void SetMonitorKeyAndData()
        {
            #region Get MonitorData
            // Only MonitorData is unpacked; any key loaded by the base is ignored on read. Empty
            // data gives -1 for both byte counts.
            if (MonitorData.Length == 0)
            {
                m_CapacityBytes = -1;
                m_FreeSpaceBytes = -1;
                m_LimitOverTime = UTCDateTime.InitialDateTime;
            }
            else
            {
                // The items are capacity, free bytes and time, in that order; long.Parse throws on
                // text it cannot read.
                BSTRX data = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
                m_CapacityBytes = long.Parse(data[0]);
                m_FreeSpaceBytes = long.Parse(data[1]);
                m_LimitOverTime = new UTCDateTime(data[2]);
            }
            #endregion
        }
        #endregion

        #region local property -> write
        void GetMonitorKeyAndData()
        {
            #region Set MonitorKey
            // Cleared on every write, so any key the base loaded is replaced by an empty one.
            MonitorKey = string.Empty;  // no key
            #endregion

            #region Set MonitorData
            BSTRX data = new BSTRX(3);
            data[0] = m_CapacityBytes.ToString();
            data[1] = m_FreeSpaceBytes.ToString();
            data[2] = m_LimitOverTime.SaveDateTimeWithMillisec;
            MonitorData = data.Base64Extension;
            #endregion
        }

        #endregion

        // for TBLMonitorStatus
        protected override int GetSortKey2()
        {
            return SortKey2;
        }

        static public int SortKey2
        {
            get
            {
                return 1100;    // MemoryZPosition
            }
        }

        protected override string GetSortKey3()
        {
            // Empty because there is no key to order by within this type.
            return string.Empty;
        }
    }
}
