/*
 * Holds one disk-busy monitor status: the drive name is the monitor key, and the busy percentage
 * plus the limit-over time are the monitor data. The base constructor fills MonitorKey and
 * MonitorData, and SetMonitorKeyAndData unpacks those Base64 BSTRX lists into fields.
 * GetMonitorKeyAndData, registered via SetCallBack, packs the fields back in the same item order.
 */
using System;

using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_DiskBusy : TBLMonitorStatus
    {
        string m_DriveName;

        float m_BusyPercent;

        #region property
        public string DriveName
        {
            get { return m_DriveName; }
            set { m_DriveName = value; }
        }

        public float BusyPercent
        {
            get { return m_BusyPercent; }
            set { m_BusyPercent = value; }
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

        public TBLMonitorStatus_DiskBusy(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.DiskBusy)
        {
            // Reads the strings the base constructor just set, so it must come after the base call
            // and before the callback registration.
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_DiskBusy(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        #region read -> local property + callback register
        void SetMonitorKeyAndData()
        {
            #region Get MonitorKey
            if (MonitorKey.Length == 0)
            {
                m_DriveName = string.Empty;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorKey, BSTRX.StringStyle.Base64);
                m_DriveName = data[0];
            }
            #endregion

            #region Get MonitorData
            // Empty data gives 0 percent and the initial time. Otherwise item 0 is parsed as a
            // float and item 1 as a UTCDateTime.
            if (MonitorData.Length == 0)
            {
                m_BusyPercent = 0F;
                m_LimitOverTime = UTCDateTime.InitialDateTime;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
                m_BusyPercent = float.Parse(data[0]);
                m_LimitOverTime = new UTCDateTime(data[1]);
            }
            #endregion
        }
        #endregion

        #region local property -> write
        void GetMonitorKeyAndData()
        {
            #region Set MonitorKey
            BSTRX key = new BSTRX(1);
            key[0] = m_DriveName;
            MonitorKey = key.Base64Extension;
            #endregion

            #region Set MonitorData
            // Written in the order SetMonitorKeyAndData reads: percentage first, then time.
            BSTRX data = new BSTRX(2);
            data[0] = m_BusyPercent.ToString();
            data[1] = m_LimitOverTime.SaveDateTimeWithMillisec;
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
        /// Static so callers can get the DiskBusy value without an instance.
        /// </summary>
        static public int SortKey2
        {
            get
            {
                return 1300;
            }
        }
        protected override string GetSortKey3()
        {
            return GetKeyHex(DriveName);
        }

        /// <summary>
        /// Unlike the CPU version, the name is converted as is, with no special-case value.
        /// </summary>
        static public string GetKeyHex(string inDriveName)
        {
            return ConvertMethod.String2HexString(inDriveName);
        }
    }
}
