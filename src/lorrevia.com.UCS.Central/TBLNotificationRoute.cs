/*
 * Maps rows of table C31T to TBLNotificationRoute objects and writes them back with SQL text built
 * from the current property values. Static Get methods wrap a select in a SqlCommand obtained from
 * the base class's GetSQLCommand. They hand it to one of two private readers, which build each
 * object through the SqlDataReader constructor and SetRecord. Insert, Update and Delete need a
 * transaction owner and require that exactly one row be affected. Update and Delete match both the
 * ID and the update count, so a row changed by another writer since it was read is not
 * overwritten. The name, the two route flags and the base class's items travel packed in column
 * C31101 through the private Information property and a BSTRX item list.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System.Collections.Generic;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// 通知ルート
	/// </summary>
	public class TBLNotificationRoute : TBLNotificationBase
	{
		#region 定数定義

		/// <summary>ユニークSelectSQLの書式(Lock無し)<para>C31000:ID</para></summary>
		private const string c_UniqueSelect = "Select * From C31T Where C31000 = {0}";
		/// <summary>ユニークSelectSQLの書式(Lock有り)<para>C31000:ID</para></summary>
		private const string c_UniqueSelectLock = "Select * From C31T with (UPDLOCK) Where C31000 = {0}";

		/// <summary>Information(BSTRX)の項目数</summary>
		private const int SysItemMax = 35;
		/// <summary>Information(BSTRX)の項目位置 (1..32 は TBLNotificationBase.GetFromBSTRX/SetToBSTRX が使う)</summary>
		private enum SysItemNo
		{
			/// <summary>
			/// Slot 0 holds NotificationRouteName; slots 33 and 34 follow the 32 used by the base
			/// class, so SysItemMax of 35 covers indices 0 to 34.
			/// </summary>
			SystemString = 0,
			/// <summary>
			/// Stored strings may have fewer items than these indices; the Information setter then
			/// falls back to false for the missing flag.
			/// </summary>
			Route_Continue = 33,
			Body_SlimText = 34,
		}

		#endregion 定数定義

		#region Select関連メソッド

		/// <summary>
		/// 通知ルートレコードを配列で取得
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBConnectOwner">SQL処理中インスタンス</param>
		/// <returns>通知ルートレコードを配列</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute[] GetTBLNotificationRoutes(string inSelect,
															UCSDBConnectOwner inUCSDBConnectOwner)
		{
			// The four array overloads differ only in how GetSQLCommand builds the command: from a
			// connection or a transaction owner, with or without an explicit timeout.
			return doGetTBLNotificationRoutes(GetSQLCommand(inSelect, inUCSDBConnectOwner));
		}

		/// <summary>
		/// 通知ルートレコードを配列で取得
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBConnectOwner">SQL処理中インスタンス</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <returns>通知ルートレコードを配列</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute[] GetTBLNotificationRoutes(string inSelect,
															UCSDBConnectOwner inUCSDBConnectOwner,
															int inCommandTimeout)
		{
			return doGetTBLNotificationRoutes(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
		}

		/// <summary>
		/// 通知ルートレコードを配列で取得
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <returns>通知ルートレコードを配列</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute[] GetTBLNotificationRoutes(string inSelect,
															UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// The transaction overloads let the select see rows written earlier in the same
			// transaction by Insert, Update or Delete.
			return doGetTBLNotificationRoutes(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
		}

		/// <summary>
		/// 通知ルートレコードを配列で取得
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <returns>通知ルートレコードを配列</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute[] GetTBLNotificationRoutes(string inSelect,
															UCSDBTransactionOwner inUCSDBTransactionOwner,
															int inCommandTimeout)
		{
			return doGetTBLNotificationRoutes(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
		}

		/// <summary>
		/// 通知ルートレコードを配列で取得
		/// </summary>
		/// <param name="incmd">SQLコマンドインスタンス</param>
		/// <returns>通知ルートレコードを配列</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		private static TBLNotificationRoute[] doGetTBLNotificationRoutes(SqlCommand incmd)
		{
			// Rows are collected in a list because their count is unknown until the reader is
			// exhausted; an empty result yields an empty array, never null.
			List<TBLNotificationRoute> lst_works = new List<TBLNotificationRoute>();

			// The command passed in is disposed here together with its reader, so callers must not
			// reuse it after the call.
			using (incmd)
			using (SqlDataReader _reader = incmd.ExecuteReader())
			{
				while (_reader.Read())
				{
					// Each row is mapped at once by column name in SetRecord, so a caller's select
					// must return every column from C31000 to C31903 that SetRecord reads, or the
					// indexer fails.
					TBLNotificationRoute _work = new TBLNotificationRoute(_reader);
					lst_works.Add(_work);
				}
			}

			return lst_works.ToArray();
		}

		/// <summary>
		/// 通知ルートレコードを取得
		/// </summary>
		/// <param name="inUCSDBConnectOwner">SQL処理中インスタンス</param>
		/// <param name="inPrimaryKey">ID</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute GetTBLNotificationRoute(UCSDBConnectOwner inUCSDBConnectOwner,
															 string inPrimaryKey)
		{
			// The ID goes through SetDBString before being formatted into c_UniqueSelect, so it
			// reaches the WHERE clause in the literal form the insert and update statements also
			// use for C31000.
			return doGetTBLNotificationRoute(GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
		}

		/// <summary>
		/// 通知ルートレコードを取得
		/// </summary>
		/// <param name="inUCSDBConnectOwner">SQL処理中インスタンス</param>
		/// <param name="inPrimaryKey">ID</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute GetTBLNotificationRoute(UCSDBConnectOwner inUCSDBConnectOwner,
															 string inPrimaryKey,
															 int inCommandTimeout)
		{
			return doGetTBLNotificationRoute(GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
		}

		/// <summary>
		/// 通知ルートレコードを取得
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inPrimaryKey">ID</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute GetTBLNotificationRoute(UCSDBTransactionOwner inUCSDBTransactionOwner,
															 string inPrimaryKey)
		{
			// Same lookup as the connection overloads, but run inside the caller's transaction.
			return doGetTBLNotificationRoute(GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
		}

		/// <summary>
		/// 通知ルートレコードを取得
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inPrimaryKey">ID</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute GetTBLNotificationRoute(UCSDBTransactionOwner inUCSDBTransactionOwner,
															 string inPrimaryKey,
															 int inCommandTimeout)
		{
			return doGetTBLNotificationRoute(GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
		}

		/// <summary>
		/// 通知ルートレコードを取得(Lock有り)
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inPrimaryKey">ID</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute GetTBLNotificationRouteWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner,
																 string inPrimaryKey)
		{
			// The UPDLOCK hint makes SQL Server hold an update lock on the row until the
			// transaction ends, which is why the lock variants take only a transaction owner; read
			// the row and then Update it within that same transaction.
			return doGetTBLNotificationRoute(GetSQLCommand(string.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
		}

		/// <summary>
		/// 通知ルートレコードを取得(Lock有り)
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inPrimaryKey">ID</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		public static TBLNotificationRoute GetTBLNotificationRouteWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner,
																 string inPrimaryKey,
																 int inCommandTimeout)
		{
			return doGetTBLNotificationRoute(GetSQLCommand(string.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
		}

		/// <summary>
		/// 通知ルートレコードを取得
		/// </summary>
		/// <param name="incmd">SQLコマンドインスタンス</param>
		/// <returns>通知ルートレコード</returns>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader行抽出エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">SqlDataReader列抽出エラー</exception>
		private static TBLNotificationRoute doGetTBLNotificationRoute(SqlCommand incmd)
		{
			// Only the first row is mapped; a lookup on C31000 is expected to match at most one
			// row, and any further rows are ignored.
			using (incmd)
			using (SqlDataReader _reader = incmd.ExecuteReader())
			{
				// An empty result returns null rather than throwing, so callers must test for null
				// when the ID may not exist.
				if (!_reader.HasRows)
					return null;
				// Read advances the reader onto the first row; without it the column indexer in
				// SetRecord would have no current row.
				if (!_reader.Read())
					return null;
				return new TBLNotificationRoute(_reader);
			}
		}

		#endregion Select関連メソッド

		#region Insert関連メソッド

		/// <summary>
		/// 通知ルートテーブルにinsert
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// CommandTimeout comes from the base class and is the default timeout for every write
			// overload here.
			Insert(inUCSDBTransactionOwner, CommandTimeout);
		}

		/// <summary>
		/// 通知ルートテーブルにinsert
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			// InsertSQL is evaluated before the command is created, so the timestamps on this
			// object change even if the command or insert fails.
			using (SqlCommand _command = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
			{
				int _updCnt = _command.ExecuteNonQuery();
				// Anything other than exactly one inserted row, including zero, is turned into an
				// SQLNonQueryException.
				if (_updCnt != 1)
					throw new SQLNonQueryException("Insert Error : UpCount=" + _updCnt.ToString());
			}
		}

		/// <summary>
		/// Insert用SQL文取得
		/// </summary>
		/// <returns>Insert用SQL文</returns>
		private string InsertSQL()
		{
			// Building the insert text stamps the creation time as a side effect, so the object
			// carries the same time the row receives.
			CreateTime = UTCDateTime.NowDateTime;
			// The instant is copied into the existing UpdateTime object's DateTime rather than
			// replacing the object, so a fresh row has equal creation and update times.
			UpdateTime.DateTime = CreateTime.DateTime;

			// The column list and the value list must stay aligned one to one. UpdateCount is
			// written as is, 0 for an object made by the parameterless constructor. C31851 goes
			// through the _Null helper, so SelectTag_DBString may be null.
			return "insert into C31T" +
					  " (C31000" +
					  ",C31001" +
					  ",C31002" +
					  ",C31003" +
					  ",C31101" +
					  ",C31201" +
					  ",C31202" +
					  ",C31801" +
					  ",C31802" +
					  ",C31803" +
					  ",C31851" +
					  ",C31901" +
					  ",C31902" +
					  ",C31903" +
					  ") values (" +
				       SetDBString(NotificationRouteID) +
				       "," + SetDBString(NotificationRouteCD) +
				       "," + SetDBBoolString(IsEnable) +
				       "," + SetDBInt(SequenceNumber) +
				       "," + SetDBString(Information) +
				       "," + SetDBString(MailNotificationID) +
				       "," + SetDBString(PhoneNotificationID) +
				       "," + SetDBBoolString(UseServiceEndTime) +
				       "," + SetDBUTCDateTime(ServiceStartTime) +
				       "," + SetDBUTCDateTime(ServiceEndTime) +
				       "," + SetDBBase64ExtensionString_Null(SelectTag_DBString) +
				       "," + SetDBUTCDateTime(CreateTime) +
				       "," + SetDBUTCDateTime(UpdateTime) +
				       "," + SetDBInt(UpdateCount) +
					  ")";
		}


		#endregion Insert関連メソッド

		#region Update関連メソッド

		/// <summary>
		/// 通知ルートテーブルのレコードをupdate
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// Passing the current UpdateCount as the expected value means the update succeeds only
			// if the row still carries the count this object read or last wrote.
			Update(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
		}

		/// <summary>
		/// 通知ルートテーブルのレコードをupdate
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inUpCount">更新回数(これと一致した時に更新)</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			// An explicit expected count lets a caller update against a version other than the one
			// this object holds.
			Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}

		/// <summary>
		/// 通知ルートテーブルのレコードをupdate
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inUpCount">更新回数(これと一致した時に更新)</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			// The old count and time are saved before UpdateSQL bumps them, so a failed update
			// leaves the object as it was and it can be retried with the same expected count.
			int _pastUpCount = UpdateCount;
			// A separate UTCDateTime built from the current value is kept, so the saved time stays
			// as it was even if the existing object is changed in place, as InsertSQL does with
			// UpdateTime.
			UTCDateTime _pastDateTime = new UTCDateTime(UpdateTime.DateTime);
			try
			{
				using (SqlCommand _command = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
				{
					int _updCnt = _command.ExecuteNonQuery();
					// Zero rows means the ID is gone or the count no longer matches. For example,
					// this object read count 3, another writer saved count 4, and this update
					// sends WHERE C31903 = 3, matching nothing. State is restored before throwing.
					if (_updCnt != 1)
					{
						UpdateCount = _pastUpCount;
						UpdateTime = _pastDateTime;
						throw new SQLNonQueryException("Update Error : UpCount=" + _updCnt.ToString());
					}
				}
			}
			catch
			{
				// Restores the state also on any exception from building or running the command;
				// for the count mismatch the same values are simply set back a second time.
				UpdateCount = _pastUpCount;
				UpdateTime = _pastDateTime;
				throw;
			}
		}

		/// <summary>
		/// Update用SQL文取得
		/// </summary>
		/// <param name="inUpCount">更新回数(これと一致した時に更新)</param>
		/// <returns>Update用SQL文</returns>
		private string UpdateSQL(int inUpCount)
		{
			// The increment happens before the text is built, so the SET clause carries the new
			// count and time. With UpdateCount 3 and inUpCount 3, C31903 becomes 4 where C31903 =
			// 3.
			UpdateCount = UpdateCount + 1;
			UpdateTime = UTCDateTime.NowDateTime;

			// C31000 is not in the SET list and is only used in the WHERE clause; CreateTime is
			// rewritten with its current value.
			return "UPDATE C31T" +
					 " SET C31001"     + "=" + SetDBString(NotificationRouteCD) +
					 ",C31002"     + "=" + SetDBBoolString(IsEnable) +
					 ",C31003"     + "=" + SetDBInt(SequenceNumber) +
					 ",C31101"     + "=" + SetDBString(Information) +
					 ",C31201"     + "=" + SetDBString(MailNotificationID) +
					 ",C31202"     + "=" + SetDBString(PhoneNotificationID) +
					 ",C31801"     + "=" + SetDBBoolString(UseServiceEndTime) +
					 ",C31802"     + "=" + SetDBUTCDateTime(ServiceStartTime) +
					 ",C31803"     + "=" + SetDBUTCDateTime(ServiceEndTime) +
					 ",C31851"     + "=" + SetDBBase64ExtensionString_Null(SelectTag_DBString) +
					 ",C31901"     + "=" + SetDBUTCDateTime(CreateTime) +
					 ",C31902"     + "=" + SetDBUTCDateTime(UpdateTime) +
					 ",C31903"     + "=" + SetDBInt(UpdateCount) +
					 " WHERE C31000" + " = " + SetDBString(NotificationRouteID) +
					 " and   C31903" + " = " + SetDBInt(inUpCount);
		}

		#endregion Update関連メソッド

		#region Delete関連メソッド

		/// <summary>
		/// 通知ルートテーブルのレコードをdelete
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// Like Update, Delete by default expects the row to still carry this object's
			// UpdateCount; unlike Update it changes no object state, so nothing needs restoring on
			// failure.
			Delete(inUCSDBTransactionOwner, UpdateCount);
		}

		/// <summary>
		/// 通知ルートテーブルのレコードをdelete
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inUpCount">更新回数(これと一致した時に更新)</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}

		/// <summary>
		/// 通知ルートテーブルのレコードをdelete
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">SQLトランザクション中インスタンス</param>
		/// <param name="inUpCount">更新回数(これと一致した時に更新)</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト値</param>
		/// <exception cref="ExceptionDBInvalidOperation">SqlCommand作成エラー</exception>
		/// <exception cref="ExceptionDBInvalidOperation">ExecuteNonQuery実行エラー</exception>
		/// <exception cref="ExceptionSQLNonQuery">非クエリ実行時エラー</exception>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			// The row is removed only when both ID and count match; a stale count or a missing row
			// affects zero rows and leads to the exception below.
			using (SqlCommand _command = GetSQLCommand("Delete from C31T WHERE C31000"+ " = " + SetDBString(NotificationRouteID) +" and C31903" + " = " + SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
			{
				// The object itself is left untouched after a successful delete, so calling Insert
				// on it again would write a row with the same ID.
				int _updCnt = _command.ExecuteNonQuery();
				if (_updCnt != 1)
					throw new SQLNonQueryException("Delete Error : UpCount=" + _updCnt.ToString());
			}
		}

		#endregion Delete関連メソッド

		#region レコードクラス初期化・セット
		/// <summary>
		/// レコードクラス初期化
		/// </summary>
		public TBLNotificationRoute()
		{
			// A new object gets a fresh ID from GUID.GetGUID and count 0, ready for Insert.
			ClearRecord();
		}

		/// <summary>
		/// レコードクラスにListにあるデータセット
		/// </summary>
		/// <param name="inSqlReader">レコードリストクラス</param>
		public TBLNotificationRoute(SqlDataReader inSqlReader)
		{
			// The object is filled only from the reader's current row; the reader must already be
			// positioned by Read.
			SetRecord(inSqlReader);
		}

		/// <summary>
		/// クラスメンバークリア
		/// </summary>
		private void ClearRecord()
		{
			// Information is not set here because it has no stored value; its getter packs the
			// current name and flags each time the SQL is built.
			NotificationRouteID    = GUID.GetGUID();
			NotificationRouteCD    = string.Empty;
			IsEnable               = true;
			SequenceNumber         = 1;
			MailNotificationID     = string.Empty;
			PhoneNotificationID    = string.Empty;
			NotificationRouteName  = string.Empty;
			SelectTag_DBString     = null;
			CreateTime             = UTCDateTime.InitialDateTime;
			UpdateTime             = UTCDateTime.InitialDateTime;
			UpdateCount            = 0;
		}

		/// <summary>
		/// クラスメンバーに値セット
		/// </summary>
		/// <param name="inSqlReader">レコードリストクラス</param>
		private void SetRecord(SqlDataReader inSqlReader)
		{
			// Columns are read by name, so their order in the select does not matter.
			NotificationRouteID    = DBSQLControl.GetDBString(      inSqlReader["C31000"]);
			NotificationRouteCD    = DBSQLControl.GetDBString(      inSqlReader["C31001"]);
			IsEnable               = DBSQLControl.GetDBBoolString(  inSqlReader["C31002"]);
			SequenceNumber         = DBSQLControl.GetDBInt(         inSqlReader["C31003"]);
			// Assigning Information runs its setter, which overwrites NotificationRouteName,
			// RouteContinue, BodySlimText and the base class's items from the packed string.
			Information            = DBSQLControl.GetDBString(      inSqlReader["C31101"]);
			MailNotificationID     = DBSQLControl.GetDBString(      inSqlReader["C31201"]);
			PhoneNotificationID    = DBSQLControl.GetDBString(      inSqlReader["C31202"]);
			UseServiceEndTime      = DBSQLControl.GetDBBoolString(  inSqlReader["C31801"]);
			ServiceStartTime       = DBSQLControl.GetDBUTCDateTime( inSqlReader["C31802"]);
			ServiceEndTime         = DBSQLControl.GetDBUTCDateTime( inSqlReader["C31803"]);
			SelectTag_DBString     = DBSQLControl.GetDBBase64ExtensionString_Null(inSqlReader["C31851"]);
			CreateTime             = DBSQLControl.GetDBUTCDateTime( inSqlReader["C31901"]);
			UpdateTime             = DBSQLControl.GetDBUTCDateTime( inSqlReader["C31902"]);
			UpdateCount            = DBSQLControl.GetDBInt(         inSqlReader["C31903"]);
		}

		#endregion レコードクラス初期化・セット

		#region レコードクラスSetDefault関連

		/// <summary>規定ID</summary>
		public static string DefaultID
		{
			get
			{
				// A constant ID, so every call and every use of SetDefault refers to the same row.
				return "53EFA7478BE745B28D63F3BEDB83D7AC";
			}
		}
		/// <summary>規定CD</summary>
		public static string DefaultCD
		{
			get
			{
				return "_DEFAULT";
			}
		}
		/// <summary>規定Name</summary>
		public static string DefaultName
		{
			get
			{
				return "Default Notification Route";
			}
		}

		/// <summary>
		/// レコードクラスにデフォルトレコードをセットする
		/// </summary>
		public void SetDefault()
		{
			// Only ID, code and name are replaced and other properties keep their current values.
			// Outside the constructors and SetRecord, this is the only place that assigns
			// NotificationRouteID.
			NotificationRouteID    = DefaultID;
			NotificationRouteCD    = DefaultCD;
			NotificationRouteName  = DefaultName;
		}

		#endregion レコードクラスSetDefault関連

		#region プロパティ

		/// <summary>ID</summary>
		public string NotificationRouteID { get; private set; }
		/// <summary>CD</summary>
		public string NotificationRouteCD { get; set; }
		/// <summary>有効フラグ</summary>
		public bool IsEnable { get; set; }
		/// <summary>順序</summary>
		public int SequenceNumber { get; set; }
		/// <summary>メール通知ID</summary>
		public string MailNotificationID { get; set; }
		/// <summary>フォン通知ID</summary>
		public string PhoneNotificationID { get; set; }
		/// <summary>登録日時</summary>
		public UTCDateTime CreateTime { get; private set; }
		/// <summary>更新日時</summary>
		public UTCDateTime UpdateTime { get; private set; }
		/// <summary>更新回数</summary>
		public int UpdateCount { get; private set; }

		/// <summary>内部情報文字列(規定)</summary>
		private string Information
		{
			get
			{
				// Sizing the list to SysItemMax gives slots 0 to 34, so every index written below
				// exists.
				BSTRX _work = new BSTRX(SysItemMax);
				_work[(int)SysItemNo.SystemString] = NotificationRouteName;

				// SetToBSTRX writes the base class's properties into the same item list, so one
				// packed string carries both levels of settings.
				this.SetToBSTRX(_work);

				// Flags are stored as bool.ToString text, True or False, which bool.Parse in the
				// setter reads back.
				_work[(int)SysItemNo.Route_Continue] = RouteContinue.ToString();
				_work[(int)SysItemNo.Body_SlimText] = BodySlimText.ToString();

				// The whole list leaves as a single Base64Extension string, which InsertSQL and
				// UpdateSQL write to C31101.
				return _work.Base64Extension;
			}
			set
			{
				// Parsing the stored string rebuilds the item list; its length is whatever the
				// stored data holds, not SysItemMax.
				BSTRX _work = new BSTRX(value);
				NotificationRouteName = _work[(int)SysItemNo.SystemString];

				this.GetFromBSTRX(_work);

				// A list too short for a slot leaves that flag false. For example, 34 items
				// (indices 0 to 33) set RouteContinue from slot 33 and BodySlimText to false.
				// bool.Parse throws on text other than True or False.
				if (_work.Items.Length > (int)SysItemNo.Route_Continue)
					RouteContinue = bool.Parse(_work[(int)SysItemNo.Route_Continue]);
				else
					RouteContinue = false;

				if( _work.Items.Length > (int)SysItemNo.Body_SlimText)
					BodySlimText = bool.Parse(_work[(int)SysItemNo.Body_SlimText]);
				else
					BodySlimText = false;

			}
		}

		/// <summary>Name</summary>
		public string NotificationRouteName { get; set; }
		/// <summary> 通知の連続送信を行うか否か</summary>
		public bool RouteContinue { get; set; }
		#endregion プロパティ
	}
}
