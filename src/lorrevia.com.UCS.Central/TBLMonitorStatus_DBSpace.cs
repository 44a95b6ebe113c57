/*
 * Holds one database-space monitor status: the database name is the monitor key, and maximum,
 * allocated and used byte counts plus a display name are the monitor data. The constructors let
 * the base class fill MonitorKey and MonitorData, unpack them with SetMonitorKeyAndData, and
 * register GetMonitorKeyAndData to pack them back. The byte properties pass values through
 * forOverflow on both get and set. The KB, percent and free-space properties are all computed from
 * those properties on each read, and none of them is stored.
 */
using System;

using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public class TBLMonitorStatus_DBSpace : TBLMonitorStatus
    {
        string m_DBName;

        long m_MaximumBytes;

        long m_AllocateBytes;

        long m_UsedBytes;

        #region property
        public string DBName
        {
            get { return m_DBName; }
            set { m_DBName = value; }
        }

        /// <summary>
        /// Negative values keep only their low 32 bits, read as unsigned: -2 becomes 4294967294 and
        /// -2147483648 becomes 2147483648. Zero and positive values pass unchanged.
        /// </summary>
        private long forOverflow(long inLong)   // out of Int range (-2,147,483,648 .. 2,147,483,647)
        {
            if (inLong < 0) return inLong & 0x00000000FFFFFFFF;  // cast to UInt32 range      // limit Int range
            return inLong;
        }

        public long MaximumBytes
        {
            get { return forOverflow(m_MaximumBytes); }
            set { m_MaximumBytes = forOverflow(value); }
        }

        public long MaximumKB
        {
            // Computed from the masked MaximumBytes through FileControl.GetFileUnitSize, then
            // truncated to long; AllocateKB, UsedKB and FreeSpaceKB follow the same path.
            get { return (long)FileControl.GetFileUnitSize(MaximumBytes, FileControl.SizeUnit.KB); }
        }

        public long AllocateBytes
        {
            get { return forOverflow(m_AllocateBytes); }
            set { m_AllocateBytes = forOverflow(value); }
        }

        public long AllocateKB
        {
            get { return (long)FileControl.GetFileUnitSize(AllocateBytes, FileControl.SizeUnit.KB); }
        }

        public long UsedBytes
        {
            get { return forOverflow(m_UsedBytes); }
            set { m_UsedBytes = forOverflow(value); }
        }

        public long UsedKB
        {
            get { return (long)FileControl.GetFileUnitSize(UsedBytes, FileControl.SizeUnit.KB); }
        }

        public double UsedPercent
        {
            get
            {
                // Used space above the maximum is capped at 100. Example: maximum 2048, used 512
                // gives 512*100/2048 = 25.
                if (MaximumBytes < UsedBytes) return 100;   // ex) maximum:1024KB used:2048KB
                return (UsedBytes * 100D) / MaximumBytes;
            }
        }

        public long FreeSpaceBytes
        {
            get
            {
                // Example: maximum 2048, used 512 gives 1536. Used space above the maximum gives 0
                // instead of a negative count.
                if (MaximumBytes < UsedBytes) return 0;     // ex) maximum:1024KB used:2048KB
                return MaximumBytes - UsedBytes;
            }
        }

        public long FreeSpaceKB
        {
            get { return (long)FileControl.GetFileUnitSize(FreeSpaceBytes, FileControl.SizeUnit.KB); }
        }

        public double FreeSpacePercent
        {
            get
            {
                if (MaximumBytes < UsedBytes) return 0;     // ex) maximum:1024KB used:2048KB
                // Example: 1536*100/2048 = 75, so this and UsedPercent add up to 100 while used
                // space does not exceed the maximum.
                return (FreeSpaceBytes * 100D) / MaximumBytes;
            }
        }

        string m_DBNameForDisplay;
        public string DBNameForDisplay
        {
            get { return m_DBNameForDisplay; }
            set { m_DBNameForDisplay = value; }
        }
        #endregion

        public TBLMonitorStatus_DBSpace(string inNodeID, string inNodeInstanceID)
            : base(inNodeID, inNodeInstanceID, MonitorTypeCode.DBSpace)
        {
            SetMonitorKeyAndData();
            SetCallBack(new CallBackMethod(GetMonitorKeyAndData));
        }

        public TBLMonitorStatus_DBSpace(SqlDataReader inSqlReader)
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
                m_DBName = string.Empty;
            }
            else
            {
                BSTRX data = new BSTRX(MonitorKey, BSTRX.StringStyle.Base64);
                m_DBName = data[0];
            }
            #endregion

            #region Get MonitorData
            if (MonitorData.Length == 0)
            {
                m_MaximumBytes = -1;
                m_AllocateBytes = -1;
                m_UsedBytes = -1;
                m_DBNameForDisplay = m_DBName;
                // Returns early so the parsing below is skipped. All three byte fields get -1 and
                // the display name copies the key name.
                return;
            }
            BSTRX monitorData = new BSTRX(MonitorData, BSTRX.StringStyle.Base64);
            // Items 0 to 2 are maximum, allocated and used bytes, each masked by forOverflow as it
            // is read. long.Parse throws on text it cannot read.
            m_MaximumBytes = forOverflow(long.Parse((monitorData[0])));
            m_AllocateBytes = forOverflow(long.Parse(monitorData[1]));
            m_UsedBytes = forOverflow(long.Parse(monitorData[2]));
            // Data without a fourth item keeps the display name equal to the database name.
            if (monitorData.Items.Length > 3)
            {
                m_DBNameForDisplay = monitorData[3];
            }
            else
            {
                m_DBNameForDisplay = m_DBName;
            }
            #endregion
        }

        #endregion

        #region local property -> write
        /// <summary>
        /// Reads the byte counts through the properties, so the written text is already masked by
        /// forOverflow. The data list always gets four items, including the display name.
        /// </summary>
        void GetMonitorKeyAndData()
        {
            // Set MonitorKey
            BSTRX key = new BSTRX(1);
            key[0] = m_DBName;
            MonitorKey = key.Base64Extension;

            // Set MonitorData
            BSTRX data = new BSTRX(4);
            data[0] = MaximumBytes.ToString();
            data[1] = AllocateBytes.ToString();
            data[2] = UsedBytes.ToString();
            data[3] = DBNameForDisplay;
            MonitorData = data.Base64Extension;
        }

        #endregion

        // for TBLMonitorStatus
        protected override int GetSortKey2()
        {
            return SortKey2;
        }
        /// <summary>
        /// Static so callers can get the DBSpace value without an instance.
        /// </summary>
        static public int SortKey2
        {
            get
            {
                return 2000;   // DBSpace
            }
        }

        protected override string GetSortKey3()
        {
            // The sort key uses the display name, while GetJxx405 below uses the stored database
            // name.
            return ConvertMethod.String2HexString(DBNameForDisplay);
        }
        public override string GetJxx405()
        {
            return ConvertMethod.String2HexString(DBName);
        }
    }
}
