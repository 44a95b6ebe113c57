using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

using lorrevia.com.Bridge.DB;

using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// A database query sample, folded into the sum for its database and query code. There is no
    /// AppendMonitor override, so base.AppendMonitor runs for every sample, whatever its values.
    /// </summary>
    public class TBLStatisticsMonitor_DBQuery : TBLStatisticsMonitor
    {
        #region Public Property
        //========================
        // Public Property
        //========================
        public MNTDBQuery MNTDBQuery { get; private set; }
        #endregion

        #region Constructor
        //=================================
        // Constructor
        //=================================
        public TBLStatisticsMonitor_DBQuery(MNTDBQuery inMNTDBQuery) :
            base(StatisticsMonitorTypeCode.DBQuery, inMNTDBQuery)
        {
            MNTDBQuery = inMNTDBQuery;

            ClearMonitorIDList();
        }
        //=================================
        public TBLStatisticsMonitor_DBQuery(SqlDataReader inSqlReader) : base(inSqlReader)
        {
            // A one-item StatisticsData holds only the monitor ID list; otherwise the list is item
            // 9.
            BSTRX vStatistics = new BSTRX(StatisticsData);
            if (vStatistics.Items.Length == 1)
            {
                SetMonitorIDList(vStatistics[0]);
            }
            else
            {
                SetMonitorIDList(vStatistics[9]);
            }
        }
        #endregion

        #region protected override void AppendSum(...);
        //================================================
        // protected override void AppendSum(...)
        //================================================
        protected override void AppendSum(UCSDBTransactionOwner inUCSDBTransactionOwner,
            StatisticsSumTypeCode inStatisticsSumType,
            TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes)
        {
            // A sum matches only when both DBName and QueryCD are equal; a sum sharing just one of
            // them is not used. The first match takes the sample. With no match, or an empty
            // array, a new sum is inserted. Every element must be a TBLStatisticsSum_DBQuery or
            // the foreach cast throws.
            foreach (TBLStatisticsSum_DBQuery vTBLStatisticsSum in inTBLStatisticsSums)
            {
                if (vTBLStatisticsSum.DBName == this.MNTDBQuery.DBName &&
                    vTBLStatisticsSum.QueryCD == this.MNTDBQuery.QueryCD)
                {
                    vTBLStatisticsSum.Add(this);
                    vTBLStatisticsSum.Update(inUCSDBTransactionOwner);
                    return;
                }
            }

            TBLStatisticsSum_DBQuery vTBLStatisticsSum_DBQuery =
                new TBLStatisticsSum_DBQuery(inStatisticsSumType, this,
                inStatisticsTimeZoneMinutes);

            vTBLStatisticsSum_DBQuery.Insert(inUCSDBTransactionOwner);
        }
        #endregion
    }
}
