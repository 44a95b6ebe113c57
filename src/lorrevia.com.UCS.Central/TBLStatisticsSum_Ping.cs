/*
 * Keeps a running summary of ping results for one endpoint. The monitor-based constructor copies a
 * first sample, Add merges later samples, and the reader-based constructor rebuilds a stored
 * summary from StatisticsData. Success and failure counts are summed. Minimum and maximum response
 * times track extremes only over samples that had successes, and the response-time total is
 * divided by the success count to give the average. GetJxx405 hex-encodes the endpoint as a key,
 * and DecodeInstanceSortKey turns it back into text.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
	public class TBLStatisticsSum_Ping : TBLStatisticsSum
	{

		private string m_ForDisplayEndpoint;
		public string ForDisplayEndpoint		{ get { return m_ForDisplayEndpoint; } }

		private int m_SuccessCount;
		public int SuccessCount		{ get { return m_SuccessCount; } }

		private int m_FailCount;
		public int FailCount		{ get { return m_FailCount; } }

		private long m_MinimumResponseTimeMilliSeconds;
		public long MinimumResponseTimeMilliSeconds		{ get { return m_MinimumResponseTimeMilliSeconds; } }

		private long m_MaximumResponseTimeMilliSeconds;
		public long MaximumResponseTimeMilliSeconds		{ get { return m_MaximumResponseTimeMilliSeconds; } }

		private long m_TotalAverageResponseTimeMilliSeconds;
		/// <summary>
		/// Returns 0 while no success has been counted, avoiding a division by zero. Otherwise long
		/// division truncates, so totals of 800 or 801 over 5 successes both give 160.
		/// </summary>
		public long AverageResponseTimeMilliSeconds		{ get { return(m_SuccessCount==0)?0:m_TotalAverageResponseTimeMilliSeconds/m_SuccessCount; } }

		public TBLStatisticsSum_Ping(StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsMonitor_Ping inTBLStatisticsMonitor_Ping,int inStatisticsTimeZoneMinutes)
			: base(inStatisticsSumType,inTBLStatisticsMonitor_Ping,inStatisticsTimeZoneMinutes)
		{
			m_ForDisplayEndpoint=inTBLStatisticsMonitor_Ping.MNTPing.ForDisplayEndpoint;
			m_SuccessCount=inTBLStatisticsMonitor_Ping.MNTPing.SuccessCount;
			m_FailCount=inTBLStatisticsMonitor_Ping.MNTPing.FailCount;
			m_MinimumResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.MinimumResponseTimeMilliSeconds;
			m_MaximumResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.MaximumResponseTimeMilliSeconds;
			m_TotalAverageResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.TotalAverageResponseTimeMilliSeconds;
		}

		public void Add(TBLStatisticsMonitor_Ping inTBLStatisticsMonitor_Ping)
		{

			// Each merged sample overwrites the endpoint text, so the most recently added one is
			// kept.
			m_ForDisplayEndpoint=inTBLStatisticsMonitor_Ping.MNTPing.ForDisplayEndpoint;

			// A sample with no successes leaves every response-time field untouched; only its
			// counts are added below.
			if(inTBLStatisticsMonitor_Ping.MNTPing.SuccessCount!=0)
			{
				// m_SuccessCount still holds the pre-merge count here because the counts are added
				// after this block. Zero means the held times came from no successful pings, so
				// they are replaced rather than compared.
				if(m_SuccessCount==0)
				{
					m_MinimumResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.MinimumResponseTimeMilliSeconds;
					m_MaximumResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.MaximumResponseTimeMilliSeconds;
					m_TotalAverageResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.TotalAverageResponseTimeMilliSeconds;
				}
				else
				{
					if(m_MinimumResponseTimeMilliSeconds>inTBLStatisticsMonitor_Ping.MNTPing.MinimumResponseTimeMilliSeconds)
					{
						m_MinimumResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.MinimumResponseTimeMilliSeconds;
					}
					if(m_MaximumResponseTimeMilliSeconds<inTBLStatisticsMonitor_Ping.MNTPing.MaximumResponseTimeMilliSeconds)
					{
						m_MaximumResponseTimeMilliSeconds=inTBLStatisticsMonitor_Ping.MNTPing.MaximumResponseTimeMilliSeconds;
					}
					// Totals accumulate, so 3 successes totaling 300 plus 2 totaling 500 hold 800
					// over 5 successes.
					m_TotalAverageResponseTimeMilliSeconds+=inTBLStatisticsMonitor_Ping.MNTPing.TotalAverageResponseTimeMilliSeconds;
				}
			}
			// This must stay after the branch above, or the zero test would see the new count and
			// compare against stale times.
			m_SuccessCount+=inTBLStatisticsMonitor_Ping.MNTPing.SuccessCount;
			m_FailCount+=inTBLStatisticsMonitor_Ping.MNTPing.FailCount;
		}

		public TBLStatisticsSum_Ping(JxxConst inJxxConst,System.Data.SqlClient.SqlDataReader inSqlReader)
			:base(inJxxConst,inSqlReader)
		{
			// Slots 0 to 5 are endpoint, successes, failures, minimum, maximum and total, the
			// order GetStatisticsData writes. A short or non-numeric entry makes the Parse calls
			// throw.
			BSTRX	l_StatisticsData=new BSTRX(StatisticsData,BSTRX.StringStyle.Base64Extension);
			
			m_ForDisplayEndpoint=l_StatisticsData[0];
			m_SuccessCount=int.Parse(l_StatisticsData[1]);
			m_FailCount=int.Parse(l_StatisticsData[2]);
			m_MinimumResponseTimeMilliSeconds=long.Parse(l_StatisticsData[3]);
			m_MaximumResponseTimeMilliSeconds=long.Parse(l_StatisticsData[4]);
			m_TotalAverageResponseTimeMilliSeconds=long.Parse(l_StatisticsData[5]);
		}

		protected override void GetStatisticsData()
		{
			BSTRX	l_StatisticsData=new BSTRX(6);
			
			l_StatisticsData[0]=m_ForDisplayEndpoint;
			l_StatisticsData[1]=m_SuccessCount.ToString();
			l_StatisticsData[2]=m_FailCount.ToString();
			l_StatisticsData[3]=m_MinimumResponseTimeMilliSeconds.ToString();
			l_StatisticsData[4]=m_MaximumResponseTimeMilliSeconds.ToString();
			l_StatisticsData[5]=m_TotalAverageResponseTimeMilliSeconds.ToString();
			
			StatisticsData=l_StatisticsData.Base64Extension;
		}

		public override int GetJxx401()
		{
			return(TBLMonitorStatus_Ping.SortKey2);
		}

		public override string GetJxx405()
		{
			// Hex-encodes the endpoint text so it can serve as a key string; DecodeInstanceSortKey
			// applies the reverse conversion.
			return(ConvertMethod.String2HexString(ForDisplayEndpoint));
		}

		public static void DecodeInstanceSortKey(
			string inJxx404,
			string inJxx405,
			out string outForDisplayEndpoint
			)
		{
			// The endpoint is recovered from inJxx405 alone by hex-decoding, which undoes
			// GetJxx405.
			outForDisplayEndpoint=ConvertMethod.HexString2String(inJxx405);
		}

	}
}
