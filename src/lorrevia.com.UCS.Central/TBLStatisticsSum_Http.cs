/*
 * Builds a running summary of HTTP checks for one endpoint, tracking success and failure counts
 * and response times. Response times come only from successful requests. Add therefore treats the
 * summary's times as placeholders until some success has been merged, and only then compares and
 * sums them. As with the other summaries, it can be seeded from a first monitor record or rebuilt
 * from a database row. GetStatisticsData and the reader constructor share a six-slot string table.
 * The endpoint text is hex-encoded into the display sort key.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;
namespace lorrevia.com.UCS.Central {
	/// <summary>
	/// HTTP負荷率統計情報サマリークラス
	/// </summary>
	public class TBLStatisticsSum_Http : TBLStatisticsSum {
		/// <summary>
		/// URL
		/// </summary>
		private string			m_ForDisplayEndpoint;                   
		/// <summary>
		/// 成功回数
		/// </summary>
		private int				m_SuccessCount;                         
		/// <summary>
		/// 失敗回数
		/// </summary>
		private int				m_FailCount;                            
		/// <summary>
		/// 最少応答時間
		/// </summary>
		private long			m_MinimumResponseTimeMilliSeconds;      
		/// <summary>
		/// 最大応答時間
		/// </summary>
		private long			m_MaximumResponseTimeMilliSeconds;      
		/// <summary>
		/// 応答時間合計
		/// </summary>
		private long			m_TotalAverageResponseTimeMilliSeconds; 
		/// <summary>
		/// URLを取得する
		/// </summary>
		public string ForDisplayEndpoint {
			get { return m_ForDisplayEndpoint; }
		}                       
		/// <summary>
		/// 成功回数を取得する
		/// </summary>
		public int SuccessCount {
			get { return m_SuccessCount; }
		}                           
		/// <summary>
		/// 失敗回数を取得する
		/// </summary>
		public int FailCount {
			get { return m_FailCount; }
		}                              
		/// <summary>
		/// 最少応答時間を取得する
		/// </summary>
		public long MinimumResponseTimeMilliSeconds {
			get { return m_MinimumResponseTimeMilliSeconds; }
		}          
		/// <summary>
		/// 最大応答時間を取得する
		/// </summary>
		public long MaximumResponseTimeMilliSeconds {
			get { return m_MaximumResponseTimeMilliSeconds; }
		}          
		/// <summary>
		/// 平均応答時間を取得する
		/// </summary>
		public long AverageResponseTimeMilliSeconds {
			get {
				// Only successful requests carry response times, so the mean divides by the
				// success count and reports 0 when nothing has succeeded.
				if( m_SuccessCount == 0 ) {
					return 0;
				} else {
					// This is integer division on long values, so the result truncates: 2500 over
					// 3 gives 833.
					return m_TotalAverageResponseTimeMilliSeconds / m_SuccessCount;
				}
			}
		}      
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inStatisticsSumType">統計情報サマリー種別コード</param>
		/// <param name="inTBLStatisticsMonitor_Http">HTTP負荷率監視中の統計情報テーブルクラス</param>
		/// <param name="inStatisticsTimeZoneMinutes">タイムゾーン(分)</param>
		public TBLStatisticsSum_Http(	StatisticsSumTypeCode inStatisticsSumType,
										TBLStatisticsMonitor_Http inTBLStatisticsMonitor_Http,
										int inStatisticsTimeZoneMinutes )
										: base( inStatisticsSumType, inTBLStatisticsMonitor_Http, inStatisticsTimeZoneMinutes ) {

			// The first record is copied as is. If it had no successes, its time fields are
			// replaced wholesale by the first Add that brings a success.
			m_ForDisplayEndpoint				= inTBLStatisticsMonitor_Http.MNTHttp.ForDisplayEndpoint;
			m_SuccessCount						= inTBLStatisticsMonitor_Http.MNTHttp.SuccessCount;
			m_FailCount							= inTBLStatisticsMonitor_Http.MNTHttp.FailCount;
			m_MinimumResponseTimeMilliSeconds	= inTBLStatisticsMonitor_Http.MNTHttp.MinimumResponseTimeMilliSeconds;
			m_MaximumResponseTimeMilliSeconds	= inTBLStatisticsMonitor_Http.MNTHttp.MaximumResponseTimeMilliSeconds;
			m_TotalAverageResponseTimeMilliSeconds = inTBLStatisticsMonitor_Http.MNTHttp.TotalAverageResponseTimeMilliSeconds;
		}
		/// <summary>
		/// 統計サマリデータを追加する
		/// </summary>
		/// <param name="inTBLStatisticsMonitor_Http">統計情報サマリ対象</param>
		public void Add( TBLStatisticsMonitor_Http inTBLStatisticsMonitor_Http ) {

			// Each added record overwrites the endpoint, so the summary shows the most recently
			// merged value.
			m_ForDisplayEndpoint = inTBLStatisticsMonitor_Http.MNTHttp.ForDisplayEndpoint; // 常に更新
			// A record with no successes carries no usable response times and adds only to the
			// counts below.
			if( inTBLStatisticsMonitor_Http.MNTHttp.SuccessCount != 0 ) {
				// 成功回数が0でないので時間を意識して加算する、違う場合は加算しない。
				if( m_SuccessCount == 0 ) {
					// While the summary has no successes yet, its times are placeholders. The
					// incoming min, max and total therefore replace them instead of being compared
					// or added.
					m_MinimumResponseTimeMilliSeconds		= inTBLStatisticsMonitor_Http.MNTHttp.MinimumResponseTimeMilliSeconds;
					m_MaximumResponseTimeMilliSeconds		= inTBLStatisticsMonitor_Http.MNTHttp.MaximumResponseTimeMilliSeconds;
					m_TotalAverageResponseTimeMilliSeconds	= inTBLStatisticsMonitor_Http.MNTHttp.TotalAverageResponseTimeMilliSeconds;
				} else {
					// Once real times exist, they are merged: a min of 120 against 90 becomes 90,
					// a max of 800 against 650 stays 800, and the totals add.
					if( m_MinimumResponseTimeMilliSeconds > inTBLStatisticsMonitor_Http.MNTHttp.MinimumResponseTimeMilliSeconds ) {
						m_MinimumResponseTimeMilliSeconds = inTBLStatisticsMonitor_Http.MNTHttp.MinimumResponseTimeMilliSeconds;
					}
					if( m_MaximumResponseTimeMilliSeconds < inTBLStatisticsMonitor_Http.MNTHttp.MaximumResponseTimeMilliSeconds ) {
						m_MaximumResponseTimeMilliSeconds = inTBLStatisticsMonitor_Http.MNTHttp.MaximumResponseTimeMilliSeconds;
					}
					m_TotalAverageResponseTimeMilliSeconds	+= inTBLStatisticsMonitor_Http.MNTHttp.TotalAverageResponseTimeMilliSeconds;
				}
			}
			// Counts are added after the time branch because that branch checks the summary's
			// success count as it stood before this record.
			m_SuccessCount		+= inTBLStatisticsMonitor_Http.MNTHttp.SuccessCount;
			m_FailCount			+= inTBLStatisticsMonitor_Http.MNTHttp.FailCount;
		}
		/// <summary>
		///  コンストラクタ
		/// </summary>
		/// <param name="inJxxConst">テーブル定数</param>
		/// <param name="inSqlReader">SqlDataReaderオブジェクト</param>
		public TBLStatisticsSum_Http( JxxConst inJxxConst, System.Data.SqlClient.SqlDataReader inSqlReader )
			: base( inJxxConst, inSqlReader ) {
			// 統計情報らしいバイナリデータを分解
			var stringTable						= new BSTRX( StatisticsData, BSTRX.StringStyle.Base64 );
			// Slots 0 to 5 follow GetStatisticsData's order: endpoint, success count, fail count,
			// minimum, maximum, total. StatisticsData is read after the base constructor.
			m_ForDisplayEndpoint				= stringTable[ 0 ];
			m_SuccessCount						= int.Parse( stringTable[1] );
			m_FailCount							= int.Parse( stringTable[2] );
			m_MinimumResponseTimeMilliSeconds	= long.Parse( stringTable[3] );
			m_MaximumResponseTimeMilliSeconds	= long.Parse( stringTable[4] );
			m_TotalAverageResponseTimeMilliSeconds = long.Parse( stringTable[5] );
		}
		/// <summary>
		/// DBをupdateする為の統計情報らしいバイナリデータを作成する
		/// </summary>
		protected override void GetStatisticsData() {
			// Six slots, one more than the busy-rate summaries, because successes and failures are
			// stored separately.
			var stringTable = new BSTRX( 6 );
			stringTable[ 0 ] = this.m_ForDisplayEndpoint;
			stringTable[ 1 ] = this.m_SuccessCount.ToString();
			stringTable[ 2 ] = this.m_FailCount.ToString();
			stringTable[ 3 ] = this.m_MinimumResponseTimeMilliSeconds.ToString();
			stringTable[ 4 ] = this.m_MaximumResponseTimeMilliSeconds.ToString();
			stringTable[ 5 ] = this.m_TotalAverageResponseTimeMilliSeconds.ToString();
			this.StatisticsData = stringTable.Base64Extension;
		}
		/// <summary>
		/// 独自並び項目を取得する。(絞込み用)
		/// </summary>
		/// <returns>Jxx401</returns>
		public override int GetJxx401() {
			// The filter key is TBLMonitorStatus_Http's SortKey2.
			return TBLMonitorStatus_Http.SortKey2;
		}
		/// <summary>
		/// 独自並び項目を取得する。(表示用)
		/// </summary>
		/// <returns>Jxx405</returns>
		public override string GetJxx405() {
			// The endpoint is hex-encoded with ConvertMethod.String2HexString.
			// DecodeInstanceSortKey uses the matching HexString2String.
			return ConvertMethod.String2HexString( this.ForDisplayEndpoint );
		}
		/// <summary>
		/// 独自ソートキーからインスタンスを特定する情報を取り出す。
		/// </summary>
		/// <param name="inJxx404">管理番号</param>
		/// <param name="inJxx405">独自ソートキー文字列</param>
		/// <param name="outForDisplayEndpoint">表示用URL</param>
		public static void DecodeInstanceSortKey( string inJxx404, string inJxx405, out string outForDisplayEndpoint ) {
			// The endpoint text is recovered from the hex display sort key.
			outForDisplayEndpoint = ConvertMethod.HexString2String( inJxx405 );
		}
	}
}
