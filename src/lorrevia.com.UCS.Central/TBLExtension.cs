/*
 * Maps rows of table K01T to TBLExtension objects and writes them back, and also packs a whole
 * record into one encoded string and restores it. Static readers run a caller-supplied SELECT or a
 * primary-key lookup through a command from TBLBaseOwner.GetSQLCommand, and build one object per
 * row through SetRecord. Insert, Update and Delete build SQL text from the current property values
 * and run it on a UCSDBTransactionOwner. Update and Delete match both the record ID and the update
 * counter the caller read, so a row changed in between is left alone. The key/value pairs in
 * KeyDictionary reach column K01100 through the KeyString property.
 */
namespace lorrevia.com.UCS.Central
{

    // class---------------------------------------------------------
    /// <summary>
    /// TBLExtension Class.
    /// </summary>
    public class TBLExtension :
        TBLBaseOwner ,
        IRecordID
    {
        #region 静的(Static) -

        // メソッド(Method)-----------------------------------------
        #region BasicSelectSQL --------------------------------------------------------
        #region 複数レコード -

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtension配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <returns>TBLExtension配列</returns>
        public static TBLExtension[] GetTBLExtensions( string inSelect , UCSDBConnectOwner inUCSDBConnectOwner ) {

            // The SQL text runs exactly as given, so the caller chooses the filter; SetRecord
            // reads columns K01000 through K01903 by name, so the SELECT must return all ten of
            // them, for example Select * From K01T Where ... with any condition.
            return doGetTBLExtensions( GetSQLCommand( inSelect , inUCSDBConnectOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtension配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLExtension配列</returns>
        public static TBLExtension[] GetTBLExtensions(
            string inSelect , UCSDBConnectOwner inUCSDBConnectOwner , int inCommandTimeout
         ) {

             // Same as the two-argument form, except that inCommandTimeout is handed to
             // GetSQLCommand for the command it creates.
             return doGetTBLExtensions( GetSQLCommand( inSelect , inUCSDBConnectOwner , inCommandTimeout ) );
         }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtension配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <returns>TBLExtension配列</returns>
        public static TBLExtension[] GetTBLExtensions( string inSelect , UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Use this form when the read should run on the same transaction owner that later
            // Insert, Update or Delete calls use.
            return doGetTBLExtensions( GetSQLCommand( inSelect , inUCSDBTransactionOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtension配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLExtension配列</returns>
        public static TBLExtension[] GetTBLExtensions(
            string inSelect , UCSDBTransactionOwner inUCSDBTransactionOwner , int inCommandTimeout
        ) {

            // Transaction form with an explicit command timeout; the rows are materialized the
            // same way as in the other overloads.
            return doGetTBLExtensions( GetSQLCommand( inSelect , inUCSDBTransactionOwner , inCommandTimeout ) );
        }

        /// <summary>
        /// 指定SqlCommandによる抽出結果を持つTBLExtension配列を取得します。
        /// </summary>
        /// <param name="incmd">抽出のためのIDbCommand</param>
        /// <returns>TBLExtension配列</returns>
        private static TBLExtension[] doGetTBLExtensions( System.Data.SqlClient.SqlCommand incmd ) {

            // Rows are collected in the order the reader returns them; an empty result gives an
            // empty array, never null.
            System.Collections.Generic.List<TBLExtension> lst = new System.Collections.Generic.List<TBLExtension>();

            // Both the command passed in and the reader are disposed when this block ends, also on
            // exceptions, so each call needs a freshly created command.
            using( incmd )
            using( System.Data.SqlClient.SqlDataReader rd = incmd.ExecuteReader() ) {

                // Each Read advances one row and the loop stops at the end of the first result
                // set.
                while( rd.Read() ) {

                    // The constructor copies all ten columns out of the current row immediately,
                    // before the next Read moves the reader on.
                    TBLExtension tbl = new TBLExtension( rd );
                    lst.Add( tbl );
                }
            }

            return lst.ToArray();
        }
        #endregion

        #region レコード -

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <returns>TBLExtension</returns>
        public static TBLExtension GetTBLExtension( UCSDBConnectOwner inUCSDBConnectOwner , string inPrimaryKey ) {

            // Looks up one row by K01000: the key, formatted by SetDBString, fills the {0} slot of
            // c_UniqueSelect, and the result is null when no row has that key.
            return doGetTBLExtension( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBConnectOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLExtension</returns>
        public static TBLExtension GetTBLExtension( UCSDBConnectOwner inUCSDBConnectOwner , string inPrimaryKey , int inCommandTimeout ) {

            // Primary-key lookup on a plain connection with an explicit command timeout.
            return doGetTBLExtension( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBConnectOwner , inCommandTimeout ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <returns>TBLExtension</returns>
        public static TBLExtension GetTBLExtension( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey ) {

            // Primary-key lookup on the transaction owner, without a lock hint.
            return doGetTBLExtension( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLExtension</returns>
        public static TBLExtension GetTBLExtension( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey , int inCommandTimeout ) {

            // Primary-key lookup on the transaction owner with an explicit command timeout.
            return doGetTBLExtension( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner , inCommandTimeout ) );
        }
        #endregion

        #region UNIQUE SELECT(指定SQLによる抽出) --------------------------------------
        #region 複数レコード -
        #endregion

        #region レコード -

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <returns>TBLExtension</returns>
        public static TBLExtension GetTBLExtensionWithLock( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey ) {

            // The UPDLOCK hint makes SQL Server take an update lock on the matching row and hold
            // it until the surrounding transaction ends, so two transactions that both read the
            // same key this way before updating run one after the other instead of both reading
            // the same UpdateCount. Only overloads taking a transaction owner are offered.
            return doGetTBLExtension( GetSQLCommand( string.Format( c_UniqueSelectLock , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLExtension</returns>
        public static TBLExtension GetTBLExtensionWithLock( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey , int inCommandTimeout ) {

            // Locked lookup with an explicit command timeout; the lock still lasts until the
            // transaction ends.
            return doGetTBLExtension( GetSQLCommand( string.Format( c_UniqueSelectLock , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner , inCommandTimeout ) );
        }
        #endregion
        #endregion

        /// <summary>
        /// 指定SqlCommandによる抽出結果を持つTBLExtensionを取得します。
        /// </summary>
        /// <param name="incmd">抽出のためのIDbCommand</param>
        /// <returns>TBLExtension</returns>
        private static TBLExtension doGetTBLExtension( System.Data.SqlClient.SqlCommand incmd ) {

            // The command and the reader are disposed here, including on the early returns below.
            using( incmd )
            using( System.Data.SqlClient.SqlDataReader rd = incmd.ExecuteReader() ) {

                // An empty result returns null instead of throwing, so callers must check the
                // result for null.
                if( rd.HasRows == false ) {
                    return null;
                }

                // Covers the case where Read finds no row even though HasRows was true.
                if( rd.Read() == false ) {
                    return null;
                }

                // Only the first row becomes an object; any further rows the query returns are
                // ignored.
                return new TBLExtension( rd );
            }
        }
        #endregion --
        #endregion

        #region クエリー(Query) ----------------------------------------------------
        /// <summary>
        /// string.Format fills {0} with the already formatted key; all columns are selected because
        /// SetRecord reads each one by name.
        /// </summary>
        private const string c_UniqueSelect = "Select * From K01T Where K01000 = {0}";
        /// <summary>
        /// Same lookup with the UPDLOCK table hint; used only by the WithLock readers.
        /// </summary>
        private const string c_UniqueSelectLock = "Select * From K01T with (UPDLOCK) Where K01000 = {0}";

        // メソッド-------------------------------------------------
        #region INSERT/TBLExtension ------------------------------
        /// <summary>
        /// TBLExtension レコードを挿入します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        public void Insert( UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Uses the static default TBLBaseOwner.CommandTimeout.
            this.Insert( inUCSDBTransactionOwner , TBLBaseOwner.CommandTimeout );
        }

        /// <summary>
        /// TBLExtension レコードを挿入します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        /// <param name="inCommandTimeout"></param>
        public void Insert( UCSDBTransactionOwner inUCSDBTransactionOwner , int inCommandTimeout ) {

            // InsertSQL runs before the command exists and sets CreateTime and UpdateTime as it
            // builds the text; those values stay on the object even when the insert then fails.
            using( System.Data.SqlClient.SqlCommand cmd = TBLBaseOwner.GetSQLCommand( this.InsertSQL() , inUCSDBTransactionOwner , inCommandTimeout ) ) {

                // ExecuteNonQuery returns the number of rows affected, which is 1 for a successful
                // single-row INSERT.
                int upctn = cmd.ExecuteNonQuery();

                // Any count other than 1 raises SQLNonQueryException carrying the count in its
                // message.
                if( upctn != 1 ) {
                    throw new lorrevia.com.Bridge.DB.SQLNonQueryException( "Insert Error : UpCount=" + upctn.ToString() );
                }
            }
            return;
        }

        /// <summary>
        /// TBLExtension挿入SQLを取得します。
        /// </summary>
        /// <returns>TBLExtension挿入SQLの文字列</returns>
        private string InsertSQL() {

            // 書込み時刻記録, 挿入更新共に新規書込み時刻を代入
            this.CreateTime = lorrevia.com.Bridge.Common.UTCDateTime.NowDateTime ;
            // The DateTime is copied into the existing UpdateTime object, so a new row starts with
            // UpdateTime equal to CreateTime; UpdateCount is inserted unchanged, which is 0 for an
            // object built by the default constructor.
            this.UpdateTime.DateTime = this.CreateTime.DateTime;

            // The column list and the value list must stay in the same order: RecordID,
            // ExtensionType, ReceiveTime, ReceiveNumber, TransactionID, KeyString, ExtensionData,
            // CreateTime, UpdateTime, UpdateCount. SetRecord reads the same columns back.
            // KeyString is recomputed from KeyDictionary at this moment.
            return "insert into K01T (K01000,K01001,K01002,K01003,K01050,K01100,K01200,K01901,K01902,K01903) values ("
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.RecordID ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.ExtensionType ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.ReceiveTime ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( this.ReceiveNumber ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.TransactionID ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.KeyString ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBBase64ExtensionString( this.ExtensionData ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.CreateTime ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.UpdateTime ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( this.UpdateCount ) + ")";
        }
        #endregion

        #region UPDATE/TBLExtension ------------------------------
        /// <summary>
        /// ExtensionのDB内容を更新します。
        /// 更新後、カウントアップされます。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        public void Update( UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Passes the object's own UpdateCount as the expected old value, which fits a record
            // that was read from the table and has not been saved since.
            this.Update( inUCSDBTransactionOwner , this.UpdateCount , TBLBaseOwner.CommandTimeout );
        }

        /// <summary>
        /// ExtensionのDB内容を更新します。
        /// 更新後、カウントアップされます。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        public void Update( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount ) {

            // For callers that hold the counter they read separately from the object.
            this.Update( inUCSDBTransactionOwner , inUpCount , TBLBaseOwner.CommandTimeout );

            return;
        }

        /// <summary>
        /// ExtensionのDB内容を更新します。
        /// 更新後、カウントアップされます。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        public void Update( UCSDBTransactionOwner inUCSDBTransactionOwner , int inUpCount , int inCommandTimeout ) {

            #region 例外対応用変数
            // Saved before UpdateSQL changes UpdateCount and UpdateTime, so both can be put back
            // if the statement does not update exactly one row.
            int bkupctn = this.UpdateCount;
            // A new UTCDateTime is built from the old DateTime value; UpdateSQL then replaces
            // UpdateTime with a different object.
            lorrevia.com.Bridge.Common.UTCDateTime bkuptim = new lorrevia.com.Bridge.Common.UTCDateTime( this.UpdateTime.DateTime );
            #endregion

            try {
                // Building the SQL is the step that increments UpdateCount and stamps UpdateTime,
                // so the object already holds the new values when the statement runs.
                using( System.Data.SqlClient.SqlCommand cmd = TBLBaseOwner.GetSQLCommand( this.UpdateSQL( inUpCount ) , inUCSDBTransactionOwner , inCommandTimeout ) ) {

                    int upctn = cmd.ExecuteNonQuery();

                    // Example: an object read with UpdateCount 3 sends K01903=4 with WHERE K01903
                    // = 3. If another writer has already saved count 4 or deleted the row, nothing
                    // matches and upctn is 0, so UpdateCount goes back to 3, UpdateTime to its old
                    // value, and SQLNonQueryException is thrown.
                    if( upctn != 1 ) {
                        this.UpdateCount = bkupctn;
                        this.UpdateTime = bkuptim;
                        throw new lorrevia.com.Bridge.DB.SQLNonQueryException( "Update Error : UpCount=" + upctn.ToString() );
                    }
                }
            }
            catch {

                // Also runs for the exception thrown just above and for database errors, so every
                // failure path leaves UpdateCount and UpdateTime as they were before the call.
                this.UpdateCount = bkupctn;
                this.UpdateTime = bkuptim;
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            return;
        }

        /// <summary>
        /// TBLExtension 更新SQLを取得します。
        /// </summary>
        /// <param name="inUpCount">更新カウント(旧)</param>
        /// <returns>TBLExtension更新SQLの文字列</returns>
        private string UpdateSQL( int inUpCount ) {

            // 更新カウンタ カウントアップ, 更新時刻記録
            this.UpdateCount += 1;
            // These changes happen while the SQL is composed, before it is executed; Update keeps
            // backups to undo them.
            this.UpdateTime = lorrevia.com.Bridge.Common.UTCDateTime.NowDateTime;

            // SET writes every column except the key K01000, CreateTime included with its current
            // value. The WHERE clause pairs the key with the old counter inUpCount while SET
            // stores the incremented one, so an update based on a stale counter touches zero rows.
            return
                "UPDATE K01T SET "
                + "K01001=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.ExtensionType ) + ","
                + "K01002=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.ReceiveTime ) + ","
                + "K01003=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( this.ReceiveNumber ) + ","
                + "K01050=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.TransactionID ) + ","
                + "K01100=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.KeyString ) + ","
                + "K01200=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBBase64ExtensionString( this.ExtensionData ) + ","
                                     + "K01901=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.CreateTime ) + ","
                                     + "K01902=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.UpdateTime ) + ","
                                     + "K01903=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( this.UpdateCount ) +
                                   " WHERE K01000 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.RecordID ) +
                                   " and   K01903 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( inUpCount );
        }
        #endregion

        #region DELETE/TBLExtension ------------------------------
        /// <summary>
        /// TBLExtension レコードを削除します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        public void Delete( UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Uses the object's current UpdateCount as the expected counter.
            this.Delete( inUCSDBTransactionOwner , this.UpdateCount );
        }

        /// <summary>
        /// TBLExtension レコードを削除します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        public void Delete( UCSDBTransactionOwner inUCSDBTransactionOwner , int inUpCount ) {

            // Uses the static default TBLBaseOwner.CommandTimeout.
            this.Delete( inUCSDBTransactionOwner , inUpCount , TBLBaseOwner.CommandTimeout );
        }

        /// <summary>
        /// TBLExtension レコードを削除します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        public void Delete( UCSDBTransactionOwner inUCSDBTransactionOwner , int inUpCount , int inCommandTimeout ) {

            // Deletes only when K01903 still equals inUpCount, the same counter check as Update;
            // unlike Update, nothing on the object is changed.
            using( System.Data.SqlClient.SqlCommand cmd = TBLBaseOwner.GetSQLCommand( "Delete from K01T WHERE K01000 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.RecordID ) + " and K01903 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( inUpCount ) , inUCSDBTransactionOwner , inCommandTimeout ) ) {
                int upctn = cmd.ExecuteNonQuery();

                // A count of 0 means the row is already gone or its counter has moved on since
                // inUpCount was read.
                if( upctn != 1 ) {
                    throw new lorrevia.com.Bridge.DB.SQLNonQueryException( "Delete Error : UpCount=" + upctn.ToString() );
                }
            }
            return;
        }
        #endregion

        #endregion

        #region コンストラクタ(Constructor) -----------------------------------------

        /// <summary>
        /// TBLExtensionクラスのインスタンスを生成します。
        /// </summary>
        public TBLExtension(
        ) {

            // A default-constructed record gets a new RecordID and empty or initial values, so it
            // is ready for Insert.
            this.ClearRecord();
        }

        /// <summary>
        /// エンコード文字列で与えられるTBLExtensionクラスのインスタンスを生成します。
        /// </summary>
        public TBLExtension( string inEncodeString ) {

            // ClearRecord is not called: every field, KeyDictionary included, comes from the
            // decoded string, and a malformed string throws from the EncodeString setter.
            this.EncodeString = inEncodeString;
        }

        /// <summary>
        /// IDataReaderから与えられるTBLExtensionクラスのインスタンスを生成します。
        /// </summary>
        ///<param name="inSqlReader"></param>
        public TBLExtension( System.Data.SqlClient.SqlDataReader inSqlReader ) {

            // Reads the reader's current row, so the caller must already have called Read.
            this.SetRecord( inSqlReader );
        }
        #endregion

        #region プライベート(Private) メソッド ------------------------------------------

        /// <summary>
        /// レコードをクリアします。
        /// </summary>
        private void ClearRecord() {

            // Each new object gets its own ID from GUID.GetGUID.
            this.RecordID = lorrevia.com.Bridge.Common.GUID.GetGUID();
            this.ExtensionType = string.Empty;
            this.ReceiveTime = lorrevia.com.Bridge.Common.UTCDateTime.InitialDateTime;
            this.ReceiveNumber = 0;
            this.TransactionID = string.Empty;
            // Assigning KeyString runs its setter, which replaces KeyDictionary with a new
            // dictionary decoded from the empty string.
            this.KeyString = string.Empty;
            this.ExtensionData = string.Empty;
            this.CreateTime = lorrevia.com.Bridge.Common.UTCDateTime.InitialDateTime;
            this.UpdateTime = lorrevia.com.Bridge.Common.UTCDateTime.InitialDateTime;
            this.UpdateCount = 0;
        }

        /// <summary>
        /// IDataReaderからレコードを読出します。
        /// </summary>
        /// <param name="inSqlReader">読出し元IDataReader</param>
        private void SetRecord( System.Data.SqlClient.SqlDataReader inSqlReader ) {

            this.RecordID = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "K01000" ] );
            this.ExtensionType = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "K01001" ] );
            this.ReceiveTime = lorrevia.com.Bridge.DB.DBSQLControl.GetDBUTCDateTime( inSqlReader[ "K01002" ] );
            this.ReceiveNumber = lorrevia.com.Bridge.DB.DBSQLControl.GetDBInt( inSqlReader[ "K01003" ] );
            this.TransactionID = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "K01050" ] );
            // Goes through the KeyString setter, which rebuilds KeyDictionary from the stored
            // string.
            this.KeyString = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "K01100" ] );
            // Read with the Base64Extension helper that matches SetDBBase64ExtensionString used in
            // InsertSQL and UpdateSQL.
            this.ExtensionData = lorrevia.com.Bridge.DB.DBSQLControl.GetDBBase64ExtensionString( inSqlReader[ "K01200" ] );
            this.CreateTime = lorrevia.com.Bridge.DB.DBSQLControl.GetDBUTCDateTime( inSqlReader[ "K01901" ] );
            this.UpdateTime = lorrevia.com.Bridge.DB.DBSQLControl.GetDBUTCDateTime( inSqlReader[ "K01902" ] );
            this.UpdateCount = lorrevia.com.Bridge.DB.DBSQLControl.GetDBInt( inSqlReader[ "K01903" ] );
        }
        #endregion

        #region パブリック(Public) プロパティ -------------------------------------------

        /// <summary>
        /// TBLExtensionレコードをエンコードした文字列を取得、
        /// またはエンコードした文字列を基に、TBLExtensionレコードを書き出す。
        /// </summary>
        public string EncodeString {

            get { // レコードをエンコード

                // Ten slots, indexes 0 to 9, one per column in table order; the setter reads the
                // same indexes back, so adding a field means changing both sides and this count.
                lorrevia.com.Bridge.Common.BSTRX bsx = new lorrevia.com.Bridge.Common.BSTRX( 10 );

                bsx[0] = this.RecordID;
                bsx[1] = this.ExtensionType;
                // Times are written as text including milliseconds.
                bsx[2] = this.ReceiveTime.SaveDateTimeWithMillisec;
                bsx[3] = this.ReceiveNumber.ToString();
                bsx[4] = this.TransactionID;
                bsx[5] = this.KeyString;
                // KeyString in slot 5 is itself an encoded string, so this container nests another
                // one.
                bsx[6] = this.ExtensionData;
                bsx[7] = this.CreateTime.SaveDateTimeWithMillisec;
                bsx[8] = this.UpdateTime.SaveDateTimeWithMillisec;
                bsx[9] = this.UpdateCount.ToString();
                return bsx.Base64Extension;
            }

            set { // エンコードした文字列を基に、レコードを復元

                // Parses the text as PlainBase64Extension, the form the getter produces through
                // Base64Extension.
                lorrevia.com.Bridge.Common.BSTRX bsx = new lorrevia.com.Bridge.Common.BSTRX( value , lorrevia.com.Bridge.Common.BSTRX.StringStyle.PlainBase64Extension );

                this.RecordID = bsx[ 0 ];
                this.ExtensionType = bsx[ 1 ];
                // ReceiveTime is built with the UTCDateTime string constructor, while the two
                // times below use UTCDateTime.Parse.
                this.ReceiveTime = new lorrevia.com.Bridge.Common.UTCDateTime( bsx[ 2 ] );
                // int.Parse throws FormatException on non-numeric text and OverflowException
                // outside the Int32 range; the fields assigned above stay overwritten when that
                // happens.
                this.ReceiveNumber = int.Parse( bsx[ 3 ] );
                this.TransactionID = bsx[ 4 ];
                // Assigning KeyString rebuilds KeyDictionary from the decoded pairs.
                this.KeyString = bsx[ 5 ];
                this.ExtensionData = bsx[ 6 ];
                this.CreateTime = lorrevia.com.Bridge.Common.UTCDateTime.Parse( bsx[ 7 ] );
                this.UpdateTime = lorrevia.com.Bridge.Common.UTCDateTime.Parse( bsx[ 8 ] );
                this.UpdateCount = int.Parse( bsx[ 9 ] );
            }
        }

        /// <summary>
        /// レコードIDを取得
        /// </summary>
        public string RecordID { get; private set; } // 修正不可

        /// <summary>
        /// 拡張データの種別を取得または設定
        /// </summary>
        public string ExtensionType { get; set; }

        /// <summary>
        /// 受信時刻を取得または設定
        /// </summary>
        public lorrevia.com.Bridge.Common.UTCDateTime ReceiveTime { get; set; }

        /// <summary>
        /// 受信連番を取得または設定
        /// </summary>
        public int ReceiveNumber { get; set; }

        /// <summary>
        /// 追跡キーを取得または設定
        /// </summary>
        public string TransactionID { get; set; }

        /// <summary>
        /// 追跡キー構造体を取得または設定
        /// </summary>
        public string KeyString {

            get {

                // The slot count equals the number of pairs, so an empty dictionary gives a
                // container with zero slots.
                lorrevia.com.Bridge.Common.BSTRX bsx = new lorrevia.com.Bridge.Common.BSTRX( this.KeyDictionary.Keys.Count );
                int ix = 0;

                // Pairs are stored in the dictionary's enumeration order.
                foreach( System.Collections.Generic.KeyValuePair<string , string> pair in this.KeyDictionary ) {

                    // Each pair becomes a two-item container in Plain form nested in the outer
                    // one; for example {"A":"1","B":"2"} gives two outer items, the first holding
                    // A and 1, the second B and 2.
                    lorrevia.com.Bridge.Common.BSTRX bsxitm = new lorrevia.com.Bridge.Common.BSTRX( 2 );

                    bsxitm[ 0 ] = pair.Key;
                    bsxitm[ 1 ] = pair.Value;

                    bsx[ ix++ ] = bsxitm.Plain;
                }

                return bsx.Base64Extension;
            }

            set {

                // A new dictionary replaces the old one instead of being merged with it.
                this.KeyDictionary = new System.Collections.Generic.Dictionary<string , string>();

                lorrevia.com.Bridge.Common.BSTRX bsx1 = new lorrevia.com.Bridge.Common.BSTRX( value , lorrevia.com.Bridge.Common.BSTRX.StringStyle.PlainBase64Extension );

                // One outer item per stored pair.
                foreach( string itm in bsx1.Items ) {
                    // Inner items are parsed as Plain, matching bsxitm.Plain in the getter.
                    lorrevia.com.Bridge.Common.BSTRX bsx2 = new lorrevia.com.Bridge.Common.BSTRX( itm , lorrevia.com.Bridge.Common.BSTRX.StringStyle.Plain );
                    // Dictionary.Add throws ArgumentException if the same key appears twice in the
                    // string, and ArgumentNullException for a null key.
                    this.KeyDictionary.Add( bsx2[ 0 ] , bsx2[ 1 ] );
                }
            }
        }

        /// <summary>
        /// 追跡キー構造体ディクショナリーを取得または設定
        /// </summary>
        public System.Collections.Generic.Dictionary<string , string> KeyDictionary { get; set; }

        /// <summary>
        /// 拡張データを取得または設定
        /// </summary>
        public string ExtensionData { get; set; }

        /// <summary>
        /// 作成時刻を取得
        /// </summary>
        public lorrevia.com.Bridge.Common.UTCDateTime CreateTime { get; private set; } // 修正不可

        /// <summary>
        /// 更新時刻を取得
        /// </summary>
        public lorrevia.com.Bridge.Common.UTCDateTime UpdateTime { get; private set; } // 修正不可

        /// <summary>
        /// 更新カウントを取得
        /// </summary>
        public int UpdateCount { get; private set; } // 修正不可

        #endregion
    }
}
