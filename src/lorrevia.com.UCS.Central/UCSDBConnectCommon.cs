/*
 * Opens a SQL Server connection to the common database at construction, building the connection
 * string from access settings that are created once and shared by every instance. Release is
 * registered with DisposeBase before the connection is opened. If opening fails, Release runs at
 * once and the exception is rethrown. Release disposes the connection and clears the field, so
 * SQLConnection then gives null.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Connection to the common DB (tables Z..), opened from the settings of UCSCentralENV.ini; Dispose closes it
    /// </summary>
    public class UCSDBConnectCommon : DisposeBase
    {
        #region Static
        private static readonly object s_Lock = new object();
        private static INICentralENV_AccessInfo s_INICentralENV_AccessInfo;

        /// <summary>
        /// Access settings of the central DBs (read once, on first use)
        /// </summary>
        public static INICentralENV_AccessInfo INICentralENV_AccessInfo
        {
            get
            {
                // Locking every read means concurrent first callers create the settings object
                // only once.
                lock (s_Lock)
                {
                    if (s_INICentralENV_AccessInfo == null)
                    {
                        s_INICentralENV_AccessInfo = new INICentralENV_AccessInfo();
                    }
                    return s_INICentralENV_AccessInfo;
                }
            }
        }
        #endregion

        #region Fields
        private SqlConnection m_SQLConnection;
        #endregion

        #region Constructor
        /// <summary>
        /// Opens the common DB
        /// </summary>
        /// <param name="inAPPName">application name (sent to the server)</param>
        public UCSDBConnectCommon(string inAPPName)
        {
            // Registered before the connection exists, so DisposeBase is given the same cleanup
            // that the catch below calls.
            base.SetRelease(new ReleaseMethod(Release));

            try
            {
                m_SQLConnection = new SqlConnection(GetSQLConnectString(inAPPName));
                m_SQLConnection.Open();
            }
            catch
            {
                // Disposes a connection that was created but failed to open, then rethrows the
                // original exception unchanged.
                Release();
                throw;
            }
        }
        #endregion

        #region Property
        public SqlConnection SQLConnection
        {
            get { return m_SQLConnection; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Connection string of the common DB
        /// </summary>
        private static string GetSQLConnectString(string inAPPName)
        {
            // The host setting is resolved through IPEnvironments.GetIPAddr4Access, and the port
            // is turned into text, before both are joined with the shared name, timeout, pool size
            // and credentials.
            return DBConnectionSQL.GetDBConnectString(
                        inAPPName,
                        IPEnvironments.GetIPAddr4Access(INICentralENV_AccessInfo.CommonDBHost),
                        INICentralENV_AccessInfo.CommonDBPort.ToString(),
                        INICentralENV_AccessInfo.CommonDBName,
                        INICentralENV_AccessInfo.ConnectionTimeoutSeconds,
                        INICentralENV_AccessInfo.MaxPoolSize,
                        INICentralENV_AccessInfo.CommonDBUser,
                        INICentralENV_AccessInfo.CommonDBPassword);
        }

        private void Release()
        {
            // The field is null when construction failed before the connection was created, or
            // when Release already ran, so a second call does nothing.
            if (m_SQLConnection == null)
            {
                return;
            }
            m_SQLConnection.Dispose();
            m_SQLConnection = null;
        }
        #endregion
    }
}
