using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Base of the owner-DB tables: commands on a UCSDBConnectOwner (autocommit) or in a UCSDBTransactionOwner.
    /// In a shared owner DB every owner has its own tables, so the SQL's table names are qualified with the owner.
    /// </summary>
    public class TBLBaseOwner : DBTableSQLBase
    {
        /// <summary>
        /// A table name (a letter, two digits, T; or one in square brackets) that is not already qualified
        /// </summary>
        private static readonly Regex s_TableName = new Regex(@"(?<![\w.@#$\[\]])(\[[A-Za-z][0-9]{2}[Tt]\]|[A-Za-z][0-9]{2}[Tt]\b)", RegexOptions.CultureInvariant);

        protected TBLBaseOwner()
        {
        }

        #region Property
        /// <summary>
        /// Command timeout in seconds (CommandTimeoutSeconds of UCSCentralENV.ini)
        /// </summary>
        public static int CommandTimeout
        {
            get { return UCSDBConnectCommon.INICentralENV_AccessInfo.CommandTimeoutSeconds; }
        }
        #endregion

        #region GetSQLCommand
        public static SqlCommand GetSQLCommand(string inSQL, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return GetSQLCommand(inSQL, inUCSDBConnectOwner, CommandTimeout);
        }

        /// <summary>
        /// A command on the connection (the SQL qualified with the owner when the connection is a shared owner DB)
        /// </summary>
        public static SqlCommand GetSQLCommand(string inSQL, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            // Qualification happens here for every owner command, including PageControl cursor
            // scripts. Such scripts must not use other names shaped like a table name (a letter,
            // two digits, T).
            string tmpSQL = GetOwnerSQL(inSQL, inUCSDBConnectOwner.IsSharedOwnerDB, inUCSDBConnectOwner.OwnerCD);
            SqlCommand tmpCommand = new SqlCommand(tmpSQL, inUCSDBConnectOwner.SQLConnection);
            tmpCommand.CommandTimeout = inCommandTimeout;
            return tmpCommand;
        }

        public static SqlCommand GetSQLCommand(string inSQL, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return GetSQLCommand(inSQL, inUCSDBTransactionOwner, CommandTimeout);
        }

        /// <summary>
        /// A command enlisted in the transaction (the SQL qualified with the transaction's owner when it is a shared owner DB)
        /// </summary>
        public static SqlCommand GetSQLCommand(string inSQL, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            string tmpSQL = GetOwnerSQL(inSQL, inUCSDBTransactionOwner.IsSharedOwnerDB, inUCSDBTransactionOwner.OwnerCD);
            SqlCommand tmpCommand = new SqlCommand(tmpSQL, inUCSDBTransactionOwner.Connection, inUCSDBTransactionOwner.Transaction);
            tmpCommand.CommandTimeout = inCommandTimeout;
            return tmpCommand;
        }
        #endregion

        #region ExecuteNonQuery
        /// <summary>
        /// Runs the statement on the connection (autocommit); the number of rows it touched
        /// </summary>
        public static int ExecuteNonQuery(string inSQL, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            using (SqlCommand tmpCommand = GetSQLCommand(inSQL, inUCSDBConnectOwner))
            {
                return tmpCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the statement in the transaction; the number of rows it touched
        /// </summary>
        public static int ExecuteNonQuery(string inSQL, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            using (SqlCommand tmpCommand = GetSQLCommand(inSQL, inUCSDBTransactionOwner, inCommandTimeout))
            {
                return tmpCommand.ExecuteNonQuery();
            }
        }
        #endregion

        #region SQLQualification
        /// <summary>
        /// Qualifies every table name of the SQL (a letter, two digits, T; outside string literals) with the owner: A01T to OWNERCD.A01T
        /// </summary>
        public static string SQLQualification(string inSQL, string inOwnerCD)
        {
            // A null inSQL throws here, and an empty one returns empty. With owner O1, "select *
            // from A01T where X = 'B02T'" becomes "select * from O1.A01T where X = 'B02T'".
            StringBuilder tmpSQL = new StringBuilder(inSQL.Length + 64);
            int tmpStart = 0;
            while (tmpStart < inSQL.Length)
            {
                // Only the text before the next quote is matched, so a table name inside a string
                // value is never rewritten.
                int tmpQuote = inSQL.IndexOf('\'', tmpStart);
                int tmpCodeEnd = tmpQuote < 0 ? inSQL.Length : tmpQuote;
                tmpSQL.Append(s_TableName.Replace(inSQL.Substring(tmpStart, tmpCodeEnd - tmpStart), inOwnerCD + ".$1"));
                if (tmpQuote < 0)
                {
                    break;
                }

                // the literal up to its closing quote ('' inside it is a quote)
                int tmpEnd = tmpQuote + 1;
                while (tmpEnd < inSQL.Length)
                {
                    if (inSQL[tmpEnd] == '\'')
                    {
                        // A doubled quote is an escaped quote, so 'it''s A01T' stays one literal.
                        if (tmpEnd + 1 < inSQL.Length && inSQL[tmpEnd + 1] == '\'')
                        {
                            tmpEnd += 2;
                            continue;
                        }
                        break;
                    }
                    tmpEnd++;
                }
                // This steps past the closing quote. An unterminated literal is copied unchanged
                // to the end of the SQL.
                tmpEnd = System.Math.Min(tmpEnd + 1, inSQL.Length);
                tmpSQL.Append(inSQL, tmpQuote, tmpEnd - tmpQuote);
                tmpStart = tmpEnd;
            }
            return tmpSQL.ToString();
        }

        private static string GetOwnerSQL(string inSQL, bool inIsSharedOwnerDB, string inOwnerCD)
        {
            // Private owner DBs and an empty owner code get the SQL unchanged. Names preceded by a
            // dot, @, # or a bracket are never matched, so already-qualified names, variables and
            // temp tables are left alone.
            if (inIsSharedOwnerDB && !string.IsNullOrEmpty(inOwnerCD))
            {
                return SQLQualification(inSQL, inOwnerCD);
            }
            return inSQL;
        }
        #endregion
    }
}
