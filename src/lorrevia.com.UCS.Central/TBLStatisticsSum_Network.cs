/*
 * Builds a running summary of network traffic for one NIC, with separate figures for receive and
 * send. Each direction keeps a minimum and maximum of the per-second samples, plus a summed total
 * that is divided by the summed watch minutes to get an average. A summary is seeded from a first
 * monitor record and widened by Add. It can also be rebuilt from a database row, where eight
 * fields are stored in the Base64 string table that GetStatisticsData writes. The NIC name is
 * hex-encoded into the display sort key.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;
namespace lorrevia.com.UCS.Central {
	/// <summary>
	/// ネットワーク負荷率統計情報サマリークラス
	/// </summary>
	public class TBLStatisticsSum_Network : TBLStatisticsSum {
		/// <summary>
		/// NIC名
		/// </summary>
		private string			m_NICName;                  
		/// <summary>
		/// 監視時間(分)
		/// </summary>
		private double			m_WatchMinutes;             
		/// <summary>
		/// 受信の最少バイト数/秒数
		/// </summary>
		private float			m_MinimumReceiveBytesPerSec;
																                
		/// <summary>
		/// 受信の最大バイト数/秒数
		/// </summary>
		private float			m_MaximumReceiveBytesPerSec;
																                
		/// <summary>
		/// 受信のバイト数/秒数合計
		/// </summary>
		private double			m_TotalReceiveBytesPerSec;
																                
		/// <summary>
		/// 送信の最少バイト数/秒数
		/// </summary>
		private float			m_MinimumSentBytesPerSec;
																                
		/// <summary>
		/// 送信の最大バイト数/秒数
		/// </summary>
		private float			m_MaximumSentBytesPerSec;
																                
		/// <summary>
		/// 送信のバイト数/秒数合計
		/// </summary>
		private double			m_TotalSentBytesPerSec;
																                
		/// <summary>
		/// NIC名を取得する
		/// </summary>
		public string NICName {
			get { return m_NICName; }
		}                    
		/// <summary>
		/// 監視時間(分)を取得する
		/// </summary>
		public double WatchMinutes {
			get { return m_WatchMinutes; }
		}               
		/// <summary>
		/// // 受信の最少バイト数/秒数を取得する
		/// </summary>
		public float MinimumReceiveBytesPerSec {
			get { return m_MinimumReceiveBytesPerSec; }
		}  
		/// <summary>
		/// // 受信の最大バイト数/秒数を取得する
		/// </summary>
		public float MaximumReceiveBytesPerSec {
			get { return m_MaximumReceiveBytesPerSec; }
		}  
		/// <summary>
		/// // 受信のバイト数/秒数合計を取得する
		/// </summary>
		public double TotalReceiveBytesPerSec {
			get { return m_TotalReceiveBytesPerSec; }
		}  
		/// <summary>
		/// // 受信の平均バイト数/秒数を取得する
		/// </summary>
		public double AverageReceiveBytesPerSec {
			get {
				// With no watch minutes there is nothing to average, so 0 is returned instead of
				// dividing by zero.
				if( m_WatchMinutes == 0 ) {
					return 0;
				} else {
					// The receive total is divided by the summed minutes: a total of 6000 over 10
					// minutes gives 600.
					return m_TotalReceiveBytesPerSec / m_WatchMinutes;
				}
			}
		}  
		/// <summary>
		/// // 送信の最少バイト数/秒数を取得する
		/// </summary>
		public float MinimumSentBytesPerSec {
			get { return m_MinimumSentBytesPerSec; }
		}     
		/// <summary>
		/// // 送信の最大バイト数/秒数を取得する
		/// </summary>
		public float MaximumSentBytesPerSec {
			get { return m_MaximumSentBytesPerSec; }
		}     
		/// <summary>
		/// // 送信のバイト数/秒数合計を取得する
		/// </summary>
		public double TotalSentBytesPerSec {
			get { return m_TotalSentBytesPerSec; }
		}     
		/// <summary>
		/// 送信の平均バイト数/秒数を取得する
		/// </summary>
		public double AverageSentBytesPerSec {
			get {
				// Same zero guard as the receive average, applied to the send side.
				if( m_WatchMinutes == 0 ) {
					return 0;
				} else {
					// The send total is divided by the same summed minutes as the receive total.
					return m_TotalSentBytesPerSec / m_WatchMinutes;
				}
			}
		}     
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inStatisticsSumType">統計情報サマリー種別コード</param>
		/// <param name="inTBLStatisticsMonitor_Network">ネットワーク負荷率監視中の統計情報テーブルクラス</param>
		/// <param name="inStatisticsTimeZoneMinutes">タイムゾーン(分)</param>
		public TBLStatisticsSum_Network(	StatisticsSumTypeCode			inStatisticsSumType,
											TBLStatisticsMonitor_Network	inTBLStatisticsMonitor_Network,
											int								inStatisticsTimeZoneMinutes )
											: base( inStatisticsSumType, inTBLStatisticsMonitor_Network, inStatisticsTimeZoneMinutes ) {

			// The name and watch minutes come straight from the first record.
			m_NICName					= inTBLStatisticsMonitor_Network.MNTNetwork.NICName;
			m_WatchMinutes				= inTBLStatisticsMonitor_Network.MNTNetwork.WatchMinutes;
			// The minimum and maximum are both seeded from the single per-second sample, while the
			// total comes from the record's separate accumulated figure.
			m_MinimumReceiveBytesPerSec	= inTBLStatisticsMonitor_Network.MNTNetwork.ReceivedBytesPerSec;
			m_MaximumReceiveBytesPerSec	= inTBLStatisticsMonitor_Network.MNTNetwork.ReceivedBytesPerSec;
			m_TotalReceiveBytesPerSec	= inTBLStatisticsMonitor_Network.MNTNetwork.TotalReceivedBytesPerSec;
			// The send side is seeded the same way as the receive side: one sample supplies both
			// extremes.
			m_MinimumSentBytesPerSec	= inTBLStatisticsMonitor_Network.MNTNetwork.SentBytesPerSec;
			m_MaximumSentBytesPerSec	= inTBLStatisticsMonitor_Network.MNTNetwork.SentBytesPerSec;
			m_TotalSentBytesPerSec		= inTBLStatisticsMonitor_Network.MNTNetwork.TotalSentBytesPerSec;
		}
		/// <summary>
		/// 統計サマリデータを追加する
		/// </summary>
		/// <param name="inTBLStatisticsMonitor_Network">統計情報サマリ対象</param>
		public void Add( TBLStatisticsMonitor_Network inTBLStatisticsMonitor_Network ) {
			// Summed minutes form the divisor for both averages, so they must grow alongside both
			// totals.
			m_WatchMinutes				+= inTBLStatisticsMonitor_Network.MNTNetwork.WatchMinutes;

			// The extremes compare per-second samples: a current receive minimum of 500 against an
			// incoming 300 becomes 300.
			if( m_MinimumReceiveBytesPerSec > inTBLStatisticsMonitor_Network.MNTNetwork.ReceivedBytesPerSec ) {
				m_MinimumReceiveBytesPerSec = inTBLStatisticsMonitor_Network.MNTNetwork.ReceivedBytesPerSec;
			}
			// The receive maximum only grows with a strictly higher sample.
			if( m_MaximumReceiveBytesPerSec < inTBLStatisticsMonitor_Network.MNTNetwork.ReceivedBytesPerSec ) {
				m_MaximumReceiveBytesPerSec = inTBLStatisticsMonitor_Network.MNTNetwork.ReceivedBytesPerSec;
			}
			// The total adds the record's accumulated figure, not its per-second sample.
			m_TotalReceiveBytesPerSec	+= inTBLStatisticsMonitor_Network.MNTNetwork.TotalReceivedBytesPerSec;

			// The send extremes follow the same rules as receive, using SentBytesPerSec.
			if( m_MinimumSentBytesPerSec > inTBLStatisticsMonitor_Network.MNTNetwork.SentBytesPerSec ) {
				m_MinimumSentBytesPerSec = inTBLStatisticsMonitor_Network.MNTNetwork.SentBytesPerSec;
			}
			if( m_MaximumSentBytesPerSec < inTBLStatisticsMonitor_Network.MNTNetwork.SentBytesPerSec ) {
				m_MaximumSentBytesPerSec = inTBLStatisticsMonitor_Network.MNTNetwork.SentBytesPerSec;
			}
			// The send total is accumulated independently of the receive total, sharing only the
			// minutes divisor.
			m_TotalSentBytesPerSec		+= inTBLStatisticsMonitor_Network.MNTNetwork.TotalSentBytesPerSec;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inJxxConst">テーブル定数</param>
		/// <param name="inSqlReader">SqlDataReaderオブジェクト</param>
		public TBLStatisticsSum_Network( JxxConst inJxxConst, System.Data.SqlClient.SqlDataReader inSqlReader )
			: base( inJxxConst, inSqlReader ) {
			// 統計情報らしいバイナリデータを分解
			var stringTable				= new BSTRX( StatisticsData, BSTRX.StringStyle.Base64 );
			// Slots 0 to 7 must follow GetStatisticsData's order: name, minutes, then receive min,
			// max and total, then send min, max and total. StatisticsData is read after the base
			// constructor.
			m_NICName					= stringTable[ 0 ];
			// Minutes and totals are parsed as double and the extremes as float, matching the
			// field types.
			m_WatchMinutes				= double.Parse( stringTable[ 1 ] );
			m_MinimumReceiveBytesPerSec	= float.Parse(  stringTable[ 2 ] );
			m_MaximumReceiveBytesPerSec	= float.Parse(  stringTable[ 3 ] );
			m_TotalReceiveBytesPerSec	= double.Parse( stringTable[ 4 ] );
			m_MinimumSentBytesPerSec	= float.Parse(  stringTable[ 5 ] );
			m_MaximumSentBytesPerSec	= float.Parse(  stringTable[ 6 ] );
			m_TotalSentBytesPerSec		= double.Parse( stringTable[ 7 ] );
		}
		/// <summary>
		/// DBをupdateする為の統計情報らしいバイナリデータを作成する
		/// </summary>
		protected override void GetStatisticsData() {
			// Eight slots. Inserting a field shifts every later index in the decoding constructor.
			var stringTable = new BSTRX( 8 );
			stringTable[ 0 ] = this.m_NICName;
			stringTable[ 1 ] = this.m_WatchMinutes.ToString();
			stringTable[ 2 ] = this.m_MinimumReceiveBytesPerSec.ToString();
			stringTable[ 3 ] = this.m_MaximumReceiveBytesPerSec.ToString();
			stringTable[ 4 ] = this.m_TotalReceiveBytesPerSec.ToString();
			stringTable[ 5 ] = this.m_MinimumSentBytesPerSec.ToString();
			stringTable[ 6 ] = this.m_MaximumSentBytesPerSec.ToString();
			stringTable[ 7 ] = this.m_TotalSentBytesPerSec.ToString();
			this.StatisticsData = stringTable.Base64Extension;
		}
		/// <summary>
		/// 独自並び項目を取得する。(絞込み用)
		/// </summary>
		/// <returns>Jxx401</returns>
		public override int GetJxx401() {
			// The filter key here is a fixed literal rather than a SortKey2 taken from a monitor
			// status class.
			return 3900;
		}
		/// <summary>
		/// 独自並び項目を取得する。(表示用)
		/// </summary>
		/// <returns>Jxx405</returns>
		public override string GetJxx405() {
			// The NIC name is hex-encoded with ConvertMethod.String2HexString for the display sort
			// key.
			return ConvertMethod.String2HexString( this.NICName );
		}
		/// <summary>
		/// 独自ソートキーからインスタンスを特定する情報を取り出す。
		/// </summary>
		/// <param name="inJxx404">管理番号</param>
		/// <param name="inJxx405">独自ソートキー文字列</param>
		/// <param name="outNICName">NIC名</param>
		public static void DecodeInstanceSortKey( string inJxx404, string inJxx405, out string outNICName ) {
			// HexString2String reverses GetJxx405's encoding to yield the NIC name.
			outNICName = ConvertMethod.HexString2String( inJxx405 );
		}
	}
}
