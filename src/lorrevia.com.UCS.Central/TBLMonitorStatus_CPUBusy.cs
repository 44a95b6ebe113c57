/*
 * Holds one CPU-busy monitor status: the CPU name is the monitor key, and the busy percentage plus
 * the time the limit was exceeded are the monitor data. Both constructors let the base class fill
 * MonitorKey and MonitorData first. They then unpack those strings into the typed fields and
 * register GetMonitorKeyAndData as the callback that packs the fields back. Each string is a BSTRX
 * item list in Base64 form, so reading and writing must use the same item order. GetSortKey2 and
 * GetSortKey3 give the base class a per-type constant and a hex form of the CPU name, with
 * "Average" remapped.
 */
using System;

using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_CPUBusy : TBLMonitorStatus
    {
        string m_CPUName;

        float m_BusyPercent;

        #region property
        public string CPUName
        {
            get { return m_CPUName; }
            set { m_CPUName = value; }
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
        /// Returns "not occurred" while the time still equals UTCDateTime.InitialDateTime, the
        /// value an empty MonitorData leaves. Otherwise it returns the local display form.
        /// </summary>
        public string EditLimitOverTime()
        {
            if (m_LimitOverTime.DateTime == UTCDateTime.InitialDateTime.DateTime) return "not occurred";
            return m_LimitOverTime.ToDisplayLocalDateTime();
        }
        #endregion

        public TBLMonitorStatus_CPUBusy(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.CPUBusy)
        {
            // Must run after the base constructor because it reads MonitorKey and MonitorData. The
            // callback is registered afterwards, so it packs the fields this call unpacked.
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_CPUBusy(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        #region read -> local property + callback register
        void SetMonitorKeyAndData()
        {
            #region Get MonitorKey
            // An empty key gives an empty CPU name and skips decoding; otherwise item 0 of the
            // decoded list is the name.
            if (MonitorKey.Length == 0)
            {
                m_CPUName = string.Empty;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorKey, BSTRX.StringStyle.Base64);
                m_CPUName = data[0];
            }
            #endregion

            #region Get MonitorData
            if (MonitorData.Length == 0)
            {
                m_BusyPercent = 0F;
                m_LimitOverTime = UTCDateTime.InitialDateTime;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
                // Item 0 is the percentage text and item 1 the limit-over time, the order
                // GetMonitorKeyAndData writes. float.Parse throws on text it cannot read.
                m_BusyPercent = float.Parse(data[0]);
                m_LimitOverTime = new UTCDateTime(data[1]);
            }
            #endregion
        }
        #endregion

        #region local property -> write
        /// <summary>
        /// Reverses SetMonitorKeyAndData: a one-item key list and a two-item data list, each stored
        /// in its Base64 form.
        /// </summary>
        void GetMonitorKeyAndData()
        {
            #region Set MonitorKey
            BSTRX key = new BSTRX(1);
            key[0] = m_CPUName;
            MonitorKey = key.Base64Extension;
            #endregion

            #region Set MonitorData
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
        /// Static so callers can get this type's value without an instance; GetSortKey2 returns the
        /// same number.
        /// </summary>
        static public int SortKey2
        {
            get
            {
                return 1000;
            }
        }

        protected override string GetSortKey3()
        {
            return GetKeyHex(CPUName);
        }

        const string c_Average = "Average";
        const string c_pA = "+A";   // Average temporarily must not contains valid character set to set SortKey3 (USEFUL)

        #region static
        /// <summary>
        /// "Average" is encoded as the hex of "+A" rather than its own text. DecodeKeyHex maps "+A"
        /// back to "Average", so the two methods must change together.
        /// </summary>
        static public string GetKeyHex(string inCPUName)
        {
            if (inCPUName == c_Average) return ConvertMethod.String2HexString(c_pA);
            return ConvertMethod.String2HexString(inCPUName);
        }
        static public string DecodeKeyHex(string inHexString)
        {
            string hexstr = ConvertMethod.HexString2String(inHexString);
            if (hexstr == c_pA) return c_Average;
            return hexstr;
        }
        #endregion
    }
}
