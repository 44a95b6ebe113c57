/*
 * Wraps an open SqlConnection to an owner database. The connection is opened in the constructor
 * from a TBLOwner record, a TBLSharedDB record, or raw connection parameters, and all three routes
 * end in the six-string constructor. That constructor resolves the host through
 * IPEnvironments.GetIPAddr4Access, then builds the connection string with timeout and pool size
 * from UCSDBConnectCommon. Release, registered with DisposeBase before the connection is opened,
 * disposes the connection. ChangeOwner swaps the owner record on an existing connection and does
 * not reconnect.
 */
using System.Security.Principal;

using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// UCS管理者に関するクラス
    /// </summary>
    public class UCSDBConnectOwner : DisposeBase
    {
        /// <summary>
        /// テーブル型データ
        /// </summary>
        private TBLOwner m_TBLOwner;
        /// <summary>
        /// UCS管理者コード
        /// </summary>
        private string m_OwnerCD;
        /// <summary>
        /// 共有突合せ情報
        /// </summary>
        bool m_IsSharedOwnerDB;

        /// <summary>
        /// SQLコネクション
        /// </summary>
        private SqlConnection m_SQLConnection;
        
        /// <summary>
        /// UCS管理者情報の変更
        /// </summary>
        /// <param name="inNewTBLOwner">新UCS管理者情報</param>
        public void ChangeOwner(TBLOwner inNewTBLOwner)
        {
            // 非共有DBの場合はエラー
            if (inNewTBLOwner.IsSharedOwnerDB == false)
            {
                // Only a shared owner DB may be switched onto an existing connection. The new
                // record's flag is checked; the current record's flag is not.
                throw new DBUserException("Not Shared DB/UCSDBConnectOwner.ChangeTBLOwner");
            }

            // m_TBLOwner is null when the instance was built from TBLSharedDB or from raw
            // parameters, so only instances created from a TBLOwner can change owner.
            if (m_TBLOwner == null)
            {
                // 初期状態から変更が出来ない場合は、エラー
                throw new DBUserException("Not Shared DB/UCSDBConnectOwner.ChangeTBLOwner");
            }

            // DB FQDNが異なる場合はエラー
            if (inNewTBLOwner.OwnerDB_FQDN != m_TBLOwner.OwnerDB_FQDN )
            {
                // Uses ordinal, case-sensitive string comparison. Only the FQDN is compared, not
                // the port or the DB name.
                throw new DBUserException("DB FQDN Not Equal/UCSDBConnectOwner.ChangeTBLOwner");
            }

            // UCS管理者情報とコードを更新する
            m_TBLOwner = inNewTBLOwner;
            // The open SqlConnection is kept and now serves the new owner, and m_IsSharedOwnerDB
            // keeps its earlier value.
            m_OwnerCD = inNewTBLOwner.OwnerCD;
        }
        
        /// <summary>
        /// プロパティ TBLOwner
        /// </summary>
        public TBLOwner TBLOwner
        {
            get
            {
                return m_TBLOwner;
            }
        }

        /// <summary>
        /// プロパティ OwnerCD
        /// </summary>
        public string OwnerCD
        {
            get 
            {
                return m_OwnerCD;
            }
        }

        /// <summary>
        /// プロパティ SharedDB
        /// </summary>
        public bool IsSharedOwnerDB
        {
            get
            {
                return m_IsSharedOwnerDB;
            }
        }

        /// <summary>
        /// プロパティ SQLConnection
        /// </summary>
        public SqlConnection SQLConnection
        {
            get 
            {
                return m_SQLConnection;
            }
        }


        /// <summary>
        /// プロパティ TBLSharedDB
        /// </summary>
        public TBLSharedDB TBLSharedDB
        {
            get;
            // Only the TBLSharedDB constructor assigns this, so it stays null for instances built
            // the other two ways.
            private set;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inAPPName">アプリケーション名</param>
        /// <param name="inTBLOwner">UCS管理者テーブル</param>
        public UCSDBConnectOwner(string inAPPName, TBLOwner inTBLOwner)
                 : this(inAPPName, inTBLOwner.OwnerDB_FQDN, inTBLOwner.OwnerDB_Port, inTBLOwner.OwnerDB_DBName, inTBLOwner.OwnerDB_UserCD, inTBLOwner.OwnerDB_Password)
        {
            // Runs after the chained constructor has opened the connection, and overwrites the
            // empty defaults it set. If opening failed, the exception propagates and this body
            // never runs.
            m_TBLOwner            = inTBLOwner;
            m_OwnerCD             = inTBLOwner.OwnerCD;
            m_IsSharedOwnerDB     = inTBLOwner.IsSharedOwnerDB;
        }
 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inAPPName">アプリケーション名</param>
        /// <param name="inTBLSharedDB">共用UCS管理者テーブル</param>
        public UCSDBConnectOwner(string inAPPName, TBLSharedDB inTBLSharedDB)
                 : this(inAPPName, inTBLSharedDB.FQDN, inTBLSharedDB.Port.ToString(), inTBLSharedDB.DBName, inTBLSharedDB.UserCD, inTBLSharedDB.Password)
        {
            // Port is converted with ToString because the chained constructor takes the port as a
            // string. The owner fields stay at their null, empty and false defaults.
            this.TBLSharedDB = inTBLSharedDB;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inAPPName">アプリケーション名</param>
        /// <param name="inFQDN">DB FQDN</param>
        /// <param name="inPort">DB Port番号</param>
        /// <param name="inDBName">DB名</param>
        /// <param name="inDBUser">DBユーザー</param>
        /// <param name="inDBPassword">DBパスワード</param>
        public UCSDBConnectOwner(string inAPPName, string inFQDN, string inPort, string inDBName, string inDBUser, string inDBPassword)
        {
            // 終了処理を設定する
            SetRelease();

            // SetRelease is called before this block, so Release is registered even if opening
            // fails.
            try
            {
                m_TBLOwner        = null ;
                m_OwnerCD         = string.Empty ;
                m_IsSharedOwnerDB = false;

                // The resolved address, not the FQDN, goes into the connection string.
                string vIPAddr = IPEnvironments.GetIPAddr4Access(inFQDN);
                m_SQLConnection = new SqlConnection(GetSQLConnectString(inAPPName, vIPAddr, inPort, inDBName, inDBUser, inDBPassword));
                m_SQLConnection.Open();
            }
            catch
            {
                // Disposes a connection that was created but failed to open, and clears the field
                // so a later Release returns early. The bare throw rethrows with the original
                // stack trace.
                if (m_SQLConnection != null)
                {
                    m_SQLConnection.Dispose();
                    m_SQLConnection = null;
                }
                throw;
            }
        }
        
        /// <summary>
        /// SQL接続文字列の取得
        /// </summary>
        /// <param name="inAPPName">アプリケーション名</param>
        /// <param name="inFQDN">DB FQDN</param>
        /// <param name="inPort">DB Port番号</param>
        /// <param name="inDBName">DB名</param>
        /// <param name="inDBUser">DBユーザー</param>
        /// <param name="inDBPassword">DBパスワード</param>
        /// <returns>SQL接続文字列</returns>
        public static string GetSQLConnectString(string inAPPName, string inFQDN, string inPort, string inDBName, string inDBUser, string inDBPassword)
        {
            // The timeout and pool size come from UCSDBConnectCommon.INICentralENV_AccessInfo, not
            // from the parameters, so every owner connection shares them.
            return DBConnectionSQL.GetDBConnectString(
                        inAPPName                                ,
                        inFQDN                                   ,
                        inPort                                   ,
                        inDBName                                 ,
                        UCSDBConnectCommon.INICentralENV_AccessInfo.ConnectionTimeoutSeconds      ,
                        UCSDBConnectCommon.INICentralENV_AccessInfo.MaxPoolSize                   ,
                        inDBUser                                 ,
                        inDBPassword
                    );
        }
        
        /// <summary>
        /// 終了処理
        /// </summary>
        private void SetRelease()
        {
            // Hands Release to DisposeBase as a ReleaseMethod delegate.
            base.SetRelease(new ReleaseMethod(Release));
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        private void Release()
        {
            // After a failed construction or an earlier call, the field is already null, so
            // repeated calls do nothing.
            if (m_SQLConnection == null)
            {
                return;
            }
            m_SQLConnection.Dispose();
            m_SQLConnection = null;
        }
    }
}
