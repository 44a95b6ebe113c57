/*
 * Holds one Windows-service monitor status: the service name is the monitor key, and the display
 * name plus a status code are the monitor data. The base constructor fills MonitorKey and
 * MonitorData, and SetMonitorKeyAndData decodes those Base64 BSTRX lists. GetMonitorKeyAndData,
 * registered through SetCallBack, packs the fields back in the same item order. The status is
 * stored as the enum's integer value, and rows are ordered by display name.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_NTService : TBLMonitorStatus
    {
        #region MonitorServiceStatusTypeCode
        /// <summary>
        /// Stored as its int value in MonitorData. Any int parses and casts into this type, even
        /// one that matches no member.
        /// </summary>
        public enum MonitorServiceStatusTypeCode : int
        {
            Running = 10,
            Stopped = 20,
            Paused = 30,
            StartPending = 110,
            ContinuePending = 120,
            StopPending = 210,
            PausePending = 310,
            UnknownStatus = 899,
            Unknown = 900
        }
        #endregion

        string m_ServiceName;

        string m_ServiceDisplayName;

        MonitorServiceStatusTypeCode m_MonitorServiceStatusType;

        #region property
        public string ServiceName
        {
            get { return m_ServiceName; }
            set { m_ServiceName = value; }
        }

        public string ServiceDisplayName
        {
            get { return m_ServiceDisplayName; }
            set { m_ServiceDisplayName = value; }
        }

        public MonitorServiceStatusTypeCode MonitorServiceStatusType
        {
            get { return m_MonitorServiceStatusType; }
            set { m_MonitorServiceStatusType = value; }
        }
        #endregion

        public TBLMonitorStatus_NTService(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.NTService)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_NTService(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        #region read -> local property + callback register
        void SetMonitorKeyAndData()
        {
            #region Get MonitorKey
            // An empty key gives an empty service name; otherwise item 0 is the name.
            if (MonitorKey.Length == 0)
            {
                m_ServiceName = string.Empty;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorKey, BSTRX.StringStyle.Base64);
                m_ServiceName = data[0];
            }
            #endregion

            #region Get MonitorData
            if (MonitorData.Length == 0)
            {
                m_ServiceDisplayName = string.Empty;
                // Unknown (900) is the default for a status with no data, which keeps it separate
                // from UnknownStatus (899).
                m_MonitorServiceStatusType = MonitorServiceStatusTypeCode.Unknown;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
                m_ServiceDisplayName = data[0];
                // Item 1 is the int code. int.Parse throws on non-numeric text, but a number that
                // matches no member still casts without error.
                m_MonitorServiceStatusType = (MonitorServiceStatusTypeCode)int.Parse(data[1]);
            }
            #endregion
        }
        #endregion

        #region local property -> write
        void GetMonitorKeyAndData()
        {
            #region Set MonitorKey
            BSTRX key = new BSTRX(1);
            key[0] = m_ServiceName;
            MonitorKey = key.Base64Extension;
            #endregion

            #region Set MonitorData
            BSTRX data = new BSTRX(2);
            data[0] = m_ServiceDisplayName;
            // Written as the integer rather than the member name, so the read path's int.Parse can
            // read it back.
            data[1] = ((int)m_MonitorServiceStatusType).ToString();
            MonitorData = data.Base64Extension;
            #endregion
        }

        #endregion

        // for TBLMonitorStatus
        protected override int GetSortKey2()
        {
            // This type has no static SortKey2, so the constant is only available through this
            // override.
            return 1500;   // NTService
        }

        protected override string GetSortKey3()
        {
            // Orders by display name rather than by the ServiceName used as the monitor key.
            return ConvertMethod.String2HexString(ServiceDisplayName);
        }
    }
}
