/*
 * Keeps one HTTP monitoring status as typed fields and converts them to and from the base class's
 * MonitorKey and MonitorData strings, both packed with BSTRX. Each constructor runs the base
 * constructor, parses the key and data into fields with SetMonitorKeyAndData, and then registers
 * GetMonitorKeyAndData as the callback that rebuilds both strings from the fields. Reading accepts
 * two layouts: a one-item key holding the internal endpoint, or a two-item key whose second item
 * is the display endpoint. Writing always produces the two-item layout. Rows sort by the fixed
 * value 3100 and then by the display endpoint.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// テーブルＴ３１のＤＢ接続インスタンスです。
	/// ＧＯ監視（Http）お正規化データのクラスです。
	/// </summary>
	/// <remarks>
	/// 2.1.0 (2015/10/16) クラス設計初版
	/// </remarks>
	public class TBLMonitorStatus_Http : TBLMonitorStatus {
		// プロパティ変数
		private string		m_ForUseEndpoint;	//内部処理で使用するエンドポイント名
		private string		m_ForDisplayEndpoint;	//ユーザに表示するエンドポイント名
		/// <summary>
		/// The counts are parsed with Int32.Parse, so non-numeric or out-of-range text in the data
		/// makes construction throw.
		/// </summary>
		private int			m_SuccessCount;	//累積成功カウント
		private int			m_FailureCount;	//累積失敗カウント
		/// <summary>
		/// This class only stores and round-trips the three response times; nothing here computes
		/// or checks them.
		/// </summary>
		private long		m_MinimumResponseTimeMilliSeconds;	//Http応答時間(ミリ秒)の最小時間
		private long		m_MaximumResponseTimeMilliSeconds;	//Http応答時間(ミリ秒)の最大時間
		private long		m_AverageResponseTimeMilliSeconds;	//Http応答時間(ミリ秒)の平均時間
//
		#region プロパティ
		/// <summary>
		/// 内部処理で使用するエンドポイント名の値を返します。
		/// </summary>
		public string ForUseEndpoint
		{
			get { return m_ForUseEndpoint; }
			set {m_ForUseEndpoint = value;}
		}
		/// <summary>
		/// ユーザに表示するエンドポイント名の値を返します。
		/// </summary>
		public string ForDisplayEndpoint
		{
			get { return m_ForDisplayEndpoint; }
			set {m_ForDisplayEndpoint = value;}
		}
		/// <summary>
		/// 累積成功カウントの値を返します。
		/// </summary>
		public int SuccessCount
		{
			get { return m_SuccessCount; }
			set {m_SuccessCount = value;}
		}
		/// <summary>
		/// 累積失敗カウントの値を返します。
		/// </summary>
		public int FailCount
		{
			get { return m_FailureCount; }
			set {m_FailureCount = value;}
		}
		/// <summary>
		/// Http応答時間(ミリ秒)の最小時間の値を返します。
		/// </summary>
		public long MinimumResponseTimeMilliSeconds
		{
			get { return m_MinimumResponseTimeMilliSeconds; }
			set {m_MinimumResponseTimeMilliSeconds = value;}
		}
		/// <summary>
		/// Http応答時間(ミリ秒)の最大時間の値を返します。
		/// </summary>
		public long MaximumResponseTimeMilliSeconds
		{
			get { return m_MaximumResponseTimeMilliSeconds; }
			set {m_MaximumResponseTimeMilliSeconds = value;}
		}
		/// <summary>
		/// Http応答時間(ミリ秒)の平均時間の値を返します。
		/// </summary>
		public long AverageResponseTimeMilliSeconds
		{
			get { return m_AverageResponseTimeMilliSeconds; }
			set {m_AverageResponseTimeMilliSeconds = value;}
		}
		#endregion
		//
		// コンストラクタ
		//   ・ＧＯ監視（Http）お正規化クラスのインスタンスを作ります。
		//   ・引数は、ＮＯＤＥＩＤとモニタインスタンス番号
		//
		/// <summary>
		/// ＧＯ監視（Http）お正規化クラスのインスタンスを生成します。
		/// </summary>
		/// <param name="inNodeID">NODEＩＤ。</param>
		/// <param name="inNodeInstanceID">モニタインスタンス番号。</param>
		public TBLMonitorStatus_Http(string inNodeID, string inNodeInstanceID) : base(inNodeID, inNodeInstanceID, MonitorTypeCode.Http) {
			// Parsing runs after the base constructor has set MonitorKey and MonitorData, and
			// before the callback is registered.
			SetMonitorKeyAndData();																	//モニタキー更新メソッド
			// Pairs the parser above with its inverse, so the fields are what get written back
			// into the key and data.
			SetCallBack(new CallBackMethod(GetMonitorKeyAndData));	//コールバックメソッド
		}
        /// <summary>
        /// NODE状態正規化テーブル行読み込みで、ＧＯ監視（Http）お正規化クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="inSqlReader">SQLデータリーダー</param>
        public TBLMonitorStatus_Http(SqlDataReader inSqlReader) : base(inSqlReader) {
			SetMonitorKeyAndData();																	//モニタキー更新メソッド
			SetCallBack(new CallBackMethod(GetMonitorKeyAndData));	//コールバックメソッド
        }
		//
		//    モニタキー更新メソッド
		//    Base64変換するためのモニタキーを正規化して、Byte配列のクラス変数に設定します。
		//
		private void SetMonitorKeyAndData() {
			//
			if(MonitorKey.Length == 0) {
				// An empty key resets every field to empty or zero, and MonitorData is not read at
				// all in this case.
				m_ForUseEndpoint = string.Empty;
				m_ForDisplayEndpoint = string.Empty;
				m_SuccessCount = 0;
				m_FailureCount = 0;
				m_MinimumResponseTimeMilliSeconds = 0;
				m_MaximumResponseTimeMilliSeconds = 0;
				m_AverageResponseTimeMilliSeconds = 0;
				return;					//メソッド終了
			}
			//
			//モニタキーは以下
			//
			//	「エンドポイントＷＷＷアドレス」
			//
			//モニタデータは以下
			//
			//	「累積成功カウント」
			//	「累積失敗カウント」
			//	「Http応答時間(ミリ秒)の最小時間」
			//	「Http応答時間(ミリ秒)の最大時間」
			//	「Http応答時間(ミリ秒)の平均時間」
			//	「内部処理で使用するエンドポイント名」
			//
			BSTRX v_InstanceBSTRX = new BSTRX(MonitorKey, BSTRX.StringStyle.BSTR);	//Base64エンコード変換クラス
			// The item count picks the layout. One item is the old layout, where the key holds the
			// internal endpoint. Any other count is read as the versioned layout, taking item 1 as
			// the display endpoint; item 0 is not checked.
			if(v_InstanceBSTRX.Items.Length == 1) {
				//要素が１つの場合は旧形式のキー
				m_ForUseEndpoint = v_InstanceBSTRX[0];	//モニタキーセット(内部処理で使用するエンドポイント名)
				// In the old layout, data item 0 is the display endpoint. In the versioned layout
				// it is the internal endpoint, so the two endpoints swap places between key and
				// data.
				BSTRX v_DataBSTRX = new BSTRX(MonitorData, BSTRX.StringStyle.BSTR);		//Base64エンコード変換クラス
				m_ForDisplayEndpoint = v_DataBSTRX[0];			//ユーザに表示するエンドポイント名
				m_SuccessCount = Int32.Parse(v_DataBSTRX[1]);	//累積成功カウント
				m_FailureCount = Int32.Parse(v_DataBSTRX[2]);	//累積失敗カウント
				// Int64.Parse throws on empty or non-numeric text, so every data item from 1 to 5
				// must hold digits.
				m_MinimumResponseTimeMilliSeconds = Int64.Parse(v_DataBSTRX[3]);	//Http応答時間(ミリ秒)の最小時間
				m_MaximumResponseTimeMilliSeconds = Int64.Parse(v_DataBSTRX[4]);	//Http応答時間(ミリ秒)の最大時間
				m_AverageResponseTimeMilliSeconds = Int64.Parse(v_DataBSTRX[5]);	//Http応答時間(ミリ秒)の平均時間
			}
			else {
				m_ForDisplayEndpoint = v_InstanceBSTRX[1];	//モニタキーセット(ユーザに表示するエンドポイント名)
				BSTRX v_DataBSTRX = new BSTRX(MonitorData, BSTRX.StringStyle.BSTR);		//Base64エンコード変換クラス
				m_ForUseEndpoint = v_DataBSTRX[0];			//内部処理で使用するエンドポイント名(Endpoint)
				m_SuccessCount = Int32.Parse(v_DataBSTRX[1]);	//累積成功カウント
				m_FailureCount = Int32.Parse(v_DataBSTRX[2]);	//累積失敗カウント
				m_MinimumResponseTimeMilliSeconds = Int64.Parse(v_DataBSTRX[3]);	//Http応答時間(ミリ秒)の最小時間
				m_MaximumResponseTimeMilliSeconds = Int64.Parse(v_DataBSTRX[4]);	//Http応答時間(ミリ秒)の最大時間
				m_AverageResponseTimeMilliSeconds = Int64.Parse(v_DataBSTRX[5]);	//Http応答時間(ミリ秒)の平均時間
			}
		}
		//
		// データベース処理の送受信用メソッド
		// データベース更新クラスが規定しているメソッド
		//
		// デリゲートに登録する処理内容のメソッド
		//   ・クラス変数に登録している値をモニタキーとモニタデータに設定する
		//
		/// <summary>
		/// バージョン固定用定数の宣言(010700)
		/// </summary>
		public static string KeyVersion_010700 {get {return("010700");} }
		//
		private void GetMonitorKeyAndData() {
			// Always writes the versioned layout: key item 0 is "010700" and item 1 is the display
			// endpoint. An old-layout record that is read and then written back comes out in the
			// new layout.
			BSTRX v_InstanceBSTRX = new BSTRX(2);	//Base64エンコード変換クラス
			v_InstanceBSTRX[0] = KeyVersion_010700;
			v_InstanceBSTRX[1] = m_ForDisplayEndpoint;	//モニタキー(ユーザに表示するエンドポイント名)
			MonitorKey = v_InstanceBSTRX.Base64Extension;			//モニタキー
			// The data indices 0 to 5 must match the order the parser reads them in, or values
			// would land in the wrong fields.
			BSTRX v_DataBSTRX = new BSTRX(6);		//Base64エンコード変換クラス
			v_DataBSTRX[0] = m_ForUseEndpoint;		//内部処理で使用するエンドポイント名(Endpoint)
			v_DataBSTRX[1] = m_SuccessCount.ToString();		//累積成功カウント
			v_DataBSTRX[2] = m_FailureCount.ToString();		//累積失敗カウント
			v_DataBSTRX[3] = m_MinimumResponseTimeMilliSeconds.ToString();		//Http応答時間(ミリ秒)の最小時間
			v_DataBSTRX[4] = m_MaximumResponseTimeMilliSeconds.ToString();		//Http応答時間(ミリ秒)の最大時間
			v_DataBSTRX[5] = m_AverageResponseTimeMilliSeconds.ToString();		//Http応答時間(ミリ秒)の平均時間
			MonitorData = v_DataBSTRX.Base64Extension;				//モニタデータ
		}
		//
		// データベース更新クラスが規定しているメソッド
		//   ・ソートキー２(グループログ種別コード順)を返却
		// グループログ種別コード(MonitorTypeCode)ごとにユニークな値を付加する。
		//
		/// <summary>
		///  データベース更新クラスが規定しているメソッド
		///    ・ソートキー２(グループログ種別コード順)を返却
		/// </summary>
        /// <returns>ソートキー２の値</returns>
		protected override int GetSortKey2() {
			// Returns the static SortKey2, so other code can read the same 3100 without an
			// instance.
			return(SortKey2);
		}
        /// <summary>
        /// ソートキー２(グループログ種別コード順)を返却
        /// </summary>
        public static int SortKey2 { get { return (3100); } }
		//
        /// <summary>
        /// データベース更新クラスが規定しているメソッド
        ///    ・ソートキー３の文字列を返却
        /// </summary>
        /// <returns>ソートキー３の文字列</returns>
        protected override string GetSortKey3() {
            // Within sort key 3100, rows are ordered by the display endpoint after ConvertMethod
            // turns it into a hex string.
            return (ConvertMethod.String2HexString(ForDisplayEndpoint));
		}
	}
}
