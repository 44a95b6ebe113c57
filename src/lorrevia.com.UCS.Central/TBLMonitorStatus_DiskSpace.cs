/*
 * Holds one disk-space monitor status: the drive name is the monitor key, and the volume label,
 * capacity and free bytes are the monitor data. Both constructors let the base class fill
 * MonitorKey and MonitorData, unpack them into fields, and register GetMonitorKeyAndData to pack
 * them back in the same item order. Unlike the database-space type, byte counts are stored and
 * returned exactly as given, with no masking.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_DiskSpace : TBLMonitorStatus
    {
        string m_DriveName;

        string m_VolumeLabel;

        long m_CapacityBytes;

        long m_FreeSpaceBytes;

        #region property
        public string DriveName
        {
            get { return m_DriveName; }
            set { m_DriveName = value; }
        }

        public string VolumeLabel
        {
            get { return m_VolumeLabel; }
            set { m_VolumeLabel = value; }
        }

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

        #endregion

        public TBLMonitorStatus_DiskSpace(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.DiskSpace)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_DiskSpace(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        #region read -> local property + callback register
        void SetMonitorKeyAndData()
        {
            #region Get MonitorKey
            // An empty key gives an empty drive name; otherwise item 0 of the decoded list is the
            // name.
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
            if (MonitorData.Length == 0)
            {
                m_VolumeLabel = string.Empty;
                // -1 in both byte fields marks a status with no stored data, and the volume label
                // is left empty.
                m_CapacityBytes = -1;
                m_FreeSpaceBytes = -1;
            }
            else
            {
                // The item order is label, capacity, free space, matching GetMonitorKeyAndData. A
                // missing item or unreadable number is not caught here.
                BSTRX data = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
                m_VolumeLabel = data[0];
                m_CapacityBytes = long.Parse(data[1]);
                m_FreeSpaceBytes = long.Parse(data[2]);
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
            // Always three items, written in the order the read path expects.
            BSTRX data = new BSTRX(3);
            data[0] = m_VolumeLabel;
            data[1] = m_CapacityBytes.ToString();
            data[2] = m_FreeSpaceBytes.ToString();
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
        /// Static so callers can get the DiskSpace value without an instance.
        /// </summary>
        static public int SortKey2
        {
            get
            {
                return 1400;
            }
        }

        /// <summary>
        /// Ordered by drive name only; the volume label plays no part.
        /// </summary>
        protected override string GetSortKey3()
        {
            return GetKeyHex(DriveName);
        }

        static public string GetKeyHex(string inDriveName)
        {
            return ConvertMethod.String2HexString(inDriveName);
        }

    }
}
