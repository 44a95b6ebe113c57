/*
 * Maps rows of table E04T, the link between a dataset ID (E04001) and a user ID (E04002), to
 * objects. Static getters build SELECT text with string.Format, get a command from GetSQLCommand
 * on either a connection owner or a transaction owner (optionally with a timeout), and hand it to
 * a private reader helper that disposes it. Instance Insert, Update and Delete run inside a
 * transaction owner and throw SQLNonQueryException unless exactly one row is affected. Update and
 * Delete also match on E04903, the update count used for optimistic locking. Column E04900 holds
 * UserCD and UserName packed together through the Information property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// UCS for Central－データセットリンクユーザ情報
    /// </summary>
    public class TBLDTSLinkUser : TBLBaseOwner
    {
        // 一意取得用
        const string c_UniqueSelect = @"Select * From E04T Where E04001 = {0} and E04002 = {1}";
        /// <summary>
        /// Same lookup as c_UniqueSelect, but with the SQL Server TABLOCKX hint, which takes an
        /// exclusive lock on the whole table. Only the transaction-owner overloads use it.
        /// </summary>
        const string c_UniqueSelectLock = @"Select * From E04T with (TABLOCKX) Where E04001 = {0} and E04002 = {1}";

        #region 静的メソッド

        /// <summary>
        /// リンクユーザー情報リストを作成する
        /// </summary>
        /// <param name="inSelect">抽出条件文字列</param>
        /// <param name="inUCSDBConnectOwner">UCSDBConnectOwner</param>
        /// <returns>作成したリンクユーザー情報リスト</returns>
        public static TBLDTSLinkUser[] GetTBLDTSLinkUsers(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // inSelect is passed to GetSQLCommand unchanged. Its result rows must include every
            // E04 column that SetRecord reads by name.
            return doGetTBLDTSLinkUsers(GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }

        /// <summary>
        /// リンクユーザー情報リストを作成する
        /// </summary>
        /// <param name="inSelect">抽出条件文字列</param>
        /// <param name="inUCSDBConnectOwner">UCSDBConnectOwner</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        /// <returns>作成したリンクユーザー情報リスト</returns>
        public static TBLDTSLinkUser[] GetTBLDTSLinkUsers(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, Int32 inCommandTimeout)
        {
            // Same as above, but uses the caller's command timeout instead of the default.
            return doGetTBLDTSLinkUsers(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }

        /// <summary>
        /// リンクユーザー情報リストを作成する
        /// </summary>
        /// <param name="inSelect">抽出条件文字列</param>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <returns>作成したリンクユーザー情報リスト</returns>
        public static TBLDTSLinkUser[] GetTBLDTSLinkUsers(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Runs the statement through the transaction owner, so it sees that transaction's
            // uncommitted changes and locks.
            return doGetTBLDTSLinkUsers(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }

        /// <summary>
        /// リンクユーザー情報リストを作成する
        /// </summary>
        /// <param name="inSelect">抽出条件文字列</param>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        /// <returns>作成したリンクユーザー情報リスト</returns>
        public static TBLDTSLinkUser[] GetTBLDTSLinkUsers(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, Int32 inCommandTimeout)
        {
            // Transaction-owner variant with an explicit command timeout.
            return doGetTBLDTSLinkUsers(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Takes ownership of the given command and disposes it along with the reader. It reads
        /// every row in order, so a query with no rows gives an empty array rather than null.
        /// </summary>
        static TBLDTSLinkUser[] doGetTBLDTSLinkUsers(SqlCommand incmd)
        {
            List<TBLDTSLinkUser> ls = new List<TBLDTSLinkUser>();

            using (incmd)
            using (SqlDataReader rd = incmd.ExecuteReader())
            {
                while (rd.Read())
                {
                    // Each row is copied into a new instance through SetRecord while the reader is
                    // positioned on it.
                    TBLDTSLinkUser cDTSLinkUser = new TBLDTSLinkUser(rd);
                    ls.Add(cDTSLinkUser);
                }
            }

            return ls.ToArray();
        }

        /// <summary>
        /// リンクユーザー情報を取得する
        /// </summary>
        /// <param name="inUCSDBConnectOwner">UCSDBConnectOwner</param>
        /// <param name="inDatasetID">データセットID</param>
        /// <param name="inUserID">ユーザID</param>
        /// <returns>作成したリンクユーザー情報</returns>
        public static TBLDTSLinkUser GetTBLDTSLinkUser(UCSDBConnectOwner inUCSDBConnectOwner, string inDatasetID, string inUserID)
        {
            // Both key values go through SetDBString before being placed into the format string.
            // The result is zero or one row, since the WHERE clause is on dataset ID plus user ID.
            return doGetTBLDTSLinkUser(GetSQLCommand(string.Format(c_UniqueSelect,
                                                                   SetDBString(inDatasetID),
                                                                   SetDBString(inUserID)),
                                                    inUCSDBConnectOwner));
        }

        /// <summary>
        /// リンクユーザー情報を取得する
        /// </summary>
        /// <param name="inUCSDBConnectOwner">UCSDBConnectOwner</param>
        /// <param name="inDatasetID">データセットID</param>
        /// <param name="inUserID">ユーザID</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        /// <returns>作成したリンクユーザー情報</returns>
        public static TBLDTSLinkUser GetTBLDTSLinkUser(UCSDBConnectOwner inUCSDBConnectOwner, string inDatasetID, string inUserID, Int32 inCommandTimeout)
        {
            // Same key lookup with a caller-supplied command timeout.
            return doGetTBLDTSLinkUser(GetSQLCommand(string.Format(c_UniqueSelect,
                                                                   SetDBString(inDatasetID),
                                                                   SetDBString(inUserID)),
                                                    inUCSDBConnectOwner,
                                                    inCommandTimeout));
        }

        /// <summary>
        /// リンクユーザー情報を取得する
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inDatasetID">データセットID</param>
        /// <param name="inUserID">ユーザID</param>
        /// <returns>作成したリンクユーザー情報</returns>
        public static TBLDTSLinkUser GetTBLDTSLinkUser(UCSDBTransactionOwner inUCSDBTransactionOwner, string inDatasetID, string inUserID)
        {
            // Key lookup inside the caller's transaction.
            return doGetTBLDTSLinkUser(GetSQLCommand(string.Format(c_UniqueSelect,
                                                                   SetDBString(inDatasetID),
                                                                   SetDBString(inUserID)),
                                                    inUCSDBTransactionOwner));
        }

        /// <summary>
        /// リンクユーザー情報を取得する
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inDatasetID">データセットID</param>
        /// <param name="inUserID">ユーザID</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        /// <returns>作成したリンクユーザー情報</returns>
        public static TBLDTSLinkUser GetTBLDTSLinkUser(UCSDBTransactionOwner inUCSDBTransactionOwner, string inDatasetID, string inUserID, Int32 inCommandTimeout)
        {
            // Key lookup inside the caller's transaction with an explicit timeout.
            return doGetTBLDTSLinkUser(GetSQLCommand(string.Format(c_UniqueSelect,
                                                                   SetDBString(inDatasetID),
                                                                   SetDBString(inUserID)),
                                                    inUCSDBTransactionOwner,
                                                    inCommandTimeout));
        }
        /// <summary>
        /// リンクユーザー情報を取得する(TABLOCKX:トランザクション独占ロック)
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inDatasetID">データセットID</param>
        /// <param name="inUserID">ユーザID</param>
        /// <returns>作成したリンクユーザー情報</returns>
        public static TBLDTSLinkUser GetTBLDTSLinkUserWithTabLockX(UCSDBTransactionOwner inUCSDBTransactionOwner,
                                                                    string inDatasetID,
                                                                    string inUserID)
        {
            // Because of TABLOCKX, the lock on E04T is kept until the caller's transaction ends.
            // This blocks other writers and readers of the table for that long.
            return doGetTBLDTSLinkUser(GetSQLCommand(string.Format(c_UniqueSelectLock,
                                                                   SetDBString(inDatasetID),
                                                                   SetDBString(inUserID)),
                                                    inUCSDBTransactionOwner));
        }

        /// <summary>
        /// リンクユーザー情報を取得する(TABLOCKX:トランザクション独占ロック)
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inDatasetID">データセットID</param>
        /// <param name="inUserID">ユーザID</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        /// <returns>作成したリンクユーザー情報</returns>
        public static TBLDTSLinkUser GetTBLDTSLinkUserWithTabLockX(UCSDBTransactionOwner inUCSDBTransactionOwner,
                                                                    string inDatasetID, 
                                                                    string inUserID, 
                                                                    Int32 inCommandTimeout)
        {
            // Locking lookup with an explicit command timeout.
            return doGetTBLDTSLinkUser(GetSQLCommand(string.Format(c_UniqueSelectLock,
                                                                   SetDBString(inDatasetID),
                                                                   SetDBString(inUserID)),
                                                    inUCSDBTransactionOwner,
                                                    inCommandTimeout));
        }

        /// <summary>
        /// Returns null when the query gives no row. If several rows come back, only the first is
        /// turned into an object. The command passed in is disposed here.
        /// </summary>
        static TBLDTSLinkUser doGetTBLDTSLinkUser(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader rd = incmd.ExecuteReader())
            {
                // Both checks lead to null. HasRows handles an empty result up front, and a failed
                // Read covers the same case.
                if (!rd.HasRows)
                {
                    return null;
                }

                if (!rd.Read())
                {
                    return null;
                }

                // The instance is built while the reader is still open. Leaving the using block
                // disposes the reader, so the row has to be copied first.
                return new TBLDTSLinkUser(rd);
            }
        }
        #endregion

        /// <summary>
        /// TBLDTSLinkUserの内容をDBに追加する
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Falls back to CommandTimeout from the base class.
            Insert(inUCSDBTransactionOwner, CommandTimeout);
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBに追加する
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, Int32 inCommandTimeout)
        {
            // InsertSQL stamps the creation and update times on this object while the command text
            // is being built, before the statement runs.
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                Int32 UpResult = cmd.ExecuteNonQuery();
                // Exactly one inserted row counts as success; any other count throws. The times
                // stamped by InsertSQL stay on the object either way.
                if (UpResult == 1)
                {
                    return;
                }
                throw new SQLNonQueryException(@"Insert Error : UpCount=" + UpResult.ToString());
            }
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をSQL文(INSERT)で取得する
        /// </summary>
        /// <returns></returns>
        string InsertSQL()
        {
            // Both times get the same instant. UpdateCount is written as it stands, which is 0 for
            // an instance made by the parameterless constructor.
            CreateTime = UTCDateTime.NowDateTime;
            UpdateTime.DateTime = CreateTime.DateTime;
            return @"insert into E04T (E04001,E04002,E04100,E04110,E04900,E04901,E04902,E04903) values (" +
                    SetDBString(DatasetID) + @"," +
                    SetDBString(UserID) + @"," +
                    SetDBBoolString(AllowUpload) + @"," +
                    SetDBBoolString(AllowDownload) + @"," +
                    SetDBString(Information) + @"," +
                    SetDBUTCDateTime(CreateTime) + @"," +
                    SetDBUTCDateTime(UpdateTime) + @"," +
                    SetDBInt(UpdateCount) + @")";
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBに更新する（楽観的排他あり）
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Uses the count loaded or last written as the expected E04903 value, so the update
            // succeeds only if no one else has changed the row since.
            Update(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBに更新する（楽観的排他あり）
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inUpCount">楽観的排他用更新カウント</param>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, Int32 inUpCount)
        {
            // Lets the caller state the expected E04903 value instead of the one held by this
            // object.
            Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBに更新する（楽観的排他あり）
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inUpCount">楽観的排他用更新カウント</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, Int32 inUpCount, Int32 inCommandTimeout)
        {
            // UpdateSQL changes UpdateCount and UpdateTime before the statement runs, so both are
            // saved here to be put back on failure. UpdateTime is copied into a new UTCDateTime so
            // the saved value stays separate from the property.
            Int32 SaveUpdateCount = UpdateCount;
            UTCDateTime SaveUpdateTime = new UTCDateTime(UpdateTime.DateTime);
            try
            {
                // UpdateSQL is called inside the try, so its changes to the counter and time are
                // covered by the catch below.
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
                {
                    Int32 UpResult = cmd.ExecuteNonQuery();
                    // Zero rows means no row has this key with E04903 equal to inUpCount. For
                    // example, the object was loaded with count 5 and UpdateSQL wrote 6 into the
                    // SET clause, but another writer had already moved the row to 6. The WHERE
                    // clause then matches nothing, and the object's count goes back to 5 before
                    // the throw.
                    if (UpResult != 1)
                    {
                        UpdateCount = SaveUpdateCount;
                        UpdateTime = SaveUpdateTime;
                        throw new SQLNonQueryException(@"Update Error : UpCount=" + UpResult.ToString());
                    }
                }
            }
            catch
            {
                // This handles every failure, including ExecuteNonQuery errors and the exception
                // thrown just above. It restores the object to its state before UpdateSQL, and the
                // bare throw keeps the original exception.
                UpdateCount = SaveUpdateCount;
                UpdateTime = SaveUpdateTime;
                throw;
            }
        }


        /// <summary>
        /// TBLDTSLinkUserの内容をSQL文(UPDATE)で取得する
        /// </summary>
        /// <param name="inUpCount">楽観的排他用更新カウント</param>
        /// <returns></returns>
        string UpdateSQL(Int32 inUpCount)
        {
            // The count is raised before the text is built. SET writes the new value while WHERE
            // checks inUpCount, so a successful update moves E04903 forward by one.
            UpdateCount += 1;
            UpdateTime = UTCDateTime.NowDateTime;
            return @"UPDATE E04T SET " +
                   @"E04100=" + SetDBBoolString(AllowUpload) + "," +
                   @"E04110=" + SetDBBoolString(AllowDownload) + "," +
                   @"E04900=" + SetDBString(Information) + "," +
                   @"E04901=" + SetDBUTCDateTime(CreateTime) + "," +
                   @"E04902=" + SetDBUTCDateTime(UpdateTime) + "," +
                   @"E04903=" + SetDBInt(UpdateCount) +
            @" WHERE " +
            @"E04001 = " + SetDBString(DatasetID) + @" and   " +
            @"E04002 = " + SetDBString(UserID) + @" and   " +
            @"E04903 = " + SetDBInt(inUpCount);
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBから削除する（楽観的排他あり）
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Uses the object's current UpdateCount as the expected E04903 value.
            Delete(inUCSDBTransactionOwner, UpdateCount);
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBから削除する（楽観的排他あり）
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inUpCount">楽観的排他用更新カウント</param>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, Int32 inUpCount)
        {
            // Falls back to CommandTimeout from the base class.
            Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }

        /// <summary>
        /// TBLDTSLinkUserの内容をDBから削除する（楽観的排他あり）
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">UCSDBTransactionOwner</param>
        /// <param name="inUpCount">楽観的排他用更新カウント</param>
        /// <param name="inCommandTimeout">タイムアウト秒数</param>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, Int32 inUpCount, Int32 inCommandTimeout)
        {
            // Deletes by dataset ID, user ID and the expected update count. Nothing on the object
            // is changed, even if the delete fails.
            using (SqlCommand cmd = GetSQLCommand(string.Format(@"Delete from E04T WHERE " +
                                                                @"E04001 = {0} and " +
                                                                @"E04002 = {1} and " +
                                                                @"E04903 = {2}",
                                                                SetDBString(DatasetID),
                                                                SetDBString(UserID),
                                                                SetDBInt(inUpCount)),
                                                inUCSDBTransactionOwner,
                                                inCommandTimeout))
            {
                Int32 UpResult = cmd.ExecuteNonQuery();
                // One deleted row is success. Zero means the row is gone or its count no longer
                // matches inUpCount, and that throws.
                if (UpResult == 1)
                {
                    return;
                }
                throw new SQLNonQueryException(@"Delete Error : UpCount=" + UpResult.ToString());
            }
        }

		/// <summary>
		/// インスタンスを作成する
		/// </summary>
		public TBLDTSLinkUser()
		{
			// ClearRecord sets UserCD and UserName directly, so E04900 reads back as those two
			// empty strings packed together.
			ClearRecord();
		}

		/// <summary>
		/// DBから読んだ情報でインスタンスを作成する
		/// </summary>
		/// <param name="inSqlReader">SqlDataReader</param>
		public TBLDTSLinkUser(SqlDataReader inSqlReader)
		{
			// The reader must already be positioned on a row. SetRecord reads the columns by name
			// from the current row.
			SetRecord(inSqlReader);
		}

		/// <summary>
		/// レコード消去
		/// </summary>
		void ClearRecord()
		{
            // ClearRecord assigns the properties one by one. Information is not assigned, since
            // its value is derived from UserCD and UserName.
            DatasetID = string.Empty;           // E04001: データセットID
            UserID = string.Empty;              // E04002: ユーザID
            AllowUpload = false;                // E04100: アップロード可否
            AllowDownload = false;              // E04110: ダウンロード可否
                                                // E04900: ユーザ情報
            CreateTime = UTCDateTime.InitialDateTime; // E04901: １次レコード作成時刻
            UpdateTime = UTCDateTime.InitialDateTime; // E04902: レコード更新時刻
            UpdateCount = 0;                    // E04903: 楽観的排他用更新カウント
            UserCD = string.Empty;              // E04900: ユーザー情報
            UserName = string.Empty;            // E04900: ユーザー情報
		}

		/// <summary>
		/// DBから読んだ情報で各フィールドに値をセットする
		/// </summary>
		/// <param name="inSqlReader">SqlDataReader</param>
        void SetRecord(SqlDataReader inSqlReader)
		{
            // Each column is converted through DBSQLControl by its E04 name, so the SELECT must
            // return all eight columns.
            DatasetID = DBSQLControl.GetDBString(inSqlReader["E04001"]);
            UserID = DBSQLControl.GetDBString(inSqlReader["E04002"]);
            AllowUpload = DBSQLControl.GetDBBoolString(inSqlReader["E04100"]);
            AllowDownload = DBSQLControl.GetDBBoolString(inSqlReader["E04110"]);
            // Assigning Information unpacks E04900 into UserCD and UserName through the property
            // setter.
            Information = DBSQLControl.GetDBString(inSqlReader["E04900"]);
            CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["E04901"]);
            UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["E04902"]);
            UpdateCount = DBSQLControl.GetDBInt(inSqlReader["E04903"]);
		}


		/// <summary>
		/// データセットID: E04001
		/// </summary>
        public string DatasetID { get; set; }

		/// <summary>
		/// ユーザID: E04002
		/// </summary>
        public string UserID { get; set; }

		/// <summary>
		/// アップロード可否: E04100
		/// </summary>
        public bool AllowUpload { get; set; }

		/// <summary>
		/// ダウンロード可否: E04110
		/// </summary>
        public bool AllowDownload { get; set; }

		/// <summary>
		/// １次レコード作成時刻: E04901
		/// </summary>
		public UTCDateTime CreateTime { get; private set; }

		/// <summary>
		/// レコード更新時刻: E04902
		/// </summary>
		public UTCDateTime UpdateTime { get; private set; }

		/// <summary>
		/// 楽観的排他用更新カウント: E04903
		/// </summary>
		public Int32 UpdateCount { get; private set; }

		/// <summary>
		/// ユーザ情報: E04900 データベース格納時のみ使用するプロパティ
		/// </summary>
		string Information
		{
			get
			{
                // The getter packs two elements: UserCD first, then UserName. The setter reads
                // them back by the same indexes, so the order must stay the same in both.
                BSTRX bs = new BSTRX(2);

                bs[0] = UserCD;
                bs[1] = UserName;

                // Base64Extension is the form stored in E04900, and it is the same style the
                // setter parses.
                return bs.Base64Extension;
			}
            set
            {
                // Parses the stored E04900 text in the Base64Extension style and assigns elements
                // 0 and 1 to UserCD and UserName.
                BSTRX bs = new BSTRX(value, BSTRX.StringStyle.Base64Extension);

                UserCD = bs[0];
                UserName = bs[1];
            }
		}

		/// <summary>
		/// ユーザーコード: E04900
		/// </summary>
        public string UserCD { get; set; }

		/// <summary>
		/// ユーザー名称: E04900
		/// </summary>
        public string UserName { get; set; }
    }
}
