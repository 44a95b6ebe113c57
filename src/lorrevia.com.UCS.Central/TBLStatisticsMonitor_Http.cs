/*
 * Records HTTP monitor results and folds them into statistics summaries. An instance is built
 * either from a live MNTHttp, starting with a cleared monitor ID list, or from a database row,
 * where the ID list is read from StatisticsData. AppendMonitor passes to the base only monitors
 * that have results. AppendSum merges this monitor into the summary with the same display endpoint
 * or inserts a new summary.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
    public class TBLStatisticsMonitor_Http: TBLStatisticsMonitor
    {
        public MNTHttp MNTHttp
        {
            get;
            private set;
        }
        public TBLStatisticsMonitor_Http(MNTHttp inMNTHttp)
            : base(StatisticsMonitorTypeCode.Http, inMNTHttp)
        {
            this.MNTHttp = inMNTHttp;
            ClearMonitorIDList();
        }
        public TBLStatisticsMonitor_Http(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            BSTRX bstrx = new BSTRX(this.StatisticsData, BSTRX.StringStyle.Base64Extension);
            // Stored data with a single item keeps the ID list at index 0; longer data holds it at
            // index 7.
            if (bstrx.Items.Length == 1) SetMonitorIDList(bstrx[0]);
            else SetMonitorIDList(bstrx[7]);
        }
        public override bool AppendMonitor(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // With both counts zero, the base AppendMonitor is not called and false is returned.
            if (this.MNTHttp.SuccessCount == 0 && this.MNTHttp.FailCount == 0) return false;
            return base.AppendMonitor(inUCSDBTransactionOwner);
        }
        protected override void AppendSum(UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes)
        {
            // The foreach casts every element to TBLStatisticsSum_Http, so any other element type
            // throws. The first match on ForDisplayEndpoint absorbs this monitor, is updated and
            // ends the method.
            foreach (TBLStatisticsSum_Http wTBLStatisticsSum_Http in inTBLStatisticsSums)
            {
                if (wTBLStatisticsSum_Http.ForDisplayEndpoint == MNTHttp.ForDisplayEndpoint)
                {
                    wTBLStatisticsSum_Http.Add(this);
                    wTBLStatisticsSum_Http.Update(inUCSDBTransactionOwner);
                    return;
                }
            }
            // Reached only when no existing summary matched the endpoint.
            TBLStatisticsSum_Http wNewTBLStatisticsSum_Http = new TBLStatisticsSum_Http(inStatisticsSumType, this, inStatisticsTimeZoneMinutes);
            wNewTBLStatisticsSum_Http.Insert(inUCSDBTransactionOwner);
        }
    }
}
