using System.Data.SqlClient;

using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Base of the common-DB tables: commands on a UCSDBConnectCommon (autocommit) or in a UCSDBTransactionCommon
    /// </summary>
    public class TBLBaseCommon : DBTableSQLBase
    {
        protected TBLBaseCommon()
        {
        }

        #region Property
        /// <summary>
        /// Command timeout in seconds (CommandTimeoutSeconds of UCSCentralENV.ini)
        /// </summary>
        public static int CommandTimeout
        {
            // The value is read from the INI settings at every access, so TBLBaseOwner commands
            // get the same timeout.
            get { return UCSDBConnectCommon.INICentralENV_AccessInfo.CommandTimeoutSeconds; }
        }
        #endregion

        #region GetSQLCommand
        /// <summary>
        /// The caller owns the returned command and must dispose it. Common-DB SQL is sent as
        /// given, with no owner qualification.
        /// </summary>
        public static SqlCommand GetSQLCommand(string inSQL, UCSDBConnectCommon inUCSDBConnectCommon)
        {
            return GetSQLCommand(inSQL, inUCSDBConnectCommon, CommandTimeout);
        }

        public static SqlCommand GetSQLCommand(string inSQL, UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
        {
            SqlCommand tmpCommand = new SqlCommand(inSQL, inUCSDBConnectCommon.SQLConnection);
            tmpCommand.CommandTimeout = inCommandTimeout;
            return tmpCommand;
        }

        /// <summary>
        /// A command enlisted in the transaction
        /// </summary>
        public static SqlCommand GetSQLCommand(string inSQL, UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            return GetSQLCommand(inSQL, inUCSDBTransactionCommon, CommandTimeout);
        }

        /// <summary>
        /// SqlClient requires both Connection and Transaction on every command run while the
        /// transaction is open on that connection.
        /// </summary>
        public static SqlCommand GetSQLCommand(string inSQL, UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            SqlCommand tmpCommand = new SqlCommand(inSQL, inUCSDBTransactionCommon.Connection, inUCSDBTransactionCommon.Transaction);
            tmpCommand.CommandTimeout = inCommandTimeout;
            return tmpCommand;
        }
        #endregion

        #region ExecuteNonQuery
        /// <summary>
        /// Runs the statement in the transaction; the number of rows it touched
        /// </summary>
        public static int ExecuteNonQuery(string inSQL, UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            // The command is disposed here. For statements other than INSERT, UPDATE and DELETE
            // the returned count is -1.
            using (SqlCommand tmpCommand = GetSQLCommand(inSQL, inUCSDBTransactionCommon, inCommandTimeout))
            {
                return tmpCommand.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
