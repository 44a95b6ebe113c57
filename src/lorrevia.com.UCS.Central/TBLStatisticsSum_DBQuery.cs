/*
 * Keeps one database query's success and failure counts plus response-time minimum, maximum and
 * total. Rows are keyed by database name and query code, with separate display forms of each. A
 * negative response time counts as a failure, and only non-negative times touch the timing
 * figures. The monitor constructor seeds one sample, Add folds in later ones, and
 * GetStatisticsData packs nine items into a Base64Extension BSTRX string. The SqlDataReader
 * constructor reads that string back and also accepts seven-item data.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
    public class TBLStatisticsSum_DBQuery: TBLStatisticsSum
    {
        private string					m_DBName;
        private string					m_QueryCD;
        private int						m_SuccessCount;
        private int						m_FailCount;
        private long					m_MinimumResponseTimeMilliSeconds;
        private long					m_MaximumResponseTimeMilliSeconds;
        private long					m_TotalResponseTimeMilliSeconds;
        public string DBName
        {
            get
            {
                return this.m_DBName;
            }
        }
        public string QueryCD
        {
            get
            {
                return this.m_QueryCD;
            }
        }
        public int SuccessCount
        {
            get
            {
                return this.m_SuccessCount;
            }
        }
        public int FailCount
        {
            get
            {
                return this.m_FailCount;
            }
        }
        public long MinimumResponseTimeMilliSeconds
        {
            get
            {
                return this.m_MinimumResponseTimeMilliSeconds;
            }
        }
        public long MaximumResponseTimeMilliSeconds
        {
            get
            {
                return this.m_MaximumResponseTimeMilliSeconds;
            }
        }
        /// <summary>
        /// Uses integer division over successes only, since failures carry no time: a total of 1005
        /// over 4 successes gives 251. With no successes it returns 0.
        /// </summary>
        public long AverageResponseTimeMilliSeconds
        {
            get
            {
                if (this.m_SuccessCount == 0)
                {
                    return 0;
                }
                return this.m_TotalResponseTimeMilliSeconds / this.m_SuccessCount;
            }
        }
        private string m_DBNameForDisplay;
        private string m_QueryCDForDisplay;
        public string DBNameForDisplay { get { return this.m_DBNameForDisplay; } }
        public string QueryCDForDisplay { get { return this.m_QueryCDForDisplay; } }

        public TBLStatisticsSum_DBQuery(StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsMonitor_DBQuery inTBLStatisticsMonitor_DBQuery, int inStatisticsTimeZoneMinutes)
            : base(inStatisticsSumType, inTBLStatisticsMonitor_DBQuery, inStatisticsTimeZoneMinutes)
        {
            this.m_DBName = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.DBName;
            this.m_QueryCD = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.QueryCD;
            // A negative response time marks a failed query, so the row starts with one failure
            // and all timings at zero.
            if (inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds < 0L)
            {
                this.m_SuccessCount = 0;
                this.m_FailCount = 1;
                this.m_MinimumResponseTimeMilliSeconds = 0L;
                this.m_MaximumResponseTimeMilliSeconds = 0L;
                this.m_TotalResponseTimeMilliSeconds = 0L;
            }
            else
            {
                this.m_SuccessCount = 1;
                this.m_FailCount = 0;
                this.m_MinimumResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
                this.m_MaximumResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
                this.m_TotalResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
            }
            this.m_DBNameForDisplay = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.DBNameForDisplay;
            this.m_QueryCDForDisplay = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.QueryCDForDisplay;
        }
        public void Add(TBLStatisticsMonitor_DBQuery inTBLStatisticsMonitor_DBQuery)
        {
            // Display names always take the newest sample's values, even when that sample failed.
            this.m_DBNameForDisplay = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.DBNameForDisplay;
            this.m_QueryCDForDisplay = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.QueryCDForDisplay;
            // A failure only raises FailCount and leaves the timing figures untouched.
            if (inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds < 0L)
            {
                this.m_FailCount++;
                return;
            }
            // If every earlier sample failed, the timings still hold zeros, so the first success
            // replaces them instead of being compared. Otherwise the minimum would stay at 0. For
            // example, after one failure, a sample of 120 sets the count to 1 and the minimum,
            // maximum and total to 120.
            if (this.m_SuccessCount == 0)
            {
                this.m_SuccessCount = 1;
                this.m_MinimumResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
                this.m_MaximumResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
                this.m_TotalResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
                return;
            }
            // With a count of 2, total 300, minimum 100 and maximum 200, a sample of 50 gives a
            // count of 3, total 350, minimum 50 and maximum 200.
            this.m_SuccessCount++;
            this.m_TotalResponseTimeMilliSeconds += inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
            if (this.m_MinimumResponseTimeMilliSeconds > inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds)
            {
                this.m_MinimumResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
            }
            if (this.m_MaximumResponseTimeMilliSeconds < inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds)
            {
                this.m_MaximumResponseTimeMilliSeconds = inTBLStatisticsMonitor_DBQuery.MNTDBQuery.ResponseTimeMilliSeconds;
            }
        }
        public TBLStatisticsSum_DBQuery(JxxConst inJxxConst, SqlDataReader inSqlReader)
            : base(inJxxConst, inSqlReader)
        {
			// Positions 0 to 6 are required and must match GetStatisticsData. int.Parse and
			// long.Parse throw on non-numeric items.
			BSTRX wBSTRX						= new BSTRX(this.StatisticsData, BSTRX.StringStyle.Base64Extension);
			this.m_DBName						= wBSTRX[0];
			this.m_QueryCD						= wBSTRX[1];
			this.m_SuccessCount					= int.Parse(wBSTRX[2]);
			this.m_FailCount					= int.Parse(wBSTRX[3]);
			this.m_MinimumResponseTimeMilliSeconds	= long.Parse(wBSTRX[4]);
			this.m_MaximumResponseTimeMilliSeconds	= long.Parse(wBSTRX[5]);
			this.m_TotalResponseTimeMilliSeconds	= long.Parse(wBSTRX[6]);
			// Data with fewer than nine items has no display names, so the raw name and query code
			// are used for display.
			if (wBSTRX.Items.Length >= 9)
			{
				this.m_DBNameForDisplay			= wBSTRX[7];
				this.m_QueryCDForDisplay		= wBSTRX[8];
			}
			else
			{
				this.m_DBNameForDisplay			= this.m_DBName;
				this.m_QueryCDForDisplay		= this.m_QueryCD;
			}
		}
        protected override void GetStatisticsData()
        {
			// Nine items; positions 7 and 8 hold the display forms that the reader treats as
			// optional.
			BSTRX wBSTRX = new BSTRX(9);
			wBSTRX[0]					= this.m_DBName;
			wBSTRX[1]					= this.m_QueryCD;
			wBSTRX[2]					= this.m_SuccessCount.ToString();
			wBSTRX[3]					= this.m_FailCount.ToString();
			wBSTRX[4]					= this.m_MinimumResponseTimeMilliSeconds.ToString();
			wBSTRX[5]					= this.m_MaximumResponseTimeMilliSeconds.ToString();
			wBSTRX[6]					= this.m_TotalResponseTimeMilliSeconds.ToString();
			wBSTRX[7]					= this.m_DBNameForDisplay;
			wBSTRX[8]					= this.m_QueryCDForDisplay;
			this.StatisticsData				= wBSTRX.Base64Extension;
		}
		public override int GetJxx401()
		{
			return TBLMonitorStatus_DBQuery.SortKey2;
		}
		public override string GetJxx404()
		{
			// Built from the display names, while GetJxx405 uses the raw ones;
			// DecodeInstanceSortKey reads only this key.
			return TBLMonitorStatus_DBQuery.GetKeyHex(this.DBNameForDisplay, this.QueryCDForDisplay);
		}
		public override string GetJxx405()
		{
			return TBLMonitorStatus_DBQuery.GetKeyHex(this.m_DBName, this.m_QueryCD);
		}
		public static void DecodeInstanceSortKey(string inJxx404, string inJxx405, out string outDBNameForDisplay, out string outQueryCDForDisplay)
		{
			// The decoded key array is taken as display name then display query code, so it needs
			// at least two items.
			string[] wKeys = TBLMonitorStatus.HexString2Keys(inJxx404);
			outDBNameForDisplay	= wKeys[0];
			outQueryCDForDisplay	= wKeys[1];
		}
	}
}
