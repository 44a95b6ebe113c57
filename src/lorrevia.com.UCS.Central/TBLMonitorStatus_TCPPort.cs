/*
 * Holds a TCP port monitor's status on top of TBLMonitorStatus. The constructors decode the base's
 * MonitorKey and MonitorData into a display endpoint, a TCPPortInfo, and success, failure and
 * response-time figures. They then register GetMonitorKeyAndData so that the base can encode these
 * values again. The key carries one BSTRX item and the data six, all in Base64Extension form.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
	public class TBLMonitorStatus_TCPPort: TBLMonitorStatus
	{
		#region フィールド

		private string m_ForDisplayEndpoint;

		private int m_SuccessCount;
		private int m_FailureCount;
		private long m_MinimumResponseTimeMilliSeconds;
		private long m_MaximumResponseTimeMilliSeconds;
		private long m_AverageResponseTimeMilliSeconds;

		#endregion
		#region プロパティ

		public string ForDisplayEndpoint
		{
			get { return m_ForDisplayEndpoint; }
			set { m_ForDisplayEndpoint = value; }
		}

		public TCPPortInfo TCPPortInfo
		{
			get;
			private set;
		}

		public int SuccessCount
		{
			get { return m_SuccessCount; }
			set { m_SuccessCount = value; }
		}

		public int FailCount
		{
			get { return m_FailureCount; }
			set { m_FailureCount = value; }
		}

		public long MinimumResponseTimeMilliSeconds
		{
			get { return m_MinimumResponseTimeMilliSeconds; }
			set { m_MinimumResponseTimeMilliSeconds = value; }
		}

		public long MaximumResponseTimeMilliSeconds
		{
			get { return m_MaximumResponseTimeMilliSeconds; }
			set { m_MaximumResponseTimeMilliSeconds = value; }
		}

		public long AverageResponseTimeMilliSeconds
		{
			get { return m_AverageResponseTimeMilliSeconds; }
			set { m_AverageResponseTimeMilliSeconds = value; }
		}

		#endregion
		#region 初期化

		public TBLMonitorStatus_TCPPort(string inNodeID,string inNodeInstanceID)
			:base(inNodeID,inNodeInstanceID,MonitorTypeCode.TCPPort)
		{
			SetMonitorKeyAndData();
			SetCallBack(GetMonitorKeyAndData);
		}

		public TBLMonitorStatus_TCPPort(SqlDataReader inSqlReader)
			:base(inSqlReader)
		{
			SetMonitorKeyAndData();
			SetCallBack(GetMonitorKeyAndData);
		}

		private void SetMonitorKeyAndData()
		{
			// Only the key is tested. An empty key resets everything, including a fresh
			// TCPPortInfo, whatever MonitorData holds; a non-empty key requires data with six
			// parsable items.
			if(MonitorKey.Length == 0)
			{
				m_ForDisplayEndpoint = string.Empty;

				TCPPortInfo = new TCPPortInfo();
				m_SuccessCount = 0;
				m_FailureCount = 0;
				m_MinimumResponseTimeMilliSeconds = 0;
				m_MaximumResponseTimeMilliSeconds = 0;
				m_AverageResponseTimeMilliSeconds = 0;
			}
			else
			{
				BSTRX wK = new BSTRX(MonitorKey, BSTRX.StringStyle.Base64Extension);
				m_ForDisplayEndpoint = wK[0];

				BSTRX wD = new BSTRX(MonitorData,BSTRX.StringStyle.Base64Extension);
				// The item order here (port info, success, failure, minimum, maximum, average)
				// must match GetMonitorKeyAndData.
				TCPPortInfo = new TCPPortInfo(wD[0]);
				m_SuccessCount = int.Parse(wD[1]);
				m_FailureCount = int.Parse(wD[2]);
				m_MinimumResponseTimeMilliSeconds = long.Parse(wD[3]);
				m_MaximumResponseTimeMilliSeconds = long.Parse(wD[4]);
				m_AverageResponseTimeMilliSeconds = long.Parse(wD[5]);
			}
		}

		private void GetMonitorKeyAndData()
		{
			BSTRX wK = new BSTRX(1);
			wK[0] = m_ForDisplayEndpoint;
			MonitorKey = wK.Base64Extension;

			BSTRX wD = new BSTRX(6);
			// TCPPortInfo is always set here, because both branches of SetMonitorKeyAndData assign
			// it and its setter is private.
			wD[0] = TCPPortInfo.EncodeString;
			wD[1] = m_SuccessCount.ToString();
			wD[2] = m_FailureCount.ToString();
			wD[3] = m_MinimumResponseTimeMilliSeconds.ToString();
			wD[4] = m_MaximumResponseTimeMilliSeconds.ToString();
			wD[5] = m_AverageResponseTimeMilliSeconds.ToString();
			MonitorData = wD.Base64Extension;
		}
		#endregion


		#region ＤＢ管理

		/// <summary>
		/// SortKey2を取得
		/// </summary>
		/// <returns>SortKey2</returns>
		protected override int GetSortKey2()
		{
			return SortKey2;
		}

		public static int SortKey2
		{
			get
			{
				// Fixed value that GetSortKey2 returns for every TCP port status; the custom
				// status uses 5000.
				return 3200;
			}
		}

		protected override string GetSortKey3()
		{
			// Orders statuses of this type by the display endpoint, converted to hex by
			// String2HexString.
			return ConvertMethod.String2HexString(ForDisplayEndpoint);
		}

		#endregion

	}
}
