using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using lorrevia.com;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// テーブルＡ３１のＤＢ接続インスタンスです。
	/// NODE環境設定テーブルのクラスです。
	/// </summary>
	/// <remarks>
	/// 2.0.0 (2014/12/30) クラス設計初版
	/// </remarks>
	public class TBLNodeINIFile : TBLBaseOwner {
		#region クラス定数宣言
		/// <summary>
		/// ユニーク検索用
		/// </summary>
		private const string c_UniqueSelect = @"Select * From A31T Where A31000 = {0}";
		/// <summary>
		/// ユニーク検索用でダブルトランザクション用で行ロックする
		/// </summary>
		private const string c_UniqueSelectLock = @"Select * From A31T with (UPDLOCK) Where A31000 = {0}";
		#endregion
		#region クラス変数宣言
		/// <summary>
		/// NODEID
		/// </summary>
		private string m_NodeID;
		/// <summary>
		/// INIファイル情報
		/// </summary>
		private string[] m_INIFileStrings;
		/// <summary>
		/// 更新日時（ＧＭＴ）
		/// </summary>
		private UTCDateTime	m_UploadTime;
		/// <summary>
		/// 更新番号
		/// </summary>
		private int m_UploadNumber;
		/// <summary>
		/// 作成日時（ＧＭＴ）
		/// </summary>
		private UTCDateTime	m_CreateTime;
		/// <summary>
		/// 更新日時（ＧＭＴ）
		/// </summary>
		private UTCDateTime	m_UpdateTime;
		/// <summary>
		/// 更新回数
		/// </summary>
		private int m_UpdateCount;
		#endregion
		#region クラスメソッド
		/// <summary>
		/// 指定条件に合致するレコード群を取得する。
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBConnectOwner">ＤＢ接続インスタンス</param>
		/// <returns>テーブルＡＡのＤＢ接続オブジェクトを要素とする配列</returns>
		/// SELECT SQLの作成方法
		///		Dim	v_SelectSQL As String = "Where A31000 = 'XXXX'"
		public static TBLNodeINIFile[] GetTBLNodeINIFiles(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner) {
			return(doGetTBLNodeINIFiles(GetSQLCommand(inSelect, inUCSDBConnectOwner)));
		}
		/// <summary>
		/// 指定条件に合致するレコード群を取得する。
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBConnectOwner">ＤＢ接続インスタンス</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		/// <returns>テーブルＡＡのＤＢ接続オブジェクトを要素とする配列</returns>
		/// SELECT SQLの作成方法
		///		Dim	v_SelectSQL As String = "Where A31000 = 'XXXX'"
		public static TBLNodeINIFile[] GetTBLNodeINIFiles(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout) {
			return(doGetTBLNodeINIFiles(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout)));
		}
		/// <summary>
		/// 指定条件に合致するレコード群を取得する。
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBTransactionOwner">ＤＢトランザクションインスタンス</param>
		/// <returns>テーブルＡＡのＤＢ接続オブジェクトを要素とする配列</returns>
		/// SELECT SQLの作成方法
		///		Dim	v_SelectSQL As String = "Where A31000 = 'XXXX'"
		public static TBLNodeINIFile[] GetTBLNodeINIFiles(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner) {
			return(doGetTBLNodeINIFiles(GetSQLCommand(inSelect, inUCSDBTransactionOwner)));
		}
		/// <summary>
		/// 指定条件に合致するレコード群を取得する。
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBTransactionOwner">ＤＢトランザクションインスタンス</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		/// <returns>テーブルＡＡのＤＢ接続オブジェクトを要素とする配列</returns>
		/// SELECT SQLの作成方法
		///		Dim	v_SelectSQL As String = "Where A31000 = 'XXXX'"
		public static TBLNodeINIFile[] GetTBLNodeINIFiles(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout) {
			return(doGetTBLNodeINIFiles(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout)));
		}
		//
		private static TBLNodeINIFile[] doGetTBLNodeINIFiles(SqlCommand incmd) {
			List<TBLNodeINIFile> v_List = new List<TBLNodeINIFile>();
			// Both the command and the reader are disposed when reading ends, including when
			// ExecuteReader or a row conversion throws.
			using(incmd)
			using(SqlDataReader dr = incmd.ExecuteReader()) {
				while(dr.Read()) {
					TBLNodeINIFile v_TBLNodeINIFile = new TBLNodeINIFile(dr);
					v_List.Add(v_TBLNodeINIFile);
				}
			}
			// No matching rows gives an empty array, never null.
			return(v_List.ToArray());
		}
		//
		// ユニークキーでレコードを取得する
		// ＨＧＦ更新作業用で取得するメソッド
		//
		/// <summary>
		/// 一意キーで、テーブルＡＡのＤＢ接続インスタンスを作ります。
		/// </summary>
		/// <param name="inUCSDBConnectOwner">ＤＢ接続インスタンス</param>
		/// <param name="inPrimaryKey">一意キー</param>
		/// <returns>テーブルＡＡのＤＢ接続インスタンス</returns>
		public static TBLNodeINIFile GetTBLNodeINIFile(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey) {
			// The key is formatted through SetDBString before it is placed into the fixed WHERE
			// clause.
			return(doGetTBLNodeINIFile(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner)));
		}
		/// <summary>
		/// 一意キーで、テーブルＡＡのＤＢ接続インスタンスを作ります。
		/// </summary>
		/// <param name="inUCSDBConnectOwner">ＤＢ接続インスタンス</param>
		/// <param name="inPrimaryKey">一意キー</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		/// <returns>テーブルＡＡのＤＢ接続インスタンス</returns>
		public static TBLNodeINIFile GetTBLNodeINIFile(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout) {
			return(doGetTBLNodeINIFile(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout)));
		}
		/// <summary>
		/// 一意キーで、テーブルＡＡのＤＢ接続インスタンスを作ります。
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">ＤＢトランザクションインスタンス</param>
		/// <param name="inPrimaryKey">一意キー</param>
		/// <returns>テーブルＡＡのＤＢ接続インスタンス</returns>
		public static TBLNodeINIFile GetTBLNodeINIFile(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey) {
			return(doGetTBLNodeINIFile(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner)));
		}
		/// <summary>
		/// 一意キーで、テーブルＡＡのＤＢ接続インスタンスを作ります。
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">ＤＢトランザクションインスタンス</param>
		/// <param name="inPrimaryKey">一意キー</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		/// <returns>テーブルＡＡのＤＢ接続インスタンス</returns>
		public static TBLNodeINIFile GetTBLNodeINIFile(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout) {
			return(doGetTBLNodeINIFile(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout)));
		}
		//
		// ユニークキーでレコードを取得するが行ロックで取得するメソッド
		// ＨＧＦ更新作業用で取得するメソッド
		//
		/// <summary>
		/// 一意キーで、テーブルＡＡのＤＢ接続インスタンスを作ります。（行ロック版）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">ＤＢトランザクションインスタンス</param>
		/// <param name="inPrimaryKey">一意キー</param>
		/// <returns>テーブルＡＡのＤＢ接続インスタンス</returns>
		public static TBLNodeINIFile GetTBLNodeINIFileWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey) {
			// UPDLOCK keeps the row locked until the surrounding transaction ends, so only
			// transaction overloads exist for this query. A later Update in the same transaction
			// cannot then lose the count check to a concurrent reader.
			return(doGetTBLNodeINIFile(GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner)));
		}
		/// <summary>
		/// 一意キーで、テーブルＡＡのＤＢ接続インスタンスを作ります。（行ロック版）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">ＤＢトランザクションインスタンス</param>
		/// <param name="inPrimaryKey">一意キー</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		/// <returns>テーブルＡＡのＤＢ接続インスタンス</returns>
		public static TBLNodeINIFile GetTBLNodeINIFileWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout) {
			return(doGetTBLNodeINIFile(GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout)));
		}
		//
		private static TBLNodeINIFile doGetTBLNodeINIFile(SqlCommand incmd) {
			using(incmd)
			using(SqlDataReader sqlReader = incmd.ExecuteReader()) {
				// No match returns null, not an exception. Callers must check for null.
				if(sqlReader.HasRows == false) {
					return(null);				//NULLを返却
				}
				// Only the first row is read. The key is unique, so at most one row is expected.
				if(sqlReader.Read() == false) {
					return(null);				//NULLを返却
				}
				//
				return new TBLNodeINIFile(sqlReader);
			}
		}
		#endregion
		#region インスタンスメソッド
		/// <summary>
		/// インサートＳＱＬを実行する。<br/>
		/// トランザクションList用メソッド<br/>
		/// インサート<br/>
		/// 無条件でインサートする
		/// 更新日時（ＧＭＴ）に現在日時を設定する
		/// 更新回数に１を設定する
		/// 作成日時（ＧＭＴ）に現在日時を設定する
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner) {
			// CommandTimeout is used when no timeout is given.
			Insert(inUCSDBTransactionOwner, CommandTimeout);
		}
		/// <summary>
		/// インサートＳＱＬを実行する。<br/>
		/// トランザクションList用メソッド<br/>
		/// インサート<br/>
		/// 無条件でインサートする
		/// 更新日時（ＧＭＴ）に現在日時を設定する
		/// 更新回数に１を設定する
		/// 作成日時（ＧＭＴ）に現在日時を設定する
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout) {
			// The command uses the caller's transaction, so the insert only persists if that
			// transaction is committed.
			using(SqlCommand v_cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout)) {
				//インサートのコマンドを実行する
				int v_UpCount = v_cmd.ExecuteNonQuery();
				// Exactly one row must be inserted. Any other count throws, and no state is rolled
				// back here.
				if(v_UpCount == 1) {
					return;						//正常終了時： メソッドを終了
				}
				//
				throw(new SQLNonQueryException("Insert Error : UpCount=" + v_UpCount.ToString()));
			}
		}
		//
		//  スキーマ情報とクラス変数からＳＱＬを作る
		//
		// 更新日時（ＧＭＴ）に現在日時を設定する
		// 作成日時（ＧＭＴ）に現在日時を設定する
		private string InsertSQL() {
			m_CreateTime = UTCDateTime.NowDateTime;				//作成日時の時刻
			// Both times come from one reading of the clock, so a new row has equal create and
			// update times.
			m_UpdateTime.DateTime = m_CreateTime.DateTime;		//更新日時の時刻 次の条件で必ず登録する
			string rc =
				"insert into A31T (" +
					"A31000"	+ ",A31201"	+ ",A31202"	+ ",A31203" + ",A31901"	+ ",A31902"	+ ",A31903" +
 				") values (" +
					DBTableSQLBase.SetDBString(m_NodeID)		+ "," +	//ＮＯＤＥＩＤ
					DBTableSQLBase.SetDBString(INIFileInfo)		+ "," +	//INIファイル情報
					DBTableSQLBase.SetDBUTCDateTime(m_UploadTime)		+ "," +	//更新日時（ＧＭＴ）
					DBTableSQLBase.SetDBInt(m_UploadNumber)		+ "," +	//更新番号
					DBTableSQLBase.SetDBUTCDateTime(m_CreateTime)		+ "," +	//作成日時（ＧＭＴ）
					DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime)		+ "," +	//更新日時（ＧＭＴ）
					DBTableSQLBase.SetDBInt(m_UpdateCount)	+				//更新回数
				")";
			return(rc);
		}
		//
		/// <summary>
		/// アップデートＳＱＬを実行する。<br/>
		/// トランザクションList用メソッド<br/>
		/// アップデート<br/>
		/// 指定条件にあうデータをアップデートする<br/>
		/// 更新日時（ＧＭＴ）に現在日時を設定する<br/>
		/// 更新回数を＋１する
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner) {
			// The count held by this instance is the expected value. The update only succeeds
			// while the stored A31903 still equals what this instance last read or wrote.
			Update(inUCSDBTransactionOwner, m_UpdateCount, CommandTimeout);
		}
		/// <summary>
		/// アップデートＳＱＬを実行する。
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		/// <param name="inUpCount">更新回数 更新回数はデータの内容により条件付きとします。</param>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount) {
			Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}
		/// <summary>
		/// アップデートＳＱＬを実行する。
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		/// <param name="inUpCount">更新回数 更新回数はデータの内容により条件付きとします。</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout) {
			// These are saved before UpdateSQL advances the counter and time, so any failure can
			// restore this instance to its pre-call state.
			int no_UpdateCount = m_UpdateCount;					//エラー時のロールバック用更新回数
			// This is a copy, not a reference, so an in-place change to m_UpdateTime's DateTime
			// (as InsertSQL makes) cannot alter the saved value.
			UTCDateTime no_UpdateTime = new UTCDateTime(m_UpdateTime.DateTime);	//エラー時のロールバック用更新日時
			try {
				using(SqlCommand v_cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout)) {
					//指定行を更新を実行する
					int v_UpCount = v_cmd.ExecuteNonQuery();
					// Zero rows means the row was gone, or its A31903 no longer equals inUpCount
					// because another writer updated it first. For example, two instances both
					// read count 5; the first succeeds and stores 6; the second matches nothing,
					// throws here and goes back to 5.
					if(v_UpCount != 1) {
						m_UpdateCount = no_UpdateCount;
						m_UpdateTime = no_UpdateTime;
						throw(new SQLNonQueryException("Update Error : UpCount=" + v_UpCount.ToString()));
					}
				}
			} catch {
				// This covers failures before or during execution, including the count check
				// above. Restoring twice writes the same values, so it changes nothing.
				m_UpdateCount = no_UpdateCount;
				m_UpdateTime = no_UpdateTime;
				throw;		//上記以外の時： 例外を再発生
			}
		}
		//
		//  主キー、更新回数、クラス変数から更新用ＳＱＬを作る
		//  主キー以外の変数につけたプロパティに設定した値による更新ＳＱＬを作成
		//
		// 更新回数を＋１する
		private string UpdateSQL(int inUpCount) {
			// The counter and update time are changed before the statement runs, so the SET clause
			// carries the new values. The WHERE clause still uses inUpCount. For example, a row
			// read with A31903 = 5 is sent as SET A31903 = 6 ... WHERE A31903 = 5. If Update
			// fails, it puts both fields back.
			m_UpdateCount++;
			m_UpdateTime = UTCDateTime.NowDateTime;
			string rc =
				"UPDATE A31T SET " +
					"A31201"	+ "=" + DBTableSQLBase.SetDBString(INIFileInfo) +	//INIファイル情報
	 				"," +
					"A31202"	+ "=" + DBTableSQLBase.SetDBUTCDateTime(m_UploadTime) +	//更新日時（ＧＭＴ）
	 				"," +
					"A31203"	+ "=" + DBTableSQLBase.SetDBInt(m_UploadNumber) +	//更新番号
	 				"," +
					"A31901"	+ "=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) +	//作成日時（ＧＭＴ）
	 				"," +
					"A31902"	+ "=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) +	//更新日時（ＧＭＴ）
	 				"," +
					"A31903"	+ "=" + DBTableSQLBase.SetDBInt(m_UpdateCount) +	//更新回数
				" WHERE "	+
					"A31000"	+ " = " + DBTableSQLBase.SetDBString(m_NodeID)			//ＮＯＤＥＩＤ
					+ " and   " +
					"A31903"	+ " = " + DBTableSQLBase.SetDBInt(inUpCount);			//更新回数
			return(rc);
		}
		//
		//  ＮＯＤＥＩＤ、更新回数、クラス変数から指定行削除用ＳＱＬを作る
		//  主キー以外の変数につけたプロパティに設定した値を条件に行削除ＳＱＬを作成
		//
		/// <summary>
		/// テーブルＡＡのＤＢ接続インスタンスの指定行を削除する。<br/>
		/// トランザクションList用メソッド
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner) {
			// As with Update, the row is removed only if its A31903 still equals the count this
			// instance holds.
			Delete(inUCSDBTransactionOwner, m_UpdateCount);
		}
		/// <summary>
		/// テーブルＡＡのＤＢ接続インスタンスの指定行を削除する。
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		/// <param name="inUpCount">更新回数</param>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount) {
			Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}
		/// <summary>
		/// テーブルＡＡのＤＢ接続インスタンスの指定行を削除する。
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">更新に使用するトランザクションクラス</param>
		/// <param name="inUpCount">更新回数</param>
		/// <param name="inCommandTimeout">SQLコマンドタイムアウト時間（秒）</param>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout) {
			// The key and count are both in the WHERE clause, the same guard Update uses.
			using(SqlCommand v_cmd = GetSQLCommand("Delete from A31T " +
												"WHERE A31000 = " + DBTableSQLBase.SetDBString(m_NodeID) + " and " +
													"A31903" + " = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout)) {
				//指定行を更新のコマンドを使用して削除
				int v_UpCount = v_cmd.ExecuteNonQuery();
				// Any count other than exactly one throws, including zero when the count no longer
				// matches.
				if(v_UpCount == 1) {
					return;						//正常終了時： メソッドを終了
				}
				//
				throw(new SQLNonQueryException("Delete Error : UpCount=" + v_UpCount.ToString()));
			}
		}
		#endregion
		#region コンストラクタ
		/// <summary>
		/// テーブルＡＡのＤＢ接続インスタンスを生成します。<br/>
		/// String型の引数で、変数の初期化するバージョン
		/// </summary>
		/// <param name="inEncodeString">文字列で持った引数</param>
		public TBLNodeINIFile(string inEncodeString) {
			// All fields come from the EncodeString setter, so the input must hold all seven
			// encoded items.
			EncodeString = inEncodeString;
		}
		/// <summary>
		/// テーブルＡＡのＤＢ接続インスタンスを生成します。
		/// </summary>
		public TBLNodeINIFile() {
			//フィールド変数(クラスメンバ変数)の初期化
			ClearRecord();
		}
		/// <summary>
		/// テーブルＡＡのＤＢ接続インスタンスを生成します。<br/>
		/// DataReader型を引数に、変数の初期化を行います。
		/// </summary>
		/// <param name="inSqlReader">テーブルＡＡのデータリーダー</param>
		public TBLNodeINIFile(SqlDataReader inSqlReader) {
			// SetRecord reads the current row by column name, so the reader must already be
			// positioned on a row.
			SetRecord(inSqlReader);
		}
		//
		//  フィールド変数(クラスメンバ変数)の初期化メソッド
		//
		private void ClearRecord() {
			//フィールド変数(クラスメンバ変数)の初期化
			m_NodeID = string.Empty;
			// Going through the INIFileInfo setter fills m_INIFileStrings from the empty string,
			// so it is not left null.
			INIFileInfo = string.Empty;
			m_UploadTime = UTCDateTime.InitialDateTime;
			m_UploadNumber = 0;
			m_CreateTime = UTCDateTime.InitialDateTime;
			m_UpdateTime = UTCDateTime.InitialDateTime;
			m_UpdateCount = 0;
		}
		//
		//  Dataリーダーを引数にしたフィールド変数(クラスメンバ変数)の初期化メソッド
		//  Dataリーダーを引数に、変数の初期化を行います。
		//
		private void SetRecord(SqlDataReader inSqlReader) {
			//フィールド変数(クラスメンバ変数)の初期化
			//フィールド(カラム)の名称設定と、フィールド(カラム)の型によるメソッド呼掛けをしているので
			//データベース構造によって、記載を変えてください。
			m_NodeID					= DBSQLControl.GetDBString(inSqlReader["A31000"]);
			// This uses the INIFileInfo setter, which splits the stored column text into
			// m_INIFileStrings.
			INIFileInfo					= DBSQLControl.GetDBString(inSqlReader["A31201"]);
			m_UploadTime				= DBSQLControl.GetDBUTCDateTime(inSqlReader["A31202"]);
			m_UploadNumber				= DBSQLControl.GetDBInt(inSqlReader["A31203"]);
			m_CreateTime				= DBSQLControl.GetDBUTCDateTime(inSqlReader["A31901"]);
			m_UpdateTime				= DBSQLControl.GetDBUTCDateTime(inSqlReader["A31902"]);
			m_UpdateCount				= DBSQLControl.GetDBInt(inSqlReader["A31903"]);
		}
		#endregion
		#region プロパティ
		/// <summary>
		/// エンコードされた文字列プロパティです。
		/// </summary>
		public string EncodeString {
			get {
				// Seven slots, one per field. Their order must match the indexes read back in the
				// setter, or fields will swap.
				BSTRX v_bstrx = new BSTRX(7);	//Base64エンコード変換クラスを初期化
				v_bstrx[0] = m_NodeID;						//ＮＯＤＥＩＤ
				v_bstrx[1] = INIFileInfo;					//INIファイル情報
				v_bstrx[2] = m_UploadTime.SaveDateTimeWithMillisec;					//更新日時（ＧＭＴ）
				v_bstrx[3] = m_UploadNumber.ToString();						//更新番号
				v_bstrx[4] = m_CreateTime.SaveDateTimeWithMillisec;					//作成日時（ＧＭＴ）
				v_bstrx[5] = m_UpdateTime.SaveDateTimeWithMillisec;					//更新日時（ＧＭＴ）
				v_bstrx[6] = m_UpdateCount.ToString();						//更新回数
				//
				//Base64エンコード変換
				return(v_bstrx.Base64Extension);
			}
			set {
				// The indexes mirror the getter: 0 NodeID, 1 INI text, 2 upload time, 3 upload
				// number, 4 create time, 5 update time, 6 update count.
				BSTRX v_bstrx = new BSTRX(value, BSTRX.StringStyle.BSTR);
				m_NodeID				= v_bstrx[0];
				INIFileInfo				= v_bstrx[1];
				m_UploadTime			= new UTCDateTime(v_bstrx[2]);
				// Int32.Parse throws on non-numeric or out-of-range text, so a malformed encoded
				// string fails here. Fields assigned before this point keep their new values.
				m_UploadNumber			= Int32.Parse(v_bstrx[3]);
				m_CreateTime			= UTCDateTime.Parse(v_bstrx[4]);
				m_UpdateTime			= UTCDateTime.Parse(v_bstrx[5]);
				m_UpdateCount			= Int32.Parse(v_bstrx[6]);
			}
		}
		/// <summary>
		/// NODEIDの値を返します。
		/// </summary>
		public string	NodeID {get { return(m_NodeID); } set { m_NodeID = value; } }
		/// <summary>
		/// INIファイル情報の値を返します。
		/// </summary>
		private string	INIFileInfo {
			// The getter rebuilds one string from the item array, and the setter splits it again
			// using the TAB style. What is written to A31201 is always this rebuilt string.
			get { return(new BSTRX(m_INIFileStrings).Plain); }
			set { m_INIFileStrings = new BSTRX(value, BSTRX.StringStyle.TAB).Items; }
		}
		/// <summary>
		/// INIファイル情報の値を返します。
		/// </summary>
		public string[]	INIFileStrings {get { return(m_INIFileStrings); } set { m_INIFileStrings = value; } }
		/// <summary>
		/// 更新日時（ＧＭＴ）の値を返します。
		/// </summary>
		public UTCDateTime	UploadTime {get { return(m_UploadTime); } set { m_UploadTime = value; } }
		/// <summary>
		/// 更新番号の値を返します。
		/// </summary>
		public int	UploadNumber {get { return(m_UploadNumber); } set { m_UploadNumber = value; } }
		/// <summary>
		/// 作成日時（ＧＭＴ）の値を返します。
		/// </summary>
		public UTCDateTime	CreateTime {get { return(m_CreateTime); } }
		/// <summary>
		/// 更新日時（ＧＭＴ）の値を返します。
		/// </summary>
		public UTCDateTime	UpdateTime {get { return(m_UpdateTime); } }
		/// <summary>
		/// 更新回数の値を返します。
		/// </summary>
		public int	UpdateCount {get { return(m_UpdateCount); } }
		#endregion
	}
}
