using System.Collections.Generic;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// J01T: one statistics sample of a node; AppendMonitor stores it and folds it into the hourly and daily sums
    /// </summary>
    /// <description>
    ///    J01000  StatisticsMonitor Key     m_StatisticsMonitorID
    ///    J01001  NodeID                    m_NodeID
    ///    J01002  StatisticsMonitorType     m_StatisticsMonitorType
    ///    J01101  MonitorTime (the sample's commit time)  m_MonitorTime
    ///    J01201  StatisticsData (BSTRX Base64Extension: the monitor-id list)  m_StatisticsData
    ///    J01901  CreateTime / J01902 UpdateTime / J01903 UpdateCount
    /// </description>
    public abstract class TBLStatisticsMonitor : TBLBaseOwner
    {
        #region Fields
        private string m_StatisticsMonitorID;
        private string m_NodeID;
        private StatisticsMonitorTypeCode m_StatisticsMonitorType;
        private UTCDateTime m_MonitorTime;
        private string m_StatisticsData;
        private string m_MonitorIDList;
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        private int m_UpdateCount;
        #endregion

        #region Constructor
        /// <summary>
        /// A new sample: the node and the time (its commit time, stamped now when it has none) come from the record
        /// </summary>
        protected TBLStatisticsMonitor(StatisticsMonitorTypeCode inStatisticsMonitorType, MNTBase inMNTBase)
        {
            // Committed first so that the NodeID and CommitTime read below belong to the committed
            // record.
            inMNTBase.CommitData();

            m_StatisticsMonitorID = GUID.GetGUID();
            m_NodeID = inMNTBase.NodeID;
            m_StatisticsMonitorType = inStatisticsMonitorType;
            // A copy, so later changes to the record's commit time do not move this sample.
            m_MonitorTime = new UTCDateTime(inMNTBase.CommitTime);
            m_MonitorIDList = string.Empty;
            m_StatisticsData = GetStatisticsData(m_MonitorIDList);
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }

        /// <summary>
        /// The sample of the reader's current row (the derived class takes its monitor-id list from StatisticsData)
        /// </summary>
        protected TBLStatisticsMonitor(SqlDataReader inSqlReader)
        {
            m_StatisticsMonitorID = DBSQLControl.GetDBString(inSqlReader["J01000"]);
            m_NodeID = DBSQLControl.GetDBString(inSqlReader["J01001"]);
            m_StatisticsMonitorType = (StatisticsMonitorTypeCode)DBSQLControl.GetDBInt(inSqlReader["J01002"]);
            m_MonitorTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["J01101"]);
            m_StatisticsData = DBSQLControl.GetDBString(inSqlReader["J01201"]);
            // Left empty here. The derived class must call SetMonitorIDList before Insert, because
            // InsertSQL rebuilds StatisticsData from this list.
            m_MonitorIDList = string.Empty;
            m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["J01901"]);
            m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["J01902"]);
            m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader["J01903"]);
        }
        #endregion

        #region MonitorIDList
        /// <summary>
        /// Empties the monitor-id list
        /// </summary>
        protected void ClearMonitorIDList()
        {
            m_MonitorIDList = string.Empty;
        }

        /// <summary>
        /// Sets the monitor-id list
        /// </summary>
        protected void SetMonitorIDList(string inMonitorIDList)
        {
            m_MonitorIDList = inMonitorIDList;
        }

        /// <summary>
        /// StatisticsData of a monitor-id list: the list as a one-item BSTRX
        /// </summary>
        private static string GetStatisticsData(string inMonitorIDList)
        {
            return new BSTRX(new string[] { inMonitorIDList }).Base64Extension;
        }
        #endregion

        #region AppendMonitor
        /// <summary>
        /// Stores the sample and folds it into the hourly and the daily sum of its item, in the owner's statistics time zone
        /// </summary>
        /// <returns>true: the sample was stored</returns>
        public virtual bool AppendMonitor(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // The sample is stored first, then the hourly sum and then the daily one, all in the
            // caller's transaction. Any failure throws, so true is the only value returned.
            Insert(inUCSDBTransactionOwner);

            int tmpStatisticsTimeZoneMinutes = inUCSDBTransactionOwner.TBLOwner.StatisticsTimeZoneMinutes;
            foreach (StatisticsSumTypeCode tmpStatisticsSumType in new StatisticsSumTypeCode[] { StatisticsSumTypeCode.Hour, StatisticsSumTypeCode.Date })
            {
                // The sums are read with UPDLOCK, so concurrent samples for the same node, type
                // and period wait for each other before AppendSum folds them in.
                TBLStatisticsSum[] tmpTBLStatisticsSums = SelectSums(inUCSDBTransactionOwner, tmpStatisticsSumType, tmpStatisticsTimeZoneMinutes);
                AppendSum(inUCSDBTransactionOwner, tmpStatisticsSumType, tmpTBLStatisticsSums, tmpStatisticsTimeZoneMinutes);
            }
            return true;
        }

        /// <summary>
        /// Folds the sample into the sum of its item among inTBLStatisticsSums (the stored sums of its node, type and period), or inserts a new one
        /// </summary>
        protected abstract void AppendSum(UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes);

        /// <summary>
        /// The stored sums of the sample's node and type for the period the sample falls in (locked for update)
        /// </summary>
        private TBLStatisticsSum[] SelectSums(UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, int inStatisticsTimeZoneMinutes)
        {
            JxxConst tmpJxxConst = new JxxConst(inStatisticsSumType);
            // The period key comes from the sample time and the owner's time zone minutes; it must
            // equal Jxx102 exactly for a stored sum to be found.
            UTCDateTime tmpSumTime = TBLStatisticsSum.GetSumTime(inStatisticsSumType, m_MonitorTime, inStatisticsTimeZoneMinutes);
            string tmpSQL = "Select * From " + tmpJxxConst.JxxT + " with (UPDLOCK) Where "
                + tmpJxxConst.Jxx001 + " = " + SetDBString(m_NodeID)
                + " and " + tmpJxxConst.Jxx002 + " = " + SetDBInt((int)m_StatisticsMonitorType)
                + " and " + tmpJxxConst.Jxx101 + " = " + SetDBInt((int)inStatisticsSumType)
                + " and " + tmpJxxConst.Jxx102 + " = " + SetDBUTCDateTime(tmpSumTime)
                + " Order by " + tmpJxxConst.Jxx000;

            // No stored sum for the period gives an empty array, and AppendSum then inserts a new
            // one.
            List<TBLStatisticsSum> tmpTBLStatisticsSums = new List<TBLStatisticsSum>();
            using (SqlCommand cmd = GetSQLCommand(tmpSQL, inUCSDBTransactionOwner))
            using (SqlDataReader tmpReader = cmd.ExecuteReader())
            {
                while (tmpReader.Read())
                {
                    tmpTBLStatisticsSums.Add(NewTBLStatisticsSum(tmpJxxConst, tmpReader));
                }
            }
            return tmpTBLStatisticsSums.ToArray();
        }

        /// <summary>
        /// The sum class of the sample's type for the reader's current row
        /// </summary>
        private TBLStatisticsSum NewTBLStatisticsSum(JxxConst inJxxConst, SqlDataReader inSqlReader)
        {
            // Each type code needs a case here; a code without one throws DBUserException.
            switch (m_StatisticsMonitorType)
            {
                case StatisticsMonitorTypeCode.Ping:
                    return new TBLStatisticsSum_Ping(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.Http:
                    return new TBLStatisticsSum_Http(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.TCPPort:
                    return new TBLStatisticsSum_TCPPort(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.DiskSpace:
                    return new TBLStatisticsSum_DiskSpace(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.DiskBusy:
                    return new TBLStatisticsSum_DiskBusy(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.CPUBusy:
                    return new TBLStatisticsSum_CPUBusy(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.PhysicalMemory:
                    return new TBLStatisticsSum_PhysicalMemory(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.VirtualMemory:
                    return new TBLStatisticsSum_VirtualMemory(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.Network:
                    return new TBLStatisticsSum_Network(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.DBSpace:
                    return new TBLStatisticsSum_DBSpace(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.DBQuery:
                    return new TBLStatisticsSum_DBQuery(inJxxConst, inSqlReader);
                case StatisticsMonitorTypeCode.Custom1:
                    return new TBLStatisticsSum_Custom1(inJxxConst, inSqlReader);
            }
            throw new DBUserException("Unknown StatisticsMonitorType " + ((int)m_StatisticsMonitorType).ToString() + "/TBLStatisticsMonitor.NewTBLStatisticsSum");
        }
        #endregion

        #region Insert
        private void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner))
            {
                int UpCount = cmd.ExecuteNonQuery();
                // Exactly one row must be inserted; anything else throws.
                if (UpCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + UpCount.ToString());
                }
            }
        }

        private string InsertSQL()
        {
            // Rebuilt from the list at insert time, so a list set after construction is the one
            // that gets stored.
            m_StatisticsData = GetStatisticsData(m_MonitorIDList);
            m_CreateTime = UTCDateTime.NowDateTime;
            // A separate instance with the same instant, so the two stamps never share one object.
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            return "insert into J01T (J01000,J01001,J01002,J01101,J01201,J01901,J01902,J01903) values ("
                + SetDBString(m_StatisticsMonitorID) + ","
                + SetDBString(m_NodeID) + ","
                + SetDBInt((int)m_StatisticsMonitorType) + ","
                + SetDBUTCDateTime(m_MonitorTime) + ","
                + SetDBString(m_StatisticsData) + ","
                + SetDBUTCDateTime(m_CreateTime) + ","
                + SetDBUTCDateTime(m_UpdateTime) + ","
                + SetDBInt(m_UpdateCount)
                + ")";
        }
        #endregion

        #region Property
        /// <summary>
        /// The packed data of the row (the monitor-id list; older rows: the sample's values, then the list)
        /// </summary>
        protected string StatisticsData
        {
            get { return m_StatisticsData; }
        }

        /// <summary>
        /// The node the sample was taken on
        /// </summary>
        internal string NodeID
        {
            get { return m_NodeID; }
        }

        internal StatisticsMonitorTypeCode StatisticsMonitorType
        {
            get { return m_StatisticsMonitorType; }
        }

        /// <summary>
        /// When the sample was taken (UTC)
        /// </summary>
        internal UTCDateTime MonitorTime
        {
            get { return m_MonitorTime; }
        }
        #endregion
    }
}
