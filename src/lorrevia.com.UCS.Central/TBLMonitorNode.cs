using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// A99T: the monitor's row of a node (one per node, inserted with the node, deleted by the node's delete);
    /// also reads the agent versions the node's instances report
    /// </summary>
    /// <description>
    ///    A99000  NodeID        m_NodeID
    ///    A99001  NodeCD        m_NodeCD
    ///    A99901  CreateTime / A99902 UpdateTime / A99903 UpdateCount
    /// </description>
    public class TBLMonitorNode : TBLBaseOwner
    {
        #region Fields
        /// <summary>
        /// The first agent version that reports its Azure deployment id (the version of the instance-keyed monitor records, KeyVersion_010700)
        /// </summary>
        private static readonly Version s_ReadyAzureDeploymentIDVersion = new Version(1, 7);

        /// <summary>
        /// A version number in a watcher version text (two to four numbers separated by dots)
        /// </summary>
        private static readonly Regex s_VersionNumber = new Regex(@"\d+(\.\d+){1,3}", RegexOptions.CultureInvariant);

        private string m_NodeID;
        private string m_NodeCD;
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        private int m_UpdateCount;
        #endregion

        #region Constructor
        /// <summary>
        /// The monitor's row of the node
        /// </summary>
        public TBLMonitorNode(TBLNode inTBLNode)
        {
            // The row is keyed by the node's own ID and code, so it matches the node one to one.
            m_NodeID = inTBLNode.NodeID;
            m_NodeCD = inTBLNode.NodeCD;
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }
        #endregion

        #region Insert
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int UpCount = cmd.ExecuteNonQuery();
                // The insert must write exactly one row; any other count throws so the caller's
                // transaction does not go on as if the node's row exists.
                if (UpCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + UpCount.ToString());
                }
            }
        }

        private string InsertSQL()
        {
            // Creation and update time are taken from one clock reading, so a new row always has
            // A99901 equal to A99902; UpdateTime gets its own object built from the same instant.
            m_CreateTime = UTCDateTime.NowDateTime;
            m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

            return "insert into A99T (A99000,A99001,A99901,A99902,A99903) values ("
                + SetDBString(m_NodeID) + ","
                + SetDBString(m_NodeCD) + ","
                + SetDBUTCDateTime(m_CreateTime) + ","
                + SetDBUTCDateTime(m_UpdateTime) + ","
                + SetDBInt(m_UpdateCount)
                + ")";
        }
        #endregion

        #region WatcherVersion
        /// <summary>
        /// Whether the agent of this version reports its Azure deployment id (false where the text holds no version number)
        /// </summary>
        public static bool CheckReadyAzureDeploymentID(string inWatcherVersion)
        {
            Version tmpVersion = GetVersion(inWatcherVersion);
            if (tmpVersion == null)
            {
                return false;
            }
            // Missing parts of a Version compare as lower than zero, so "1.7.0" (build 0) ranks
            // above 1.7 (build -1) and passes, while "1.6.9" fails.
            return tmpVersion >= s_ReadyAzureDeploymentIDVersion;
        }

        /// <summary>
        /// The watcher version for display after the prefix ("Agent Version: 1.7.0.0"); empty where no version was reported
        /// </summary>
        public static string GetEditWatcherVersion(string inPrefix, string inWatcherVersion)
        {
            if (string.IsNullOrWhiteSpace(inWatcherVersion))
            {
                return string.Empty;
            }
            // The text is shown trimmed, and whitespace-only text counts as not reported.
            return inPrefix + " " + inWatcherVersion.Trim();
        }

        /// <summary>
        /// The first version number in the text, or null
        /// </summary>
        private static Version GetVersion(string inWatcherVersion)
        {
            // Whitespace-only text gets past this check but finds no match below, so it also ends
            // as null.
            if (string.IsNullOrEmpty(inWatcherVersion))
            {
                return null;
            }
            // Only the first dotted number counts, so "Watcher 1.8.2 (build 5)" yields 1.8.2; a
            // bare "7" has no dot, does not match, and gives null.
            Match tmpMatch = s_VersionNumber.Match(inWatcherVersion);
            Version tmpVersion;
            // A match can still fail to parse, for example when a part overflows an int, and that
            // also gives null.
            if (!tmpMatch.Success || !Version.TryParse(tmpMatch.Value, out tmpVersion))
            {
                return null;
            }
            return tmpVersion;
        }
        #endregion
    }
}
