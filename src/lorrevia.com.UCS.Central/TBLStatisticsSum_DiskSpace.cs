/*
 * Builds a running summary of disk space usage for one drive. Unlike the busy-rate summaries, it
 * counts watches rather than time, and it derives percentages from byte figures. Three helpers
 * turn a monitor record's capacity and free-space values into a weighted total, a minimum and a
 * maximum. The first constructor and Add both use these helpers, so a seeded summary and a merged
 * one are computed the same way. GetStatisticsData and the reader constructor store and restore
 * the five fields in one fixed slot order.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;
namespace lorrevia.com.UCS.Central {
	/// <summary>
	/// DISK使用率統計情報サマリークラス
	/// </summary>
	public class TBLStatisticsSum_DiskSpace : TBLStatisticsSum {
		/// <summary>
		/// ドライブ名
		/// </summary>
		private string			m_DriveName;											
		/// <summary>
		/// 監視回数
		/// </summary>
		private int				m_WatchCount;											
		/// <summary>
		/// 最少使用率
		/// </summary>
		private float			m_MinimumUsedPercent;									
		/// <summary>
		/// 最大使用率
		/// </summary>
		private float			m_MaximumUsedPercent;									
		/// <summary>
		/// 使用率合計
		/// </summary>
		private double			m_TotalUsedPercent;										
		/// <summary>
		/// ドライブ名を取得する
		/// </summary>
		public string DriveName {
			get { return m_DriveName; }
		}                                            
		/// <summary>
		/// 監視回数を取得する
		/// </summary>
		public int WatchCount {
			get { return m_WatchCount; }
		}                                            
		/// <summary>
		/// 最少使用率を取得する
		/// </summary>
		public float MinimumUsedPercent {
			get { return m_MinimumUsedPercent; }
		}                                         
		/// <summary>
		/// 最大使用率を取得する
		/// </summary>
		public float MaximumUsedPercent {
			get { return m_MaximumUsedPercent; }
		}                                         
		/// <summary>
		/// 平均使用率を取得する
		/// </summary>
		public double AverageUsedPercent {
			get {
				// The total holds each record's average percent multiplied by its watch count, so
				// dividing by the summed count gives a count-weighted mean: 300 over 4 watches is
				// 75.
				return m_TotalUsedPercent / m_WatchCount;
			}
		}                                             
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inStatisticsSumType">統計情報サマリー種別コード</param>
		/// <param name="inTBLStatisticsMonitor_DiskSpace">DISK使用率監視中の統計情報テーブルクラス</param>
		/// <param name="inStatisticsTimeZoneMinutes">タイムゾーン(分)</param>
		public TBLStatisticsSum_DiskSpace(	StatisticsSumTypeCode				inStatisticsSumType,
											TBLStatisticsMonitor_DiskSpace		inTBLStatisticsMonitor_DiskSpace,
											int									inStatisticsTimeZoneMinutes )
											: base( inStatisticsSumType, inTBLStatisticsMonitor_DiskSpace, inStatisticsTimeZoneMinutes ) {

			// The name and count are copied, but total, minimum and maximum are computed from byte
			// figures by the helpers below.
			m_DriveName				= inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace.DriveName;
			m_WatchCount			= inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace.WatchCount;
			m_TotalUsedPercent		= GetUsePercent_Total( inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace );
			m_MinimumUsedPercent	= GetUsePercent_Min( inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace );
			m_MaximumUsedPercent	= GetUsePercent_Max( inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace );
		}

		/// <summary>
		/// 監視回数の平均的な使用率を取得する
		/// </summary>
		/// <param name="inMNTDiskSpace">DISK使用率監視情報クラス</param>
		/// <returns>%</returns>
		private double GetUsePercent_Total( MNTDiskSpace inMNTDiskSpace ) {
			// The average usage is weighted by the watch count so totals from different records
			// can be summed. For capacity 200, free 50 and count 4, this gives 150 × 100 × 4 / 200
			// = 300. The 100d literal makes the arithmetic double before the division.
			return ( inMNTDiskSpace.CapacityBytes_Average - inMNTDiskSpace.FreeSpaceBytes_Average ) * 100d * inMNTDiskSpace.WatchCount / inMNTDiskSpace.CapacityBytes_Average;
		}
		/// <summary>
		/// 監視回数の最大の空き容量から求めた最少の使用率を取得する
		/// </summary>
		/// <param name="inMNTDiskSpace">DISK使用率監視情報クラス</param>
		/// <returns>%</returns>
		private float GetUsePercent_Min( MNTDiskSpace inMNTDiskSpace ) {
			// The largest free space against the largest capacity gives the lowest usage: capacity
			// 1000 and free 600 is 40%.
			return (float)( (inMNTDiskSpace.CapacityBytes_Max - inMNTDiskSpace.FreeSpaceBytes_Max) * 100d / inMNTDiskSpace.CapacityBytes_Max );
		}
		/// <summary>
		/// 監視回数の最小の空き容量から求めた最大の使用率を取得する
		/// </summary>
		/// <param name="inMNTDiskSpace">DISK使用率監視情報クラス</param>
		/// <returns>%</returns>
		private float GetUsePercent_Max( MNTDiskSpace inMNTDiskSpace ) {
			// The smallest free space against the smallest capacity gives the highest usage:
			// capacity 1000 and free 100 is 90%.
			return (float)( ( inMNTDiskSpace.CapacityBytes_Min - inMNTDiskSpace.FreeSpaceBytes_Min ) * 100d / inMNTDiskSpace.CapacityBytes_Min );
		}

		/// <summary>
		/// 統計サマリデータを追加する
		/// </summary>
		/// <param name="inTBLStatisticsMonitor_DiskSpace">統計情報サマリ対象</param>
		public void Add( TBLStatisticsMonitor_DiskSpace inTBLStatisticsMonitor_DiskSpace ) {

			// The count and the weighted total are both summed, keeping AverageUsedPercent a
			// count-weighted mean over all merged records.
			m_WatchCount		+= inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace.WatchCount;

			m_TotalUsedPercent	+= GetUsePercent_Total( inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace );
			// The same local first holds the minimum candidate and is then reused for the maximum
			// candidate.
			float used			= GetUsePercent_Min( inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace );
			// The minimum only shrinks: a current 40 against an incoming 35 becomes 35.
			if( m_MinimumUsedPercent > used ) {
				m_MinimumUsedPercent = used;
			}
			used				= GetUsePercent_Max( inTBLStatisticsMonitor_DiskSpace.MNTDiskSpace );
			// The maximum only grows: a current 90 against an incoming 85 is kept.
			if( m_MaximumUsedPercent < used ) {
				m_MaximumUsedPercent = used;
			}
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inJxxConst">テーブル定数</param>
		/// <param name="inSqlReader">SqlReaderオブジェクト</param> 
		public TBLStatisticsSum_DiskSpace( JxxConst inJxxConst, System.Data.SqlClient.SqlDataReader inSqlReader )
			:base( inJxxConst, inSqlReader ) {
			// 統計情報らしいバイナリデータを分解
			var stringTable			= new BSTRX( StatisticsData, BSTRX.StringStyle.Base64 );
			// Slots 0 to 4 follow GetStatisticsData's order. StatisticsData is read after the base
			// constructor has processed the reader.
			m_DriveName				= stringTable[ 0 ];
			// Slot 1 is an integer count here, so it is parsed with int.Parse rather than
			// double.Parse.
			m_WatchCount			= int.Parse(   stringTable[ 1 ] );
			m_MinimumUsedPercent	= float.Parse( stringTable[ 2 ] );
			m_MaximumUsedPercent	= float.Parse( stringTable[ 3 ] );
			m_TotalUsedPercent		= double.Parse(stringTable[ 4 ] );
		}
		/// <summary>
		/// DBをupdateする為の統計情報らしいバイナリデータを作成する
		/// </summary>
		protected override void GetStatisticsData() {
			// Five slots. The weighted total goes last, matching the decoding constructor.
			var stringTable = new BSTRX( 5 );
			stringTable[ 0 ] = this.m_DriveName;
			stringTable[ 1 ] = this.m_WatchCount.ToString();
			stringTable[ 2 ] = this.m_MinimumUsedPercent.ToString();
			stringTable[ 3 ] = this.m_MaximumUsedPercent.ToString();
			stringTable[ 4 ] = this.m_TotalUsedPercent.ToString();
			this.StatisticsData = stringTable.Base64Extension;
		}
		/// <summary>
		/// 独自並び項目を取得する。(絞込み用)
		/// </summary>
		/// <returns>Jxx401</returns>
		public override int GetJxx401() {
			// The filter key is TBLMonitorStatus_DiskSpace's SortKey2.
			return TBLMonitorStatus_DiskSpace.SortKey2;
		}
		/// <summary>
		/// 独自並び項目を取得する。(表示用)
		/// </summary>
		/// <returns>Jxx405</returns>
		public override string GetJxx405() {
			// The drive name is hex-encoded through TBLMonitorStatus_DiskSpace.GetKeyHex for the
			// display sort key.
			return TBLMonitorStatus_DiskSpace.GetKeyHex( this.DriveName );
		}
		/// <summary>
		/// 独自ソートキーからインスタンスを特定する情報を取り出す。
		/// </summary>
		/// <param name="inJxx404">管理番号</param>
		/// <param name="inJxx405">独自ソートキー文字列</param>
		/// <param name="outDriveName">ドライブ名</param>
		public static void DecodeInstanceSortKey( string inJxx404, string inJxx405, out string outDriveName ) {
			// ConvertMethod.HexString2String turns the hex key back into the drive name.
			outDriveName = ConvertMethod.HexString2String( inJxx405 );
		}
	}
}
