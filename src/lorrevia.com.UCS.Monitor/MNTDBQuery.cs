using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// One run of a DB query: its response time (negative: the query failed)
    /// </summary>
    public class MNTDBQuery : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTDBQuery(string inNodeID,
            UTCDateTime inCommitTime,
            string inDBName,
            string inDBNameForDisplay,
            string inQueryCD,
            string inQueryCDForDisplay,
            long inResponseTimeMilliSeconds)
            : base(inNodeID, inCommitTime)
        {
            // Plain names identify the DB and the query, and display names are kept beside them
            // for showing.
            DBName = inDBName;
            DBNameForDisplay = inDBNameForDisplay;
            QueryCD = inQueryCD;
            QueryCDForDisplay = inQueryCDForDisplay;
            // Negative means the run failed, not that it was fast. Left in, failures skew a mean:
            // averaging 100 with -1 gives 49.5.
            ResponseTimeMilliSeconds = inResponseTimeMilliSeconds;
        }

        /// <summary>
        /// The DB
        /// </summary>
        public string DBName { get; private set; }

        /// <summary>
        /// The DB as shown
        /// </summary>
        public string DBNameForDisplay { get; private set; }

        /// <summary>
        /// The query
        /// </summary>
        public string QueryCD { get; private set; }

        /// <summary>
        /// The query as shown
        /// </summary>
        public string QueryCDForDisplay { get; private set; }

        /// <summary>
        /// Response time in milliseconds (negative: failed)
        /// </summary>
        public long ResponseTimeMilliSeconds { get; private set; }
    }
}
