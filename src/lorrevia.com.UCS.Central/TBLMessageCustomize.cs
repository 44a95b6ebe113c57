/*
 * Maps rows of table C99T to objects holding a message code, an enabled flag, a subject and a
 * body, and writes them back. Static readers format a SELECT, get a command from the base
 * GetSQLCommand for either a connection owner or a transaction owner, and build one object per row
 * through SetRecord. Instance Insert, Update and Delete each require exactly one affected row and
 * throw SQLNonQueryException otherwise. Update and Delete also compare the update counter in
 * C99903, so a row changed elsewhere since it was read is left alone. Subject and Body are stored
 * together in C99301 through the Information property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;

namespace lorrevia.com.UCS.Central
{
    /// <summary>メッセージカスタマイズテーブル(C99T)</summary>
    public class TBLMessageCustomize : TBLBaseOwner
    {
        /// <summary>ユニークキー取得用StringFormat（{0} : ユニークキーの値）</summary>
        private const string c_UniqueSelect = @"Select * From C99T Where C99000 = {0}";            //ユニークキー Strong Format
        /// <summary>ユニークキー取得用StringFormat（{0} : ユニークキーの値）</summary>
        private const string c_UniqueSelectLock = @"Select * From C99T with (UPDLOCK) Where C99000 = {0}";            //ユニークキー Strong Format

        /// <summary>任意条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="selectsql">whereまでの文字列</param>
        /// <param name="UCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <returns>TBLMessageCustomizeクラスの配列</returns>
        public static TBLMessageCustomize[] GetTBLMessageCustomizes(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // inSelect runs as given, so it must be a full SELECT whose columns include every
            // column SetRecord reads by name.
            return doGetTBLMessageCustomizes(GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }
        /// <summary>任意条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="selectsql">whereまでの文字列</param>
        /// <param name="UCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="commandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>TBLMessageCustomizeクラスの配列</returns>
        public static TBLMessageCustomize[] GetTBLMessageCustomizes(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            return doGetTBLMessageCustomizes(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }
        /// <summary>任意条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="selectsql">whereまでの文字列</param>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <returns>TBLMessageCustomizeクラスの配列</returns>
        public static TBLMessageCustomize[] GetTBLMessageCustomizes(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return doGetTBLMessageCustomizes(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }
        /// <summary>任意条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="selectsql">whereまでの文字列</param>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="commandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>TBLMessageCustomizeクラスの配列</returns>
        public static TBLMessageCustomize[] GetTBLMessageCustomizes(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            return doGetTBLMessageCustomizes(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }
        /// <summary>
        /// Shared by all GetTBLMessageCustomizes overloads. It disposes both the command and the
        /// reader, builds one object per row in result order, and returns an empty array when no
        /// row comes back.
        /// </summary>
        private static TBLMessageCustomize[] doGetTBLMessageCustomizes(SqlCommand incmd)
        {
            List<TBLMessageCustomize> ltbls = new List<TBLMessageCustomize>();
            using (incmd)
            using (SqlDataReader linreader = incmd.ExecuteReader())
            {
                while (linreader.Read())
                {
                    // The constructor reads the row the reader is currently on, so each object
                    // must be built before the next Read.
                    TBLMessageCustomize itbl = new TBLMessageCustomize(linreader);
                    ltbls.Add(itbl);
                }
            }
            return ltbls.ToArray();
        }
 
        /// <summary>ユニークキーが条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inPrimaryKey">主キーの値</param>
        /// <returns>TBLMessageCustomizeクラス </returns>
        public static TBLMessageCustomize GetTBLMessageCustomize(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
        {
            // The key is written into the statement text through SetDBString and matched against
            // C99000.
            return doGetTBLMessageCustomize(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
        }
        /// <summary>ユニークキーが条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inPrimaryKey">主キーの値</param>
        /// <param name="commandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>TBLMessageCustomizeクラス</returns>
        public static TBLMessageCustomize GetTBLMessageCustomize(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLMessageCustomize(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
        }
        /// <summary>ユニークキーが条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inPrimaryKey">主キーの値</param>
        /// <returns>TBLMessageCustomizeクラス </returns>
        public static TBLMessageCustomize GetTBLMessageCustomize(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            return doGetTBLMessageCustomize(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }
        /// <summary>ユニークキーが条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inPrimaryKey">主キーの値</param>
        /// <param name="commandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>TBLMessageCustomizeクラス</returns>
        public static TBLMessageCustomize GetTBLMessageCustomize(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLMessageCustomize(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }
        /// <summary>ユニークキーが条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inPrimaryKey">主キーの値</param>
        /// <returns>TBLMessageCustomizeクラス </returns>
        public static TBLMessageCustomize GetTBLMessageCustomizeWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            // UPDLOCK makes SQL Server hold an update lock on the row read until the transaction
            // ends, so other sessions asking for the same lock wait. This variant takes only a
            // transaction owner.
            return doGetTBLMessageCustomize(GetSQLCommand(String.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }
        /// <summary>ユニークキーが条件のresultsetを取得しTBLMessageCustomizeクラス配列を返す </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inPrimaryKey">主キーの値</param>
        /// <param name="commandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>TBLMessageCustomizeクラス</returns>
        public static TBLMessageCustomize GetTBLMessageCustomizeWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLMessageCustomize(GetSQLCommand(String.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }
        /// <summary>
        /// Returns null when no row matches. If several rows match, only the first is read and the
        /// rest are dropped with the reader.
        /// </summary>
        private static TBLMessageCustomize doGetTBLMessageCustomize(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader linreader = incmd.ExecuteReader())
            {
                if (!linreader.HasRows)
                {
                    return null;
                }
                if (!linreader.Read())
                {
                    return null;
                }
                // Read must have succeeded before this call, because SetRecord reads columns from
                // the current row.
                return new TBLMessageCustomize(linreader);
            }                                                    
        }       

        /// <summary>DataReaderを返す </summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inSelect">SELECT文からORDER BYまでの文字列;SELECT * FROM C99T WHERE ......;</param>
        /// <returns>SqlDataReaderのオブジェクト</returns>
        public static SqlDataReader GetDataReader(UCSDBConnectOwner inUCSDBConnectOwner, string inSelect)
        {
            // The command is not disposed here and the reader is returned open; the caller owns
            // the reader and must dispose it.
            return GetSQLCommand(inSelect, inUCSDBConnectOwner).ExecuteReader();
        }

        /// <summary>DataReaderを返す </summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inSelect">SELECT文からORDER BYまでの文字列;SELECT * FROM C99T WHERE ......;</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>SqlDataReaderのオブジェクト</returns>
        public static SqlDataReader GetDataReader(UCSDBConnectOwner inUCSDBConnectOwner, string inSelect, int inCommandTimeout)
        {
            return GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout).ExecuteReader();
        }

        /// <summary>DataReaderを返す </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inSelect">SELECT文からORDER BYまでの文字列;SELECT * FROM C99T WHERE ......;</param>
        /// <returns>SqlDataReaderのオブジェクト</returns>
        public static SqlDataReader GetDataReader(UCSDBTransactionOwner inUCSDBTransactionOwner, string inSelect)
        {
            // Same ownership rule as the connection overloads: the caller must dispose the
            // returned reader.
            return GetSQLCommand(inSelect, inUCSDBTransactionOwner).ExecuteReader();
        }

        /// <summary>DataReaderを返す </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inSelect">SELECT文からORDER BYまでの文字列;SELECT * FROM C99T WHERE ......;</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>SqlDataReaderのオブジェクト</returns>
        public static SqlDataReader GetDataReader(UCSDBTransactionOwner inUCSDBTransactionOwner, string inSelect, int inCommandTimeout)
        {
            return GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout).ExecuteReader();
        }

        /// <summary>Insertを実行(DbConnection利用時)</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        public void Insert(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Uses the CommandTimeout inherited from the base class.
            Insert(inUCSDBConnectOwner, CommandTimeout);
        }

        /// <summary>Insertを実行(DbConnection利用時)</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        public void Insert(UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            // InsertSQL stamps CreateTime and UpdateTime before the statement runs, and those
            // stamps stay on the object even if the insert throws.
            using (SqlCommand lcmd = GetSQLCommand(InsertSQL(), inUCSDBConnectOwner, inCommandTimeout))
            {
                int lupcount = lcmd.ExecuteNonQuery();
                // Exactly one inserted row counts as success; any other count, including zero,
                // throws.
                if (lupcount == 1)
                {
                    return;
                }
                throw new SQLNonQueryException("Insert Error : UpCount=" + lupcount.ToString());
            }
        }

        /// <summary>Insertを実行(DbTransaction利用時)</summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Insert(inUCSDBTransactionOwner, CommandTimeout);
        }

        /// <summary>Insertを実行(DbTransaction利用時)</summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            // Same flow as the connection overload, with the command obtained from the transaction
            // owner.
            using (SqlCommand lcmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int lupcount = lcmd.ExecuteNonQuery();
                if (lupcount == 1)
                {
                    return;
                }
                throw new SQLNonQueryException("Insert Error : UpCount=" + lupcount.ToString());
            }
        }

        /// <summary>実行ステータスの更新を行う</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inMessageCustomizeID">更新対象の主キー値</param>
        /// <param name="inConsoleStatusType">実行ステータス種別</param>
        /// <param name="inRemarks">ローカルメッセージ</param>
        public static void StatusUpdate(UCSDBConnectOwner inUCSDBConnectOwner, string inMessageCustomizeID, ConsoleStatusTypeCode inConsoleStatusType, string inRemarks)
        {
            // One statement writes the numeric status into C99002, the remarks (encoded with
            // SetDBBase64ExtensionString) into C99201 and the current UTC time into C99902. It
            // also adds one to C99903 in SQL, without comparing the counter first.
            string lsqlstring =
                String.Format("UPDATE C99T SET C99002={0}, C99201={1}, C99902={2}, C99903=C99903+1 WHERE C99000={3}",
                    ((int)inConsoleStatusType).ToString(),
                    DBTableSQLBase.SetDBBase64ExtensionString(inRemarks),
                    DBTableSQLBase.SetDBUTCDateTime(UTCDateTime.NowDateTime),
                    DBTableSQLBase.SetDBString(inMessageCustomizeID));
            // Only the database row changes. A loaded TBLMessageCustomize for this key keeps its
            // old UpdateCount, so its next counter-guarded Update or Delete finds no matching row.
            using (SqlCommand lcmd = GetSQLCommand(lsqlstring, inUCSDBConnectOwner))
            {
                // Exactly one row must match the key; zero means no row has this ID.
                int lupcount = lcmd.ExecuteNonQuery();
                if (lupcount == 1)
                {
                    return;
                }
                throw new SQLNonQueryException("StatusUpdate Error UpdateCount=" + lupcount.ToString());
            }
        }

        /// <summary>Updateを実行(DbConnection利用時)</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inUpCount">更新前のUpdateCountの値</param>
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount)
        {
            Update(inUCSDBConnectOwner, inUpCount, CommandTimeout);
        }

        /// <summary>Updateを実行(DbConnection利用時)</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inUpCount">更新前のUpdateCountの値</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount, int inCommandTimeout)
        {
            // Snapshot of the in-memory counter and time, because UpdateSQL changes both before
            // the statement runs and a failed update must leave the object as it was.
            int lupcount = UpdateCount;
            // Copied into a new UTCDateTime so the snapshot is a separate instance from the one
            // the object keeps.
            UTCDateTime ludatetime = new UTCDateTime(UpdateTime.DateTime);
            try
            {
                // Example: an object loaded with UpdateCount 3 calls Update(owner), which passes
                // 3. UpdateSQL raises the object to 4 and sends SET C99903=4 WHERE C99903=3. If
                // another writer already made it 4, no row matches, and the count of 0 leads to
                // the restore and throw below.
                using (SqlCommand lcmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBConnectOwner, inCommandTimeout))
                {
                    int lupcount2 = lcmd.ExecuteNonQuery();
                    // Zero rows means the key no longer exists or the stored counter no longer
                    // equals inUpCount.
                    if (lupcount2 != 1)
                    {
                        UpdateCount = lupcount;
                        UpdateTime = ludatetime;
                        throw new SQLNonQueryException("Update Error : UpCount=" + lupcount2.ToString());
                    }
                    return;
                }
            }
            catch
            {
                // Also restores after exceptions from GetSQLCommand or ExecuteNonQuery, and again
                // after the throw above, then rethrows the original exception unchanged.
                UpdateCount = lupcount;
                UpdateTime = ludatetime;
                throw;
            }
        }

        /// <summary>Updateを実行(DbConnection利用時)、単独条件        </summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Uses the counter currently on the object as the guard: the value read from the
            // database or last written by this object.
            Update(inUCSDBConnectOwner, UpdateCount);
        }

        /// <summary>Updateを実行(DbTransaction利用時)</summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inUpCount">更新前のUpdateCountの値</param>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }

        /// <summary>Updateを実行(DbTransaction利用時)</summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inUpCount">更新前のUpdateCountの値</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            // Same snapshot, guard and restore sequence as the connection overload.
            int lupcount = UpdateCount;
            UTCDateTime ludatetime = new UTCDateTime(UpdateTime.DateTime);
            try
            {
                using (SqlCommand lcmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
                {
                    int lupcount2 = lcmd.ExecuteNonQuery();
                    if (lupcount2 != 1)
                    {
                        UpdateCount = lupcount;
                        UpdateTime = ludatetime;
                        throw new SQLNonQueryException("Update Error : UpCount=" + lupcount2.ToString());
                    }
                    return;
                }
            }
            catch
            {
                // Restores the snapshot before rethrowing, exactly as the connection overload
                // does.
                UpdateCount = lupcount;
                UpdateTime = ludatetime;
                throw;
            }
        }

        /// <summary>Updateを実行(DbTransaction利用時)、単独条件      </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Passes CommandTimeout directly rather than through the two-argument overload; the
            // result is the same.
            Update(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
        }

        /// <summary>Deleteを実行(DbConnection利用時)</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inUpCount">削除前のUpdateCountの値</param>
        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount)
        {
            Delete(inUCSDBConnectOwner, inUpCount, CommandTimeout);
        }

        /// <summary>Deleteを実行(DbConnection利用時)</summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inUpCount">削除前のUpdateCountの値</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount, int inCommandTimeout)
        {
            // The row is removed only when both the key and the counter equal inUpCount. Nothing
            // on the object changes, whether or not the delete succeeds.
            using (SqlCommand lcmd = GetSQLCommand("Delete from C99T where C99000 = " + DBTableSQLBase.SetDBString(MessageCustomizeID) + " and C99903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBConnectOwner, inCommandTimeout))
            {
                int lupcount = lcmd.ExecuteNonQuery();
                // Zero rows means the row is already gone or has been updated since inUpCount was
                // read.
                if (lupcount != 1)
                {
                    throw new SQLNonQueryException("Delete Error : UpCount=" + lupcount.ToString());
                }
                return;
            }
        }

        /// <summary>Deleteを実行(DbConnection利用時)、単独条件      </summary>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Uses the object's own counter as the guard.
            Delete(inUCSDBConnectOwner, UpdateCount);
        }

        /// <summary>Deleteを実行(DbTransaction利用時)</summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inUpCount">削除前のUpdateCountの値</param>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }

        /// <summary>Deleteを実行(DbTransaction利用時)</summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        /// <param name="inUpCount">削除前のUpdateCountの値</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            // Same key-and-counter guard as the connection overload.
            using (SqlCommand lcmd = GetSQLCommand("Delete from C99T where C99000 = " + DBTableSQLBase.SetDBString(MessageCustomizeID) + " and C99903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int lupcount = lcmd.ExecuteNonQuery();
                if (lupcount != 1)
                {
                    throw new SQLNonQueryException("Delete Error : UpCount=" + lupcount.ToString());
                }
                return;
            }
        }

        /// <summary>Deleteを実行(DbTransaction利用時)、単独条件     </summary>
        /// <param name="inUCSDBTransactionOwner">UCSのDBトランザクションオーナーオブジェクト</param>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Delete(inUCSDBTransactionOwner, UpdateCount);
        }

        #region 自動生成メソッド

        /// <summary>コンストラクター</summary>
        public TBLMessageCustomize()
        {
            // A new object gets a fresh GUID as its key, empty texts and a counter of 0, so Insert
            // can be called without setting the key.
            ClearRecord();
        }

        /// <summary>コンストラクター</summary>
        /// <param name="inSqlReader">resultsetの現在行にポジションしているSqlDataReader</param>
        public TBLMessageCustomize(SqlDataReader inSqlReader)
        {
            // The reader must already be positioned on a row.
            SetRecord(inSqlReader);
        }

        /// <summary>Insert文の作成</summary>
        /// <returns>Insert文</returns>
        private string InsertSQL()
        {
            // Both times are set to the same instant. UpdateTime keeps its existing object, and
            // only its DateTime is overwritten.
            CreateTime = UTCDateTime.NowDateTime;
            UpdateTime.DateTime = CreateTime.DateTime;
            // The counter is inserted as currently held, which is 0 for an object built by the
            // parameterless constructor. Later Updates guard against that value.
            return "insert into C99T (" +
                "C99000," +
                "C99001," +
                "C99002," +
                "C99301," +
                "C99901," +
                "C99902," +
                "C99903) values (" +
                DBTableSQLBase.SetDBString(MessageCustomizeID) + "," +
                DBTableSQLBase.SetDBString(MessageCD) + "," +
                DBTableSQLBase.SetDBBoolString(IsEnable) + "," +
                DBTableSQLBase.SetDBString(Information) + "," +
                DBTableSQLBase.SetDBUTCDateTime(CreateTime) + "," +
                DBTableSQLBase.SetDBUTCDateTime(UpdateTime) + "," +
                DBTableSQLBase.SetDBInt(UpdateCount) + ")";
        }

        /// <summary>Update文の作成</summary>
        /// <param name="inUpCount">更新前のUpdateCountの値</param>
        /// <returns>Update文</returns>
        private string UpdateSQL(int inUpCount)
        {
            // These side effects happen before execution: the counter goes up by one and
            // UpdateTime is set to now. The Update methods roll both back on failure.
            ++UpdateCount;
            UpdateTime = UTCDateTime.NowDateTime;

            // CreateTime is written back from memory as well. The WHERE clause compares C99903
            // with inUpCount, not with the raised counter.
            return "UPDATE C99T SET " +
                "C99001=" + DBTableSQLBase.SetDBString(MessageCD) + "," +
                "C99002=" + DBTableSQLBase.SetDBBoolString(IsEnable) + "," +
                "C99301=" + DBTableSQLBase.SetDBString(Information) + "," +
                "C99901=" + DBTableSQLBase.SetDBUTCDateTime(CreateTime) + "," +
                "C99902=" + DBTableSQLBase.SetDBUTCDateTime(UpdateTime) + "," +
                "C99903=" + DBTableSQLBase.SetDBInt(UpdateCount) +
            " WHERE C99000 = " + DBTableSQLBase.SetDBString(MessageCustomizeID) +
            " and   C99903 = " + DBTableSQLBase.SetDBInt(inUpCount);
        }

        /// <summary>レコードを初期データで初期化</summary>
        private void ClearRecord()
        {
            // Information is not assigned here because it is computed from the Subject and Body
            // set below.
            MessageCustomizeID = GUID.GetGUID();
            MessageCD = string.Empty;
            IsEnable = true;
            Subject = string.Empty;
            Body = string.Empty;
            CreateTime = UTCDateTime.InitialDateTime;
            UpdateTime = UTCDateTime.InitialDateTime;
            UpdateCount = 0;
        }

        /// <summary>DBから受け取ったレコードをクラスにセット   </summary>
        /// <param name="inSqlReader">DBから受け取ったSqlDataReader</param>
        private void SetRecord(SqlDataReader inSqlReader)
        {
            // Column names must match those in InsertSQL and UpdateSQL. C99301 is decoded into
            // Subject and Body through the Information setter.
            MessageCustomizeID = DBSQLControl.GetDBString(inSqlReader["C99000"]);
            MessageCD = DBSQLControl.GetDBString(inSqlReader["C99001"]);
            IsEnable = DBSQLControl.GetDBBoolString(inSqlReader["C99002"]);
            Information = DBSQLControl.GetDBString(inSqlReader["C99301"]);
            CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["C99901"]);
            UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["C99902"]);
            UpdateCount = DBSQLControl.GetDBInt(inSqlReader["C99903"]);
        }

        /// <summary>メッセージカスタマイズID</summary>
        public string MessageCustomizeID { get; private set; }

        /// <summary>メッセージコード</summary>
        public string MessageCD { get; set; }

        /// <summary>有効</summary>
        public bool IsEnable { get; set; }

        /// <summary>登録時刻</summary>
        public UTCDateTime CreateTime { get; private set; }

        /// <summary>更新時刻</summary>
        public UTCDateTime UpdateTime { get; private set; }

        /// <summary>更新回数</summary>
        public int UpdateCount { get; private set; }

        /// <summary>情報</summary>
        private string Information
        {
            get
            {
                // Subject and Body fill two slots, packed into one Base64Extension string for
                // C99301.
                BSTRX lbstrx = new BSTRX(2);
                lbstrx[0] = Subject;
                lbstrx[1] = Body;
                return lbstrx.Base64Extension;
            }
            set
            {
                // Null or empty input gives empty Subject and Body without decoding.
                if (String.IsNullOrEmpty(value))
                {
                    Subject = string.Empty;
                    Body = string.Empty;
                    return;
                }
                BSTRX lbstrx = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                // Slot order must match the getter: slot 0 is Subject, slot 1 is Body.
                Subject = lbstrx[0];
                Body = lbstrx[1];
            }
        }

        /// <summary>件名</summary>
        public string Subject { get; set; }

        /// <summary>本文</summary>
        public string Body { get; set; }

        #endregion


        /// <summary>ページ制御付resultsetを取ってTBLMessageCustomizeクラスの配列に格納して返す</summary>
        /// <param name="selectsql">whereまでの文字列</param>
        /// <param name="inRowNumber">指定ページの表示行数;0=全件, 正の値=そのページの表示行数(指定行以下）を返す</param>
        /// <param name="inOffset">指定ページ;1-(行）</param>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <returns>TBLMessageCustomize</returns>
        public static TBLMessageCustomize[] GetTBLMessageCustomizePage(string inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Delegates using the base CommandTimeout.
            return GetTBLMessageCustomizePage(inSelect, inRowNumber, inOffset, inUCSDBConnectOwner, CommandTimeout);
        }

        /// <summary>ページ制御付resultsetを取ってTBLMessageCustomizeクラスの配列に格納して返す</summary>
        /// <param name="selectsql">whereまでの文字列</param>
        /// <param name="inRowNumber">指定ページの表示行数;0=全件, 正の値=そのページの表示行数(指定行以下）を返す</param>
        /// <param name="inOffset">指定ページ;1-(行）</param>
        /// <param name="inUCSDBConnectOwner">UCSのDBコネクションオーナーオブジェクト</param>
        /// <param name="inCommandTimeout">SQLCommand.CommandTimeout     コマンドの実行時間 ※デフォルト：1800</param>
        /// <returns>TBLMessageCustomizeクラスの配列</returns>
        public static TBLMessageCustomize[] GetTBLMessageCustomizePage(string inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {           
            List<TBLMessageCustomize> ltbls = new List<TBLMessageCustomize>();
            // PageControl.GetPageControlSelectString turns inSelect into the paged statement for
            // inRowNumber and inOffset. Its result must still return the columns SetRecord reads.
            using (SqlCommand lcmd = GetSQLCommand(PageControl.GetPageControlSelectString(inSelect, inRowNumber, inOffset), inUCSDBConnectOwner, inCommandTimeout))
            {
                using (SqlDataReader linreader = lcmd.ExecuteReader())
                {
                    while (linreader.Read())
                    {
                        TBLMessageCustomize itbl = new TBLMessageCustomize(linreader);
                        ltbls.Add(itbl);
                        linreader.NextResult();
                    }
                }
            }
            // A page with no rows gives an empty array.
            return ltbls.ToArray();
        }

    }
}
