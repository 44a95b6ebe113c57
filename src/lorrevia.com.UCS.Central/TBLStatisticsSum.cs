using System;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// J11T (hourly) / J13T (daily), named by JxxConst: the sum of one item's samples over an hour or a day of the owner's
    /// statistics time zone (the running values packed in StatisticsData by the derived class)
    /// </summary>
    /// <description>
    ///    Jxx000  StatisticsSum Key         m_StatisticsSumID
    ///    Jxx001  NodeID                    m_NodeID
    ///    Jxx002  StatisticsMonitorType     m_StatisticsMonitorType
    ///    Jxx101  StatisticsSumType         m_StatisticsSumType
    ///    Jxx102  SumTime (UTC start of the local hour or day)  m_SumTime
    ///    Jxx201  StatisticsData            m_StatisticsData
    ///    Jxx401  GetJxx401 (sort key) / Jxx402..Jxx405 GetJxx402..GetJxx405 (hex instance keys)
    ///    Jxx901  CreateTime / Jxx902 UpdateTime / Jxx903 UpdateCount
    /// </description>
    public abstract class TBLStatisticsSum : TBLBaseOwner
    {
        #region Fields
        private JxxConst m_JxxConst;
        private string m_StatisticsSumID;
        private string m_NodeID;
        private StatisticsMonitorTypeCode m_StatisticsMonitorType;
        private StatisticsSumTypeCode m_StatisticsSumType;
        private UTCDateTime m_SumTime;
        private string m_StatisticsData;
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        private int m_UpdateCount;
        #endregion

        #region Constructor
        /// <summary>
        /// A new sum of the sample's node and type for the hour or day (in the time zone inStatisticsTimeZoneMinutes) the sample falls in
        /// </summary>
        protected TBLStatisticsSum(StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsMonitor inTBLStatisticsMonitor, int inStatisticsTimeZoneMinutes)
        {
            // A new sum gets a fresh GUID key and an update count of 0. StatisticsData stays empty
            // until GetStatisticsData runs at insert.
            m_JxxConst = new JxxConst(inStatisticsSumType);
            m_StatisticsSumID = GUID.GetGUID();
            m_NodeID = inTBLStatisticsMonitor.NodeID;
            m_StatisticsMonitorType = inTBLStatisticsMonitor.StatisticsMonitorType;
            m_StatisticsSumType = inStatisticsSumType;
            m_SumTime = GetSumTime(inStatisticsSumType, inTBLStatisticsMonitor.MonitorTime, inStatisticsTimeZoneMinutes);
            m_StatisticsData = string.Empty;
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }

        /// <summary>
        /// The sum of the reader's current row of the table inJxxConst names
        /// </summary>
        protected TBLStatisticsSum(JxxConst inJxxConst, SqlDataReader inSqlReader)
        {
            // Column names come from inJxxConst, so the reader must be positioned on a row of the
            // table it names.
            m_JxxConst = inJxxConst;
            m_StatisticsSumID = DBSQLControl.GetDBString(inSqlReader[inJxxConst.Jxx000]);
            m_NodeID = DBSQLControl.GetDBString(inSqlReader[inJxxConst.Jxx001]);
            m_StatisticsMonitorType = (StatisticsMonitorTypeCode)DBSQLControl.GetDBInt(inSqlReader[inJxxConst.Jxx002]);
            m_StatisticsSumType = (StatisticsSumTypeCode)DBSQLControl.GetDBInt(inSqlReader[inJxxConst.Jxx101]);
            m_SumTime = DBSQLControl.GetDBUTCDateTime(inSqlReader[inJxxConst.Jxx102]);
            m_StatisticsData = DBSQLControl.GetDBString(inSqlReader[inJxxConst.Jxx201]);
            m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader[inJxxConst.Jxx901]);
            m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader[inJxxConst.Jxx902]);
            m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader[inJxxConst.Jxx903]);
        }
        #endregion

        #region SumTime
        /// <summary>
        /// The start (UTC) of the local hour or day (local: UTC plus inStatisticsTimeZoneMinutes) that inMonitorTime falls in
        /// </summary>
        internal static UTCDateTime GetSumTime(StatisticsSumTypeCode inStatisticsSumType, UTCDateTime inMonitorTime, int inStatisticsTimeZoneMinutes)
        {
            // Shift to local time, cut back to the hour (or to midnight for Date), then shift
            // back. With +540, a sample at 16:30 UTC is 01:30 local, so the hourly start is 16:00
            // UTC and the daily start is 15:00 UTC on the previous UTC day. The offset is a fixed
            // number of minutes, applied the same way in both directions.
            DateTime tmpLocal = inMonitorTime.DateTime.AddMinutes(inStatisticsTimeZoneMinutes);
            // These parts are local wall-clock values despite DateTimeKind.Utc. Every sum type
            // other than Date keeps the hour.
            DateTime tmpStart = new DateTime(tmpLocal.Year, tmpLocal.Month, tmpLocal.Day, inStatisticsSumType == StatisticsSumTypeCode.Date ? 0 : tmpLocal.Hour, 0, 0, DateTimeKind.Utc);
            return new UTCDateTime(tmpStart.AddMinutes(-inStatisticsTimeZoneMinutes));
        }
        #endregion

        #region Derived values
        /// <summary>
        /// Packs the derived class's running values into StatisticsData; called before the row is written
        /// </summary>
        protected abstract void GetStatisticsData();

        /// <summary>
        /// The sort key of the item's type (Jxx401)
        /// </summary>
        public abstract int GetJxx401();

        /// <summary>
        /// Hex-encoded key of the item (Jxx402); empty where the type has none
        /// </summary>
        public virtual string GetJxx402()
        {
            return string.Empty;
        }

        /// <summary>
        /// Hex-encoded key of the item (Jxx403); empty where the type has none
        /// </summary>
        public virtual string GetJxx403()
        {
            return string.Empty;
        }

        /// <summary>
        /// Hex-encoded key of the item (Jxx404); empty where the type has none
        /// </summary>
        public virtual string GetJxx404()
        {
            return string.Empty;
        }

        /// <summary>
        /// Hex-encoded key of the item (Jxx405); empty where the type has none
        /// </summary>
        public virtual string GetJxx405()
        {
            return string.Empty;
        }
        #endregion

        #region Insert
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Exactly one row must be inserted; any other count throws SQLNonQueryException.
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
            // This must run first: it packs the running values into m_StatisticsData, which the
            // statement below reads.
            GetStatisticsData();
            m_CreateTime = UTCDateTime.NowDateTime;
            // On a fresh row UpdateTime equals CreateTime and the update count is 0.
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            return "insert into " + m_JxxConst.JxxT + " ("
                + m_JxxConst.Jxx000 + "," + m_JxxConst.Jxx001 + "," + m_JxxConst.Jxx002 + ","
                + m_JxxConst.Jxx101 + "," + m_JxxConst.Jxx102 + "," + m_JxxConst.Jxx201 + ","
                + m_JxxConst.Jxx401 + "," + m_JxxConst.Jxx402 + "," + m_JxxConst.Jxx403 + "," + m_JxxConst.Jxx404 + "," + m_JxxConst.Jxx405 + ","
                + m_JxxConst.Jxx901 + "," + m_JxxConst.Jxx902 + "," + m_JxxConst.Jxx903 + ") values ("
                + SetDBString(m_StatisticsSumID) + ","
                + SetDBString(m_NodeID) + ","
                + SetDBInt((int)m_StatisticsMonitorType) + ","
                + SetDBInt((int)m_StatisticsSumType) + ","
                + SetDBUTCDateTime(m_SumTime) + ","
                + SetDBString(m_StatisticsData) + ","
                + SetDBInt(GetJxx401()) + ","
                + SetDBString(GetJxx402()) + ","
                + SetDBString(GetJxx403()) + ","
                + SetDBString(GetJxx404()) + ","
                + SetDBString(GetJxx405()) + ","
                + SetDBUTCDateTime(m_CreateTime) + ","
                + SetDBUTCDateTime(m_UpdateTime) + ","
                + SetDBInt(m_UpdateCount)
                + ")";
        }
        #endregion

        #region Update
        /// <summary>
        /// Writes the running values back (the row must still have the update count it was read with)
        /// </summary>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Optimistic concurrency. The row is changed only if it still has the update count
            // this object holds. If another writer got there first, no row matches and the count
            // check throws.
            int tmpUpCount = m_UpdateCount;
            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(tmpUpCount), inUCSDBTransactionOwner))
                {
                    int UpCount = cmd.ExecuteNonQuery();
                    if (UpCount != 1)
                    {
                        throw new SQLNonQueryException("Update Error : UpCount=" + UpCount.ToString());
                    }
                }
            }
            catch
            {
                // UpdateSQL has already raised m_UpdateCount. It is put back so the object still
                // matches the stored row after a failure. UpdateTime and StatisticsData keep their
                // new values.
                m_UpdateCount = tmpUpCount;
                throw;
            }
        }

        private string UpdateSQL(int inUpCount)
        {
            GetStatisticsData();
            m_UpdateTime = UTCDateTime.NowDateTime;
            // For example, a sum read with count 3 writes 4 WHERE count = 3. A second stale copy
            // still holding 3 then matches no row.
            m_UpdateCount = inUpCount + 1;

            return "UPDATE " + m_JxxConst.JxxT + " SET "
                + m_JxxConst.Jxx201 + "=" + SetDBString(m_StatisticsData) + ","
                + m_JxxConst.Jxx401 + "=" + SetDBInt(GetJxx401()) + ","
                + m_JxxConst.Jxx402 + "=" + SetDBString(GetJxx402()) + ","
                + m_JxxConst.Jxx403 + "=" + SetDBString(GetJxx403()) + ","
                + m_JxxConst.Jxx404 + "=" + SetDBString(GetJxx404()) + ","
                + m_JxxConst.Jxx405 + "=" + SetDBString(GetJxx405()) + ","
                + m_JxxConst.Jxx902 + "=" + SetDBUTCDateTime(m_UpdateTime) + ","
                + m_JxxConst.Jxx903 + "=" + SetDBInt(m_UpdateCount)
                + " WHERE " + m_JxxConst.Jxx000 + " = " + SetDBString(m_StatisticsSumID)
                + " and " + m_JxxConst.Jxx903 + " = " + SetDBInt(inUpCount);
        }
        #endregion

        #region Property
        /// <summary>
        /// The derived class's running values, packed
        /// </summary>
        protected string StatisticsData
        {
            get { return m_StatisticsData; }
            set { m_StatisticsData = value; }
        }
        #endregion
    }
}
