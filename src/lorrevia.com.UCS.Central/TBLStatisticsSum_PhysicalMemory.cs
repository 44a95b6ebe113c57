/*
 * Builds a running physical-memory usage summary. The monitor-based constructor seeds it from one
 * sample, Add folds in each later sample, and the reader-based constructor restores a stored
 * summary. It keeps the total watch minutes, the lowest and highest used percentage, and a
 * minute-weighted sum of used percentages that AverageUsedPercent divides by the minutes.
 * GetStatisticsData packs the four values into StatisticsData in the same slot order that the
 * reader constructor parses them.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
	public class TBLStatisticsSum_PhysicalMemory : TBLStatisticsSum
	{

		private double m_WatchMinutes;
		public double WatchMinutes		{ get { return m_WatchMinutes; } }

		private float m_MinimumUsedPercent;
		public float MinimumUsedPercent		{ get { return m_MinimumUsedPercent; } }

		private float m_MaximumUsedPercent;
		public float MaximumUsedPercent		{ get { return m_MaximumUsedPercent; } }

		/// <summary>
		/// This is not a percentage. It is the sum over samples of used percent times watch
		/// minutes, so it only means something once divided by m_WatchMinutes.
		/// </summary>
		private double m_TotalUsedPercent;
		public double AverageUsedPercent		{ get { return m_TotalUsedPercent / m_WatchMinutes; } }

		public TBLStatisticsSum_PhysicalMemory(StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsMonitor_PhysicalMemory inTBLStatisticsMonitor_PhysicalMemory,int inStatisticsTimeZoneMinutes)
			: base(inStatisticsSumType,inTBLStatisticsMonitor_PhysicalMemory,inStatisticsTimeZoneMinutes)
		{

			m_WatchMinutes=inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory.WatchMinutes;

			m_TotalUsedPercent=GetUsePercent_Total(inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory);

			m_MinimumUsedPercent=GetUsePercent_Min(inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory);
			m_MaximumUsedPercent=GetUsePercent_Max(inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory);

		}

		/// <summary>
		/// Weights a sample's average used percent by its minutes. For example, capacity 8000,
		/// average free 2000 and 10 minutes give 6000*100*10/8000 = 750 percent-minutes.
		/// </summary>
		private double GetUsePercent_Total(lorrevia.com.UCS.Monitor.MNTPhysicalMemory inMNTPhysicalMemory)
		{
			return((inMNTPhysicalMemory.CapacityBytes-inMNTPhysicalMemory.FreeSpaceBytes_Average)*100.0*inMNTPhysicalMemory.WatchMinutes/inMNTPhysicalMemory.CapacityBytes);
		}

		/// <summary>
		/// The lowest use comes from the largest free space: capacity 8000 with maximum free 6000
		/// gives 2000*100/8000 = 25.
		/// </summary>
		private float GetUsePercent_Min(lorrevia.com.UCS.Monitor.MNTPhysicalMemory inMNTPhysicalMemory)
		{
			return((float)((inMNTPhysicalMemory.CapacityBytes-inMNTPhysicalMemory.FreeSpaceBytes_Max)*100.0/inMNTPhysicalMemory.CapacityBytes));
		}

		/// <summary>
		/// The highest use comes from the smallest free space: capacity 8000 with minimum free 1000
		/// gives 87.5.
		/// </summary>
		private float GetUsePercent_Max(lorrevia.com.UCS.Monitor.MNTPhysicalMemory inMNTPhysicalMemory)
		{
			return((float)((inMNTPhysicalMemory.CapacityBytes-inMNTPhysicalMemory.FreeSpaceBytes_Min)*100.0/inMNTPhysicalMemory.CapacityBytes));
		}

		/// <summary>
		/// Merges one more sample into the running values. If 750 over 10 minutes is already held,
		/// a sample at 50 percent for 5 minutes adds 250, so AverageUsedPercent becomes 1000/15,
		/// about 66.7.
		/// </summary>
		public void Add(TBLStatisticsMonitor_PhysicalMemory inTBLStatisticsMonitor_PhysicalMemory)
		{

			m_WatchMinutes+=inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory.WatchMinutes;

			m_TotalUsedPercent+=GetUsePercent_Total(inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory);

			float		l_MinimumUsedPercent=GetUsePercent_Min(inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory);
			// Keeps the lower of the held and new minimum, so the result is the lowest use seen
			// across all merged samples.
			if(m_MinimumUsedPercent>l_MinimumUsedPercent)
			{
				m_MinimumUsedPercent=l_MinimumUsedPercent;
			}
			float		l_MaximumUsedPercent=GetUsePercent_Max(inTBLStatisticsMonitor_PhysicalMemory.MNTPhysicalMemory);
			if(m_MaximumUsedPercent<l_MaximumUsedPercent)
			{
				m_MaximumUsedPercent=l_MaximumUsedPercent;
			}

		}

		public TBLStatisticsSum_PhysicalMemory(JxxConst inJxxConst,System.Data.SqlClient.SqlDataReader inSqlReader)
			:base(inJxxConst,inSqlReader)
		{
			// The slots are read as 0 minutes, 1 minimum, 2 maximum and 3 weighted total, which
			// must match the order written in GetStatisticsData.
			BSTRX		l_StatisticsData=new BSTRX(StatisticsData,BSTRX.StringStyle.Base64Extension);

			m_WatchMinutes=double.Parse(l_StatisticsData[0]);
			m_MinimumUsedPercent=float.Parse(l_StatisticsData[1]);
			m_MaximumUsedPercent=float.Parse(l_StatisticsData[2]);
			m_TotalUsedPercent=double.Parse(l_StatisticsData[3]);
		}

		protected override void GetStatisticsData()
		{
			BSTRX		l_StatisticsData=new BSTRX(4);

			l_StatisticsData[0]=m_WatchMinutes.ToString();
			l_StatisticsData[1]=m_MinimumUsedPercent.ToString();
			l_StatisticsData[2]=m_MaximumUsedPercent.ToString();
			l_StatisticsData[3]=m_TotalUsedPercent.ToString();

			StatisticsData=l_StatisticsData.Base64Extension;

		}

		public override int GetJxx401()
		{
			return(TBLMonitorStatus_PhysicalMemory.SortKey2);
		}


	}
}
