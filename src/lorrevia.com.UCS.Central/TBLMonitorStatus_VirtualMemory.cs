/*
 * Holds the state of one virtual-memory monitor: capacity, free space and the time the limit was
 * first exceeded, all packed into the inherited MonitorData string. The key is never read and is
 * always written back empty. Each constructor unpacks first and then registers
 * GetMonitorKeyAndData with the base through SetCallBack.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.UCS.Central
{
	//状態テーブルの子クラス(仮想メモリ監視用)
	public class TBLMonitorStatus_VirtualMemory : TBLMonitorStatus
	{
		private Int64				m_CapacityBytes;							//ドライブ全体の容量
		private Int64				m_FreeSpaceBytes;						//ドライブ内の使用可能空き容量
		private UTCDateTime			m_LimitOverTime;							//監視限界を初めて超えた時間

		//	ドライブ全体の容量
		public	Int64				CapacityBytes		{ get { return m_CapacityBytes; }		set { m_CapacityBytes = value; } }

		//	ドライブ内の使用可能空き容量
		public	Int64				FreeSpaceBytes		{ get { return m_FreeSpaceBytes; }		set { m_FreeSpaceBytes = value; } }

		//	監視限界を初めて超えた時間
		public	UTCDateTime			LimitOverTime		{ get { return m_LimitOverTime; } set { m_LimitOverTime = value; } }

		//	つじつまの合わない日時を目立たせる編集
		public	string				EditLimitOverTime()
		{
			// Compares against the initial time that SetMonitorKeyAndData assigns when no data is
			// stored. An unset time therefore shows as "not occurred" instead of a date.
			if (m_LimitOverTime.DateTime == UTCDateTime.InitialDateTime.DateTime)
			{
				return "not occurred";			
			}
			return (m_LimitOverTime.ToDisplayLocalDateTime());
		}


		//	コンストラクター
		public TBLMonitorStatus_VirtualMemory(string inNodeID, string inNodeInstanceID)
			: base(inNodeID, inNodeInstanceID, MonitorTypeCode.VirtualMemory)
		{
			SetMonitorKeyAndData( );
			this.SetCallBack(this.GetMonitorKeyAndData);
		}

		//	コンストラクター
		public TBLMonitorStatus_VirtualMemory(SqlDataReader inSqlReader)
			: base(inSqlReader)
		{
			SetMonitorKeyAndData( );
			this.SetCallBack(this.GetMonitorKeyAndData);
		}

		//	監視キーと監視データの設定
		private void SetMonitorKeyAndData()
		{	//	初期値とは、Lengthが0の場合。

			if (this.MonitorData.Length == 0)
			{
				// -1 marks both sizes as not yet stored, a state that a real size of 0 bytes could
				// not express.
				m_CapacityBytes				= (-1);	//	ドライブ全体の容量
				m_FreeSpaceBytes			= (-1);	//	ドライブ内の使用可能空き含む
				m_LimitOverTime				= UTCDateTime.InitialDateTime;	//	初めて超えた日時
				return;
			}

			BSTRX bsTRX = new BSTRX(this.MonitorData, BSTRX.StringStyle.Base64Extension);
			m_CapacityBytes					= Int64.Parse(bsTRX[0]);
			m_FreeSpaceBytes				= Int64.Parse(bsTRX[1]);
			// The time is read back from the string that SaveDateTimeWithMillisec produces in
			// GetMonitorKeyAndData. The items must stay in the order capacity, free space, time on
			// both sides.
			m_LimitOverTime					= new UTCDateTime(bsTRX[2]);
			return;
		}

		//	監視キーと監視データの取得
		private void GetMonitorKeyAndData()
		{
			//	監視キーに保存（後方互換のため残してあります。不要になった場合でも名称を含む変更は後方互換に気をつけてください）

			this.MonitorKey = (string.Empty);		//	このReadが空白

			{	//	監視データに保存
				BSTRX bsTRX = new BSTRX(3);
				bsTRX[0] = m_CapacityBytes.ToString( );
				bsTRX[1] = m_FreeSpaceBytes.ToString( );
				bsTRX[2] = m_LimitOverTime.SaveDateTimeWithMillisec;
				this.MonitorData = bsTRX.Base64Extension;
			}
			return;
		}

		protected override Int32 GetSortKey2()
		{
			return SortKey2;
		}
		public static Int32 SortKey2 { get { return 1200; } }


		protected override string GetSortKey3()
		{
			// Every record of this type returns the same empty third sort key.
			return string.Empty;
		}
	}
}
