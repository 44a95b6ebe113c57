/*
 * Records TCP port monitor results and folds them into statistics summaries. An instance is built
 * either from a live MNTTCPPort, starting with a cleared monitor ID list, or from a database row
 * whose StatisticsData holds the ID list at index 0. AppendMonitor passes to the base only
 * monitors that have results. AppendSum merges this monitor into the summary with the same display
 * endpoint or inserts a new summary.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
    public class TBLStatisticsMonitor_TCPPort: TBLStatisticsMonitor
    {
        public MNTTCPPort MNTTCPPort
        {
            get;
            private set;
        }
        public TBLStatisticsMonitor_TCPPort(MNTTCPPort inMNTTCPPort)
            : base(StatisticsMonitorTypeCode.TCPPort, inMNTTCPPort)
        {
            this.MNTTCPPort = inMNTTCPPort;
            ClearMonitorIDList();
        }
        public TBLStatisticsMonitor_TCPPort(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            BSTRX bstrx = new BSTRX(this.StatisticsData, BSTRX.StringStyle.Base64Extension);
            SetMonitorIDList(bstrx[0]);
        }
        public override bool AppendMonitor(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // With both counts zero, the base AppendMonitor is not called and false is returned.
            if (this.MNTTCPPort.SuccessCount == 0 && this.MNTTCPPort.FailCount == 0) return false;
            return base.AppendMonitor(inUCSDBTransactionOwner);
        }
        protected override void AppendSum(UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes)
        {
            // The foreach casts every element to TBLStatisticsSum_TCPPort, so any other element
            // type throws. The first match on ForDisplayEndpoint absorbs this monitor, is updated
            // and ends the method.
            foreach (TBLStatisticsSum_TCPPort wTBLStatisticsSum_TCPPort in inTBLStatisticsSums)
            {
                if (wTBLStatisticsSum_TCPPort.ForDisplayEndpoint == MNTTCPPort.ForDisplayEndpoint)
                {
                    wTBLStatisticsSum_TCPPort.Add(this);
                    wTBLStatisticsSum_TCPPort.Update(inUCSDBTransactionOwner);
                    return;
                }
            }
            // Reached only when no existing summary matched the endpoint.
            TBLStatisticsSum_TCPPort wNewTBLStatisticsSum_TCPPort = new TBLStatisticsSum_TCPPort(inStatisticsSumType, this, inStatisticsTimeZoneMinutes);
            wNewTBLStatisticsSum_TCPPort.Insert(inUCSDBTransactionOwner);
        }
    }
}
