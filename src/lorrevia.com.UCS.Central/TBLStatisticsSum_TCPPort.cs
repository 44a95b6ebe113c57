/*
 * Accumulates TCP port check results for one endpoint into a single summary. A first monitor
 * sample fills the fields through one constructor, Add merges each further sample, and the
 * reader-based constructor restores a saved summary by parsing StatisticsData. Counts of successes
 * and failures are added up. Response-time minimum, maximum and total change only from samples
 * with at least one success, and the average is the total over the success count. The endpoint is
 * stored hex-encoded through GetJxx405 and decoded again by DecodeInstanceSortKey.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
	public class TBLStatisticsSum_TCPPort : TBLStatisticsSum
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
		/// With zero successes the average reads as 0. Otherwise the long division drops the
		/// fraction: a total of 950 over 4 successes gives 237.
		/// </summary>
		public long AverageResponseTimeMilliSeconds		{ get { return(m_SuccessCount==0)?0:m_TotalAverageResponseTimeMilliSeconds/m_SuccessCount; } }

		public TBLStatisticsSum_TCPPort(StatisticsSumTypeCode inStatisticsSumType,TBLStatisticsMonitor_TCPPort inTBLStatisticsMonitor_TCPPort,int inStatisticsTimeZoneMinutes)
			: base(inStatisticsSumType,inTBLStatisticsMonitor_TCPPort,inStatisticsTimeZoneMinutes)
		{
			m_ForDisplayEndpoint=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.ForDisplayEndpoint;
			m_SuccessCount=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.SuccessCount;
			m_FailCount=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.FailCount;
			m_MinimumResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MinimumResponseTimeMilliSeconds;
			m_MaximumResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MaximumResponseTimeMilliSeconds;
			m_TotalAverageResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.TotalAverageResponseTimeMilliSeconds;
		}

		public void Add(TBLStatisticsMonitor_TCPPort inTBLStatisticsMonitor_TCPPort)
		{

			// The display endpoint always takes the value from the sample just merged.
			m_ForDisplayEndpoint=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.ForDisplayEndpoint;

			// Samples that recorded only failures contribute their counts but must not disturb the
			// time extremes or the total.
			if(inTBLStatisticsMonitor_TCPPort.MNTTCPPort.SuccessCount!=0)
			{
				// The check uses the count before this sample is added, since the sums come after
				// the block. While it is zero, no successful sample has set the times yet, so the
				// new sample's values are taken as they are.
				if(m_SuccessCount==0)
				{
					m_MinimumResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MinimumResponseTimeMilliSeconds;
					m_MaximumResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MaximumResponseTimeMilliSeconds;
					m_TotalAverageResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.TotalAverageResponseTimeMilliSeconds;
				}
				else
				{
					// Min and max are compared per sample. For example, held 40 and 90 against a
					// new 30 and 70 become 30 and 90.
					if(m_MinimumResponseTimeMilliSeconds>inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MinimumResponseTimeMilliSeconds)
					{
						m_MinimumResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MinimumResponseTimeMilliSeconds;
					}
					if(m_MaximumResponseTimeMilliSeconds<inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MaximumResponseTimeMilliSeconds)
					{
						m_MaximumResponseTimeMilliSeconds=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.MaximumResponseTimeMilliSeconds;
					}
					m_TotalAverageResponseTimeMilliSeconds+=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.TotalAverageResponseTimeMilliSeconds;
				}
			}
			// Adding the counts last keeps the zero test above based on earlier samples only.
			m_SuccessCount+=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.SuccessCount;
			m_FailCount+=inTBLStatisticsMonitor_TCPPort.MNTTCPPort.FailCount;
		}

		public TBLStatisticsSum_TCPPort(JxxConst inJxxConst,System.Data.SqlClient.SqlDataReader inSqlReader)
			:base(inJxxConst,inSqlReader)
		{
			// The index order of endpoint, successes, failures, minimum, maximum and total is
			// shared with GetStatisticsData, so changing one side means changing both.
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
			return(TBLMonitorStatus_TCPPort.SortKey2);
		}

		public override string GetJxx405()
		{
			// Converts the endpoint into a hex string for use as a key, which
			// DecodeInstanceSortKey can turn back into text.
			return(ConvertMethod.String2HexString(ForDisplayEndpoint));
		}

		public static void DecodeInstanceSortKey(
			string inJxx404,
			string inJxx405,
			out string outForDisplayEndpoint
			)
		{
			// Only inJxx405 is used to rebuild the endpoint text, by reversing the hex conversion
			// of GetJxx405.
			outForDisplayEndpoint=ConvertMethod.HexString2String(inJxx405);
		}

	}
}
