/*
 * Holds the state of one process-count monitor and converts it to and from the inherited
 * MonitorKey and MonitorData strings. The key carries only the display name, and the data carries
 * the count followed by the process name. Each constructor unpacks first, then registers
 * GetMonitorKeyAndData with the base through SetCallBack to pack the fields back.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.UCS.Central
{
	//状態テーブルの子クラス(プロセス数監視用)
	public class TBLMonitorStatus_Process : TBLMonitorStatus
	{
		private string				m_ProcessName;							//プロセス名（色んな表記があります）
		private Int32				m_ProcessCount;							//プロセス数
		public	string				ProcessName			{ get { return (m_ProcessName); }	set { m_ProcessName = value; } }
		public	Int32				ProcessCount		{ get { return (m_ProcessCount); }	set { m_ProcessCount = value; } }

		//	表示用プロセス名
		public string				DisplayProcessName { get; set; }



		public TBLMonitorStatus_Process(string inNodeID, string inNodeInstanceID)
			: base(inNodeID, inNodeInstanceID, MonitorTypeCode.Process)
		{
			SetMonitorKeyAndData( );
			this.SetCallBack(this.GetMonitorKeyAndData);
		}

		public TBLMonitorStatus_Process(SqlDataReader inSqlReader)
			: base(inSqlReader)
		{
			SetMonitorKeyAndData( );
			this.SetCallBack(this.GetMonitorKeyAndData);
		}


		//	監視キーと監視データの設定
		private void SetMonitorKeyAndData()
		{
			//	監視キー初期値
			if (this.MonitorKey.Length == 0)
			{
				DisplayProcessName = string.Empty;
			}
			else
			{
				BSTRX bsTRX = new BSTRX(this.MonitorKey, BSTRX.StringStyle.Base64Extension);
				DisplayProcessName = bsTRX[0];
			}

			// The key and the data are checked separately, so a stored display name is still
			// loaded when the data string is empty.
			if (this.MonitorData.Length == 0)
			{
				m_ProcessCount				= 0;
				m_ProcessName				= string.Empty;
				return;
			}

			BSTRX	dataBSTRX = new BSTRX(this.MonitorData, BSTRX.StringStyle.Base64Extension);
			m_ProcessCount = Int32.Parse(dataBSTRX[0]);

			// Data with a single item has no process name, so the display name stands in for it.
			// Writing always stores two items, so such a record gains a name item on the next
			// pack.
			if (dataBSTRX.Items.Length < 2)
			{
				m_ProcessName = DisplayProcessName;
			}
			else
			{
				m_ProcessName = dataBSTRX[1];
			}
			return;
		}

		//	監視キーと監視データの取得
		private void GetMonitorKeyAndData()
		{
			{	//	監視キーに保存
				BSTRX bsTRX = new BSTRX(1);
				bsTRX[0] = DisplayProcessName;
				this.MonitorKey = bsTRX.Base64Extension;
			}
			{	//	監視データに保存
				BSTRX bsTRX = new BSTRX(2);
				bsTRX[0] = m_ProcessCount.ToString( );
				bsTRX[1] = m_ProcessName;
				this.MonitorData = bsTRX.Base64Extension;
			}
			return;
		}
		protected override Int32 GetSortKey2()
		{
			return 1600;
		}
		//	プロセス数監視
		protected override string GetSortKey3()
		{
			// The third sort key comes from the display name, not from ProcessName.
			return ConvertMethod.String2HexString(this.DisplayProcessName) ;
		}
	}

}
