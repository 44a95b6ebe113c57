/*
 * Holds the state of one Ping monitor and converts it to and from the two packed strings
 * MonitorKey and MonitorData inherited from TBLMonitorStatus. Each constructor first unpacks those
 * strings into the seven fields. It then registers GetMonitorKeyAndData with the base through
 * SetCallBack, and that method packs the fields back. Reading accepts both an older layout with a
 * one-item key and the current versioned layout. Writing always produces the current layout, so a
 * record read in the old layout is stored in the new one whenever the callback runs.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.UCS.Central
{
	//状態テーブルの子クラス(Ping合成監視用)
	public class TBLMonitorStatus_Ping : TBLMonitorStatus
	{
		private string				m_ForUseEndpoint;						//利用者用
		private string				m_ForDisplayEndpoint;					//表示用
		private Int32				m_SuccessCount;							//成功回数
		private Int32				m_FailureCount;							//失敗回数
		private Int64				m_MinimumResponseTimeMilliSeconds;		//最小配信時間
		private Int64				m_MaximumResponseTimeMilliSeconds;		//最大配信時間
		private Int64				m_AverageResponseTimeMilliSeconds;		//平均配信時間

		//	利用者用
		public	string				ForUseEndpoint							{ get { return m_ForUseEndpoint; }						set { m_ForUseEndpoint = value; } }
		//	表示者用
		public	string				ForDisplayEndpoint						{ get { return m_ForDisplayEndpoint; }					set { m_ForDisplayEndpoint = value; } }
		//	成功回数
		public	Int32				SuccessCount							{ get { return m_SuccessCount; }						set { m_SuccessCount = value; } }
		//	失敗回数
		public	Int32				FailCount								{ get { return m_FailureCount; }						set { m_FailureCount = value; } }
		//	最小配信時間
		public	Int64				MinimumResponseTimeMilliSeconds			{ get { return m_MinimumResponseTimeMilliSeconds; }		set { m_MinimumResponseTimeMilliSeconds = value; } }
		//	最大配信時間
		public	Int64				MaximumResponseTimeMilliSeconds			{ get { return m_MaximumResponseTimeMilliSeconds; }		set { m_MaximumResponseTimeMilliSeconds = value; } }
		//	平均配信時間
		public	Int64				AverageResponseTimeMilliSeconds			{ get { return m_AverageResponseTimeMilliSeconds; }		set { m_AverageResponseTimeMilliSeconds = value; } }


		//	コンストラクター
		public TBLMonitorStatus_Ping(string inNodeID, string inNodeInstanceID)
			: base(inNodeID, inNodeInstanceID, MonitorTypeCode.Ping)
		{
			SetMonitorKeyAndData( );
			this.SetCallBack(this.GetMonitorKeyAndData);
		}

		//	コンストラクター
		public TBLMonitorStatus_Ping(SqlDataReader inSqlReader)
			: base(inSqlReader)
		{
			SetMonitorKeyAndData( );
			this.SetCallBack(this.GetMonitorKeyAndData);
		}


		//	監視キーと監視データの設定
		private void SetMonitorKeyAndData()
		{
			//	監視キーが空白ならば終る、初期値
			if (this.MonitorKey.Length == 0)
			{
				// An empty key means no stored record yet, so every field gets a neutral default
				// and MonitorData is not parsed.
				m_ForUseEndpoint						= string.Empty;
				m_ForDisplayEndpoint					= string.Empty;
				m_SuccessCount							= 0;
				m_FailureCount							= 0;
				m_MinimumResponseTimeMilliSeconds		= 0;
				m_MaximumResponseTimeMilliSeconds		= 0;
				m_AverageResponseTimeMilliSeconds		= 0;
				return; 
			}

			BSTRX				bsTRX = new BSTRX(this.MonitorKey, BSTRX.StringStyle.Base64Extension);

			//	古いバージョン
			if (bsTRX.Items.Length == 1)
			{
				// In the older layout the key holds only the endpoint for use, and the data starts
				// with the display endpoint. The five numbers sit at data indexes 1 to 5 in both
				// layouts, and a missing or non-numeric item makes Parse throw.
				m_ForUseEndpoint	= bsTRX[0];
				BSTRX				oldVersionDataBSTRX = new BSTRX(this.MonitorData, BSTRX.StringStyle.Base64Extension);
				m_ForDisplayEndpoint = oldVersionDataBSTRX[0];
				m_SuccessCount = Int32.Parse(oldVersionDataBSTRX[1]);
				m_FailureCount = Int32.Parse(oldVersionDataBSTRX[2]);
				m_MinimumResponseTimeMilliSeconds = Int64.Parse(oldVersionDataBSTRX[3]);
				m_MaximumResponseTimeMilliSeconds = Int64.Parse(oldVersionDataBSTRX[4]);
				m_AverageResponseTimeMilliSeconds = Int64.Parse(oldVersionDataBSTRX[5]);
				return;
			}

			//	新しいバージョン
			m_ForDisplayEndpoint	= bsTRX[1];
			// In the current layout the key holds the version and the display endpoint. That moves
			// the endpoint for use into data index 0.
			BSTRX				dataBSTRX = new BSTRX(this.MonitorData, BSTRX.StringStyle.Base64Extension);
			m_ForUseEndpoint = dataBSTRX[0];
			m_SuccessCount = Int32.Parse(dataBSTRX[1]);
			m_FailureCount = Int32.Parse(dataBSTRX[2]);
			m_MinimumResponseTimeMilliSeconds = Int64.Parse(dataBSTRX[3]);
			m_MaximumResponseTimeMilliSeconds = Int64.Parse(dataBSTRX[4]);
			m_AverageResponseTimeMilliSeconds = Int64.Parse(dataBSTRX[5]);

			return;
		}


		/// <summary>
		/// Goes into key index 0 to mark the current layout. The reader tells the layouts apart
		/// only by item count and never compares this value.
		/// </summary>
		public	static string		KeyVersion_010700						{ get { return "010700"; } }

		//	監視キーと監視データの取得
		private void GetMonitorKeyAndData()
		{
			{	//	監視キーに保存
				// Writing two items here is what makes SetMonitorKeyAndData choose the current
				// layout on the next read.
				BSTRX				bsTRX = new BSTRX(2);
				bsTRX[0] = KeyVersion_010700;
				bsTRX[1] = m_ForDisplayEndpoint;
				this.MonitorKey = bsTRX.Base64Extension;
			}
			{	//	監視データに保存
				BSTRX				bsTRX = new BSTRX(6);
				bsTRX[0] = m_ForUseEndpoint;
				bsTRX[1] = m_SuccessCount.ToString();
				bsTRX[2] = m_FailureCount.ToString();
				bsTRX[3] = m_MinimumResponseTimeMilliSeconds.ToString();
				bsTRX[4] = m_MaximumResponseTimeMilliSeconds.ToString();
				bsTRX[5] = m_AverageResponseTimeMilliSeconds.ToString();
				this.MonitorData = bsTRX.Base64Extension;
			}
			return;
		}

		protected override Int32 GetSortKey2()
		{
			return SortKey2;
		}

		public static Int32 SortKey2 { get { return 3000; } }

		//	Ping死活監視
		protected override string GetSortKey3()
		{
			// The third sort key is the hex string of the display endpoint, so it changes whenever
			// ForDisplayEndpoint changes.
			return ConvertMethod.String2HexString(this.ForDisplayEndpoint);
		}
	}

}
