/*
 * Maps rows of table C11T to TBLMailNotification objects and writes them back. Static readers run
 * a given SELECT or a primary-key lookup, optionally under an update lock, and build one object
 * per row through SetRecord. Insert, Update and Delete compose SQL from the property values and
 * run it on a UCSDBTransactionOwner; Update and Delete only touch the row if its C11903 counter
 * still equals the value the caller read. MailNotificationName has no column of its own: the
 * private Information property packs it into C11101 and unpacks it on read. SetDefault turns a
 * record into the fixed default entry.
 */
namespace lorrevia.com.UCS.Central
{

    // class---------------------------------------------------------
    /// <summary>
    /// TBLMailNotification Class.
    /// </summary>
    public class TBLMailNotification :
        TBLBaseOwner
    {
        #region 静的(Static) -

        // メソッド(Method)-----------------------------------------
        #region BasicSelectSQL --------------------------------------------------------
        #region 複数レコード -

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotification配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <returns>TBLMailNotification配列</returns>
        public static TBLMailNotification[] GetTBLMailNotifications( string inSelect , UCSDBConnectOwner inUCSDBConnectOwner ) {

            // The SELECT must return C11000, C11001, C11002, C11101, C11901, C11902 and C11903,
            // since SetRecord reads each of them by name.
            return doGetTBLMailNotifications( GetSQLCommand( inSelect , inUCSDBConnectOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotification配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLMailNotification配列</returns>
        public static TBLMailNotification[] GetTBLMailNotifications(
            string inSelect , UCSDBConnectOwner inUCSDBConnectOwner , int inCommandTimeout
         ) {

             // Same as the two-argument form, but inCommandTimeout is handed to GetSQLCommand for
             // the new command.
             return doGetTBLMailNotifications( GetSQLCommand( inSelect , inUCSDBConnectOwner , inCommandTimeout ) );
         }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotification配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <returns>TBLMailNotification配列</returns>
        public static TBLMailNotification[] GetTBLMailNotifications( string inSelect , UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Runs the query on the transaction owner, so the read can share a transaction with
            // later writes.
            return doGetTBLMailNotifications( GetSQLCommand( inSelect , inUCSDBTransactionOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotification配列を取得します。
        /// </summary>
        /// <param name="inSelect">抽出のためのSQL</param>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLMailNotification配列</returns>
        public static TBLMailNotification[] GetTBLMailNotifications(
            string inSelect , UCSDBTransactionOwner inUCSDBTransactionOwner , int inCommandTimeout
        ) {

            // Transaction form with an explicit command timeout.
            return doGetTBLMailNotifications( GetSQLCommand( inSelect , inUCSDBTransactionOwner , inCommandTimeout ) );
        }

        /// <summary>
        /// 指定SqlCommandによる抽出結果を持つTBLMailNotification配列を取得します。
        /// </summary>
        /// <param name="incmd">抽出のためのIDbCommand</param>
        /// <returns>TBLMailNotification配列</returns>
        private static TBLMailNotification[] doGetTBLMailNotifications( System.Data.SqlClient.SqlCommand incmd ) {

            // One object per row in reader order; no rows give an empty array rather than null.
            System.Collections.Generic.List<TBLMailNotification> lst = new System.Collections.Generic.List<TBLMailNotification>();

            // The command given is disposed here together with the reader, so each call needs a
            // fresh command.
            using( incmd )
            using( System.Data.SqlClient.SqlDataReader rd = incmd.ExecuteReader() ) {

                while( rd.Read() ) {

                    // Values are copied out of the current row before the next Read moves the
                    // reader on.
                    TBLMailNotification tbl = new TBLMailNotification( rd );
                    lst.Add( tbl );
                }
            }

            return lst.ToArray();
        }
        #endregion

        #region レコード -

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <returns>TBLMailNotification</returns>
        public static TBLMailNotification GetTBLMailNotification( UCSDBConnectOwner inUCSDBConnectOwner , string inPrimaryKey ) {

            // The key, formatted by SetDBString, fills {0} in c_UniqueSelect; a key with no row
            // yields null, not an exception.
            return doGetTBLMailNotification( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBConnectOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="inUCSDBConnectOwner">DB接続クラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLMailNotification</returns>
        public static TBLMailNotification GetTBLMailNotification( UCSDBConnectOwner inUCSDBConnectOwner , string inPrimaryKey , int inCommandTimeout ) {

            // Primary-key lookup on a plain connection with an explicit command timeout.
            return doGetTBLMailNotification( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBConnectOwner , inCommandTimeout ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <returns>TBLMailNotification</returns>
        public static TBLMailNotification GetTBLMailNotification( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey ) {

            // Primary-key lookup on the transaction owner, without a lock hint.
            return doGetTBLMailNotification( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLMailNotification</returns>
        public static TBLMailNotification GetTBLMailNotification( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey , int inCommandTimeout ) {

            // Primary-key lookup on the transaction owner with an explicit command timeout.
            return doGetTBLMailNotification( GetSQLCommand( string.Format( c_UniqueSelect , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner , inCommandTimeout ) );
        }
        #endregion

        #region UNIQUE SELECT(指定SQLによる抽出) --------------------------------------
        #region 複数レコード -
        #endregion

        #region レコード -

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <returns>TBLMailNotification</returns>
        public static TBLMailNotification GetTBLMailNotificationWithLock( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey ) {

            // Reading with UPDLOCK holds an update lock on the row until the transaction ends, so
            // a concurrent transaction using this method on the same key waits here instead of
            // reading the same C11903 value.
            return doGetTBLMailNotification( GetSQLCommand( string.Format( c_UniqueSelectLock , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner ) );
        }

        /// <summary>
        /// 指定SQLによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inPrimaryKey">主キー</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        /// <returns>TBLMailNotification</returns>
        public static TBLMailNotification GetTBLMailNotificationWithLock( UCSDBTransactionOwner inUCSDBTransactionOwner , string inPrimaryKey , int inCommandTimeout ) {

            // Locked lookup with an explicit command timeout.
            return doGetTBLMailNotification( GetSQLCommand( string.Format( c_UniqueSelectLock , SetDBString( inPrimaryKey ) ) , inUCSDBTransactionOwner , inCommandTimeout ) );
        }
        #endregion
        #endregion

        /// <summary>
        /// 指定SqlCommandによる抽出結果を持つTBLMailNotificationを取得します。
        /// </summary>
        /// <param name="incmd">抽出のためのIDbCommand</param>
        /// <returns>TBLMailNotification</returns>
        private static TBLMailNotification doGetTBLMailNotification( System.Data.SqlClient.SqlCommand incmd ) {

            // Command and reader are disposed here, including on the early returns.
            using( incmd )
            using( System.Data.SqlClient.SqlDataReader rd = incmd.ExecuteReader() ) {

                // No matching row returns null, so callers must check before using the result.
                if( rd.HasRows == false ) {
                    return null;
                }

                if( rd.Read() == false ) {
                    return null;
                }

                // Only the first row becomes an object; any further rows are ignored.
                return new TBLMailNotification( rd );
            }
        }
        #endregion --
        #endregion

        #region クエリー(Query) ----------------------------------------------------
        /// <summary>
        /// Used by the plain primary-key lookups.
        /// </summary>
        private const string c_UniqueSelect = "Select * From C11T Where C11000 = {0}";
        /// <summary>
        /// Variant with the UPDLOCK table hint, used by the WithLock lookups.
        /// </summary>
        private const string c_UniqueSelectLock = "Select * From C11T with (UPDLOCK) Where C11000 = {0}";

        // メソッド-------------------------------------------------
        #region INSERT/TBLMailNotification ------------------------------
        /// <summary>
        /// TBLMailNotification レコードを挿入します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        public void Insert( UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Uses the static default TBLBaseOwner.CommandTimeout.
            this.Insert( inUCSDBTransactionOwner , TBLBaseOwner.CommandTimeout );
        }

        /// <summary>
        /// TBLMailNotification レコードを挿入します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        /// <param name="inCommandTimeout"></param>
        public void Insert( UCSDBTransactionOwner inUCSDBTransactionOwner , int inCommandTimeout ) {

            // InsertSQL sets CreateTime and UpdateTime before the command exists, and a failed
            // insert leaves those new values on the object.
            using( System.Data.SqlClient.SqlCommand cmd = TBLBaseOwner.GetSQLCommand( this.InsertSQL() , inUCSDBTransactionOwner , inCommandTimeout ) ) {

                int upctn = cmd.ExecuteNonQuery();

                // A row count other than 1 raises SQLNonQueryException with the count in its
                // message.
                if( upctn != 1 ) {
                    throw new lorrevia.com.Bridge.DB.SQLNonQueryException( "Insert Error : UpCount=" + upctn.ToString() );
                }
            }
            return;
        }

        /// <summary>
        /// TBLMailNotification挿入SQLを取得します。
        /// </summary>
        /// <returns>TBLMailNotification挿入SQLの文字列</returns>
        private string InsertSQL() {

            // 書込み時刻記録, 挿入更新共に新規書込み時刻を代入
            this.CreateTime = lorrevia.com.Bridge.Common.UTCDateTime.NowDateTime ;
            // UpdateTime gets the same instant as CreateTime by copying the DateTime into the
            // existing object; UpdateCount is written unchanged.
            this.UpdateTime.DateTime = this.CreateTime.DateTime;

            // Seven columns: ID, CD, IsEnable, the packed Information string, the two times and
            // the counter. IsEnable goes through SetDBBoolString, so C11002 holds a string form of
            // the flag that SetRecord turns back with GetDBBoolString.
            return "insert into C11T (C11000,C11001,C11002,C11101,C11901,C11902,C11903) values ("
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.MailNotificationID ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.MailNotificationCD ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBBoolString( this.IsEnable ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.Information ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.CreateTime ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.UpdateTime ) + ","
                   + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( this.UpdateCount ) + ")";
        }
        #endregion

        #region UPDATE/TBLMailNotification ------------------------------
        /// <summary>
        /// MailNotificationのDB内容を更新します。
        /// 更新後、カウントアップされます。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        public void Update( UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // Uses the object's own UpdateCount as the counter the row is expected to have.
            this.Update( inUCSDBTransactionOwner , this.UpdateCount , TBLBaseOwner.CommandTimeout );
        }

        /// <summary>
        /// MailNotificationのDB内容を更新します。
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
        /// MailNotificationのDB内容を更新します。
        /// 更新後、カウントアップされます。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner">DBトランザクションクラス</param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        public void Update( UCSDBTransactionOwner inUCSDBTransactionOwner , int inUpCount , int inCommandTimeout ) {

            #region 例外対応用変数
            // Counter and time are saved first because UpdateSQL changes both before the statement
            // runs.
            int bkupctn = this.UpdateCount;
            // A separate UTCDateTime holding the old time, kept for the restore on failure.
            lorrevia.com.Bridge.Common.UTCDateTime bkuptim = new lorrevia.com.Bridge.Common.UTCDateTime( this.UpdateTime.DateTime );
            #endregion

            try {
                // Building the SQL is the step that raises UpdateCount and stamps UpdateTime.
                using( System.Data.SqlClient.SqlCommand cmd = TBLBaseOwner.GetSQLCommand( this.UpdateSQL( inUpCount ) , inUCSDBTransactionOwner , inCommandTimeout ) ) {

                    int upctn = cmd.ExecuteNonQuery();

                    // Example: an object read with UpdateCount 5 sends C11903=6 WHERE C11903 = 5;
                    // if another writer already stored 6 or deleted the row, nothing matches,
                    // upctn is 0, and the object goes back to 5 and its old time before the
                    // exception.
                    if( upctn != 1 ) {
                        this.UpdateCount = bkupctn;
                        this.UpdateTime = bkuptim;
                        throw new lorrevia.com.Bridge.DB.SQLNonQueryException( "Update Error : UpCount=" + upctn.ToString() );
                    }
                }
            }
            catch {

                // Runs for every exception from the try block, including the one thrown above, so
                // the object is restored on each failure path and the exception is rethrown
                // unchanged.
                this.UpdateCount = bkupctn;
                this.UpdateTime = bkuptim;
                throw;
            }

            return;
        }

        /// <summary>
        /// TBLMailNotification 更新SQLを取得します。
        /// </summary>
        /// <param name="inUpCount">更新カウント(旧)</param>
        /// <returns>TBLMailNotification更新SQLの文字列</returns>
        private string UpdateSQL( int inUpCount ) {

            // 更新カウンタ カウントアップ, 更新時刻記録
            this.UpdateCount += 1;
            // Happens while the SQL is composed, which is why Update keeps backups.
            this.UpdateTime = lorrevia.com.Bridge.Common.UTCDateTime.NowDateTime;

            // SET covers every column except the key C11000. The WHERE clause uses the old counter
            // inUpCount while SET stores the incremented one, so a record changed by someone else
            // in the meantime matches no row. MailNotificationName reaches the table only through
            // Information in C11101.
            return
                "UPDATE C11T SET "
                + "C11001=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.MailNotificationCD ) + ","
                + "C11002=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBBoolString( this.IsEnable ) + ","
                + "C11101=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.Information ) + ","
                               + "C11901=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.CreateTime ) + ","
                               + "C11902=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBUTCDateTime( this.UpdateTime ) + ","
                               + "C11903=" + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( this.UpdateCount ) +
                             " WHERE C11000 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.MailNotificationID ) +
                             " and   C11903 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( inUpCount );
        }
        #endregion

        #region DELETE/TBLMailNotification ------------------------------
        /// <summary>
        /// TBLMailNotification レコードを削除します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        public void Delete( UCSDBTransactionOwner inUCSDBTransactionOwner ) {

            // The expected counter is the object's own UpdateCount.
            this.Delete( inUCSDBTransactionOwner , this.UpdateCount );
        }

        /// <summary>
        /// TBLMailNotification レコードを削除します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        public void Delete( UCSDBTransactionOwner inUCSDBTransactionOwner , int inUpCount ) {

            // Uses the static default TBLBaseOwner.CommandTimeout.
            this.Delete( inUCSDBTransactionOwner , inUpCount , TBLBaseOwner.CommandTimeout );
        }

        /// <summary>
        /// TBLMailNotification レコードを削除します。
        /// </summary>
        /// <param name="inUCSDBTransactionOwner"></param>
        /// <param name="inUpCount">更新カウント(旧)</param>
        /// <param name="inCommandTimeout">コマンドタイムアウト</param>
        public void Delete( UCSDBTransactionOwner inUCSDBTransactionOwner , int inUpCount , int inCommandTimeout ) {

            // Removes the row only if its counter still equals inUpCount; the object itself is
            // left as it was.
            using( System.Data.SqlClient.SqlCommand cmd = TBLBaseOwner.GetSQLCommand( "Delete from C11T WHERE C11000 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBString( this.MailNotificationID ) + " and C11903 = " + lorrevia.com.Bridge.DB.DBTableSQLBase.SetDBInt( inUpCount ) , inUCSDBTransactionOwner , inCommandTimeout ) ) {
                int upctn = cmd.ExecuteNonQuery();

                // A count of 0 means the row is already gone or has been updated since inUpCount
                // was read.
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
        /// TBLMailNotificationクラスのインスタンスを生成します。
        /// </summary>
        public TBLMailNotification(
        ) {

            // A default-constructed record gets a new ID and starting values, ready for Insert.
            this.ClearRecord();
        }

        /// <summary>
        /// IDataReaderから与えられるTBLMailNotificationクラスのインスタンスを生成します。
        /// </summary>
        ///<param name="inSqlReader"></param>
        public TBLMailNotification( System.Data.SqlClient.SqlDataReader inSqlReader ) {

            // The caller must already have positioned the reader on a row with Read.
            this.SetRecord( inSqlReader );
        }
        #endregion

        #region プライベート(Private) メソッド ------------------------------------------

        /// <summary>
        /// レコードをクリアします。
        /// </summary>
        private void ClearRecord() {

            // Each new object gets its own ID from GUID.GetGUID.
            this.MailNotificationID = lorrevia.com.Bridge.Common.GUID.GetGUID();
            this.MailNotificationCD = string.Empty;
            // New records start enabled.
            this.IsEnable = true;
            // Sets the name directly; Information has no storage of its own and is derived from
            // this property.
            this.MailNotificationName = string.Empty;
            this.CreateTime = lorrevia.com.Bridge.Common.UTCDateTime.InitialDateTime;
            this.UpdateTime = lorrevia.com.Bridge.Common.UTCDateTime.InitialDateTime;
            this.UpdateCount = 0;
        }

        /// <summary>
        /// IDataReaderからレコードを読出します。
        /// </summary>
        /// <param name="inSqlReader">読出し元IDataReader</param>
        private void SetRecord( System.Data.SqlClient.SqlDataReader inSqlReader ) {

            this.MailNotificationID = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "C11000" ] );
            this.MailNotificationCD = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "C11001" ] );
            // C11002 holds the flag as a string, which GetDBBoolString turns back into a bool.
            this.IsEnable = lorrevia.com.Bridge.DB.DBSQLControl.GetDBBoolString( inSqlReader[ "C11002" ] );
            // Assigning Information runs its setter, which unpacks the stored string into
            // MailNotificationName.
            this.Information = lorrevia.com.Bridge.DB.DBSQLControl.GetDBString( inSqlReader[ "C11101" ] );
            this.CreateTime = lorrevia.com.Bridge.DB.DBSQLControl.GetDBUTCDateTime( inSqlReader[ "C11901" ] );
            this.UpdateTime = lorrevia.com.Bridge.DB.DBSQLControl.GetDBUTCDateTime( inSqlReader[ "C11902" ] );
            // The counter read here is the value Update and Delete later expect the row to still
            // have.
            this.UpdateCount = lorrevia.com.Bridge.DB.DBSQLControl.GetDBInt( inSqlReader[ "C11903" ] );
        }
        #endregion

        #region パブリック(Public) プロパティ -------------------------------------------

        /// <summary>
        /// デフォルトメールアドレスのID定義
        /// </summary>
        public static string DefaultID { get { return "314B9EB33DF3465CB3053A7B8B998747" ; } }

        /// <summary>
        /// デフォルトメールアドレスのCD定義
        /// </summary>
        public static string DefaultCD { get { return "_DEFAULT" ; } }

        /// <summary>
        /// デフォルトメールアドレスのName定義
        /// </summary>
        public static string DefaultName { get { return "Default Mail Address" ; } }

        /// <summary>
        /// レコードをデフォルトに設定
        /// </summary>
        public void SetDefault() {

            // Overwrites the ID, CD and name with the fixed default values; IsEnable, the times
            // and the counter are left as they are.
            this.MailNotificationID = TBLMailNotification.DefaultID ;
            this.MailNotificationCD = TBLMailNotification.DefaultCD ;
            this.MailNotificationName = TBLMailNotification.DefaultName ;
        }

        /// <summary>
        /// メールアドレスIDを取得
        /// </summary>
        public string MailNotificationID { get; private set; } 

        /// <summary>
        /// メールアドレスCDを取得または設定
        /// </summary>
        public string MailNotificationCD { get; set; }

        /// <summary>
        /// 有効フラグを取得または設定
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 作成時刻を取得
        /// </summary>
        public lorrevia.com.Bridge.Common.UTCDateTime CreateTime { get; private set; }

        /// <summary>
        /// 更新時刻を取得
        /// </summary>
        public lorrevia.com.Bridge.Common.UTCDateTime UpdateTime { get; private set; }

        /// <summary>
        /// 更新カウントを取得
        /// </summary>
        public int UpdateCount { get; private set; }

        /// <summary>
        /// Private bridge between MailNotificationName and column C11101: InsertSQL, UpdateSQL and
        /// SetRecord go through it, and it stores the name as the only item of a one-slot
        /// container.
        /// </summary>
        private string Information {

            get {

                // One slot; storing more fields here would need a larger count and matching
                // indexes in the setter.
                lorrevia.com.Bridge.Common.BSTRX bsx = new lorrevia.com.Bridge.Common.BSTRX( 1 );

                bsx[0] = this.MailNotificationName;

                // Base64Extension is the form the setter parses back as PlainBase64Extension.
                return bsx.Base64Extension;
            }

            set {

                lorrevia.com.Bridge.Common.BSTRX bsx = new lorrevia.com.Bridge.Common.BSTRX( value , lorrevia.com.Bridge.Common.BSTRX.StringStyle.PlainBase64Extension );

                // Only slot 0 is read, which is where the getter puts the name.
                this.MailNotificationName = bsx[ 0 ];
            }
        }

        /// <summary>
        /// メールアドレスを取得または設定
        /// </summary>
        public string MailNotificationName { get; set; }
        #endregion
    }
}
