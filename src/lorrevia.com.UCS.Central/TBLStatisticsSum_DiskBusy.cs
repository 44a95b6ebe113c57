/*
 * Builds a running summary of disk busy-rate statistics for one drive. It follows the same pattern
 * as the CPU summary. A summary is seeded from a first monitor record and merged with later ones
 * by Add, or it is rebuilt from a database row's Base64 string table. GetStatisticsData encodes
 * the drive name, watch milliseconds, minimum, maximum and busy total in the fixed slot order the
 * reader constructor parses. The drive name also forms the hex display sort key.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;
namespace lorrevia.com.UCS.Central {
	/// <summary>
	/// DISK負荷率統計情報サマリークラス
	/// </summary>
	public class TBLStatisticsSum_DiskBusy : TBLStatisticsSum {
		/// <summary>
		/// ドライブ名
		/// </summary>
		private string			m_DriveName;											
		/// <summary>
		/// 監視時間(ミリ秒)
		/// </summary>
		private double			m_WatchTimeMilliSeconds;								
		/// <summary>
		/// 最少負荷率
		/// </summary>
		private float			m_MinimumBusyPercent;									
		/// <summary>
		/// 最大負荷率
		/// </summary>
		private float			m_MaximumBusyPercent;									
		/// <summary>
		/// 負荷率合計
		/// </summary>
		private double			m_TotalBusyPercent;										
		/// <summary>
		/// ドライブ名を取得する
		/// </summary>
		public string DriveName {
			get { return m_DriveName; }
		}                                            
		/// <summary>
		/// 監視時間(ミリ秒)を取得する
		/// </summary>
		public double WatchTimeMilliSeconds {
			get { return m_WatchTimeMilliSeconds; }
		}                                     
		/// <summary>
		/// 最少負荷率を取得する
		/// </summary>
		public float MinimumBusyPercent {
			get { return m_MinimumBusyPercent; }
		}                                         
		/// <summary>
		/// 最大負荷率を取得する
		/// </summary>
		public float MaximumBusyPercent {
			get { return m_MaximumBusyPercent; }
		}                                         
		/// <summary>
		/// 平均負荷率を取得する
		/// </summary>
		public double AverageBusyPercent {
			get {
				// No watch time means nothing has been measured, so 0 is reported instead of
				// dividing by zero.
				if (m_WatchTimeMilliSeconds == 0) {
					return 0;
				} else {
					// The mean is the busy total per watched millisecond: 90000 over 1500 ms gives
					// 60.
					return m_TotalBusyPercent / m_WatchTimeMilliSeconds;
				}
			}
		}                                             
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inStatisticsSumType">統計情報サマリー種別コード</param>
		/// <param name="inTBLStatisticsMonitor_DiskBusy">DISK負荷率監視中の統計情報テーブルクラス</param>
		/// <param name="inStatisticsTimeZoneMinutes">タイムゾーン(分)</param>
		public TBLStatisticsSum_DiskBusy(	StatisticsSumTypeCode				inStatisticsSumType,
											TBLStatisticsMonitor_DiskBusy		inTBLStatisticsMonitor_DiskBusy,
											int									inStatisticsTimeZoneMinutes )
											: base( inStatisticsSumType, inTBLStatisticsMonitor_DiskBusy, inStatisticsTimeZoneMinutes ) {

			// Every field, including minimum and maximum, comes from the first record, so later
			// comparisons in Add start from measured values.
			m_DriveName				= inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.DriveName;
			m_WatchTimeMilliSeconds	= inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.WatchMilliSeconds;
			m_MinimumBusyPercent	= inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Min;
			m_MaximumBusyPercent	= inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Max;
			m_TotalBusyPercent		= inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Total;
		}
		/// <summary>
		/// 統計サマリデータを追加する
		/// </summary>
		/// <param name="inTBLStatisticsMonitor_DiskBusy">統計情報サマリ対象</param>
		public void Add( TBLStatisticsMonitor_DiskBusy inTBLStatisticsMonitor_DiskBusy ) {

			// Watch time and total grow together so their ratio in AverageBusyPercent covers all
			// merged records.
			m_WatchTimeMilliSeconds += inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.WatchMilliSeconds;
			// A strictly lower incoming minimum replaces the current one; equal values leave it
			// unchanged.
			if( m_MinimumBusyPercent > inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Min ) {
				m_MinimumBusyPercent = inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Min;
			}
			// A strictly higher incoming maximum replaces the current one: 70 against 55 becomes
			// 70.
			if( m_MaximumBusyPercent < inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Max ) {
				m_MaximumBusyPercent = inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Max;
			}
			// Totals are added rather than averaged, leaving the division to AverageBusyPercent.
			m_TotalBusyPercent += inTBLStatisticsMonitor_DiskBusy.MNTDiskBusy.BusyPercent_Total;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inJxxConst">テーブル定数</param>
		/// <param name="inSqlReader">SqlDataReaderオブジェクト</param>
		public TBLStatisticsSum_DiskBusy( JxxConst inJxxConst, System.Data.SqlClient.SqlDataReader inSqlReader )
			: base( inJxxConst, inSqlReader ) {
			// 統計情報らしいバイナリデータを分解
			var stringTable			= new BSTRX( StatisticsData, BSTRX.StringStyle.Base64 );
			// Slots 0 to 4 follow the order GetStatisticsData writes. StatisticsData is available
			// here because the base constructor has already read the row.
			m_DriveName				= stringTable[ 0 ];
			m_WatchTimeMilliSeconds	= double.Parse( stringTable[ 1 ] );
			m_MinimumBusyPercent	= float.Parse(  stringTable[ 2 ] );
			m_MaximumBusyPercent	= float.Parse(  stringTable[ 3 ] );
			m_TotalBusyPercent		= double.Parse( stringTable[ 4 ] );
		}
		/// <summary>
		/// DBをupdateする為の統計情報らしいバイナリデータを作成する
		/// </summary>
		protected override void GetStatisticsData() {
			// Five slots, matching the five fields. Any change must be mirrored in the decoding
			// constructor's indices and parse types.
			var stringTable = new BSTRX( 5 );
			stringTable[ 0 ] = this.m_DriveName;
			stringTable[ 1 ] = this.m_WatchTimeMilliSeconds.ToString();
			stringTable[ 2 ] = this.m_MinimumBusyPercent.ToString();
			stringTable[ 3 ] = this.m_MaximumBusyPercent.ToString();
			stringTable[ 4 ] = this.m_TotalBusyPercent.ToString();
			this.StatisticsData = stringTable.Base64Extension;
		}
		/// <summary>
		/// 独自並び項目を取得する。(絞込み用)
		/// </summary>
		/// <returns>Jxx401</returns>
		public override int GetJxx401() {
			// The filter key is shared with TBLMonitorStatus_DiskBusy through its SortKey2.
			return TBLMonitorStatus_DiskBusy.SortKey2;
		}
		/// <summary>
		/// 独自並び項目を取得する。(表示用)
		/// </summary>
		/// <returns>Jxx405</returns>
		public override string GetJxx405() {
			// The drive name is hex-encoded through TBLMonitorStatus_DiskBusy.GetKeyHex to form
			// the display sort key.
			return TBLMonitorStatus_DiskBusy.GetKeyHex( this.DriveName );
		}
		/// <summary>
		/// 独自ソートキーからインスタンスを特定する情報を取り出す。
		/// </summary>
		/// <param name="inJxx404">管理番号</param>
		/// <param name="inJxx405">独自ソートキー文字列</param>
		/// <param name="outDriveName">ドライブ名</param>
		public static void DecodeInstanceSortKey( string inJxx404, string inJxx405, out string outDriveName ) {
			// The drive name is recovered from the hex key with ConvertMethod.HexString2String.
			outDriveName = ConvertMethod.HexString2String( inJxx405 );
		}
	}
}
