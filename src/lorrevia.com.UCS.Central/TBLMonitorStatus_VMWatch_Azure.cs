using System;
using System.Data.SqlClient;
using lorrevia.com;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// テーブルＴ３１のＤＢ接続インスタンスです。
	/// VM監視（Azure）お正規化データのクラスです。
	/// </summary>
	/// <remarks>
	/// 2.2.0 (2016/01/21) クラス設計初版
	/// </remarks>
	public class TBLMonitorStatus_VMWatch_Azure : TBLMonitorStatus {
		//
		// プロパティ変数
		//
		private string		m_StatusString;	//ステータス文字列
		/// <summary>
		/// ステータス文字列の値を返します。
		/// </summary>
		public string StatusString {
			get {return(m_StatusString);}
			set {m_StatusString = value;}
		}
		//
		// コンストラクタ
		//   ・VM監視（Azure）お正規化クラスのインスタンスを作ります。
		//   ・引数は、ＮＯＤＥＩＤ、監視対象Identifier
		//
		/// <summary>
		/// VM監視（Azure）お正規化クラスのインスタンスを生成します。
		/// </summary>
		/// <param name="inNodeID">ＮＯＤＥＩＤ</param>
		/// <param name="inNodeInstanceID">監視対象Identifier</param>
		public TBLMonitorStatus_VMWatch_Azure(string inNodeID, string inNodeInstanceID) : base(inNodeID, inNodeInstanceID, MonitorTypeCode.VMWatch_Azure) {
			SetMonitorKeyAndData();																	//モニタキー更新メソッド
			SetCallBack(new CallBackMethod(GetMonitorKeyAndData));	//コールバックメソッド
		}
        /// <summary>
        /// NODE状態正規化テーブル行読み込みで、VM監視（Azure）お正規化クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="inSqlReader">SQLデータリーダー</param>
        public TBLMonitorStatus_VMWatch_Azure(SqlDataReader inSqlReader) : base(inSqlReader) {
			SetMonitorKeyAndData();																	//モニタキー更新メソッド
			SetCallBack(new CallBackMethod(GetMonitorKeyAndData));	//コールバックメソッド
        }
		//
		//    モニタキー更新メソッド
		//    Base64変換するためのモニタキーを正規化して、Byte配列のクラス変数に設定します。
		//
		private void SetMonitorKeyAndData() {
			//
			if(MonitorData.Length == 0) {
				// The status is the only value. An empty MonitorData gives an empty status, and
				// MonitorKey is never read.
				m_StatusString = string.Empty;
				return;					//メソッド終了
			}
			//
			//モニタキーは以下
			//
			//	無し
			//
			//モニタデータは以下
			//
			//	「ステータス」
			//
			BSTRX v_DataBSTRX = new BSTRX(MonitorData, BSTRX.StringStyle.BSTR);		//Base64エンコード変換クラス
			m_StatusString = v_DataBSTRX[0];
		}
		//
		// データベース処理の送受信用メソッド
		// データベース更新クラスが規定しているメソッド
		//
		// デリゲートに登録する処理内容のメソッド
		//   ・クラス変数に登録している値をモニタキーとモニタデータに設定する
		//
		private void GetMonitorKeyAndData() {
			// The key is always written empty; the status is the single item in MonitorData.
			MonitorKey = string.Empty;
			BSTRX v_DataBSTRX = new BSTRX(1);		//Base64エンコード変換クラス
			v_DataBSTRX[0] = m_StatusString;		//ステータス文字列
			MonitorData = v_DataBSTRX.Base64Extension;				//モニタデータ
		}
		//
		// データベース更新クラスが規定しているメソッド
		//   ・ソートキー２(グループログ種別コード順)を返却
		//
		// グループログ種別コード(MonitorTypeCode)ごとにユニークな値を付加する。
		/// <summary>
		///  データベース更新クラスが規定しているメソッド
		///    ・ソートキー２(グループログ種別コード順)を返却
		/// </summary>
        /// <returns>ソートキー２の値</returns>
		protected override int GetSortKey2() {
			// Each monitor type uses its own value: 4000 for AzureInstance, 4100 for Azure VM
			// watch and 4200 for Amazon VM watch.
			return(4100);
		}
		/// <summary>
		/// データベース更新クラスが規定しているメソッド
		///    ・ソートキー３の文字列を返却
		/// </summary>
        /// <returns>ソートキー３の文字列</returns>
		protected override string GetSortKey3() {
			// Every row of this type returns the same empty third key.
			return(String.Empty);
		}
	}
}
