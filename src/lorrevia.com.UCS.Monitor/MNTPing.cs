using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A ping sample of an endpoint: answered and failed tries and the response times
    /// </summary>
    public class MNTPing : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTPing(string inNodeID,
            UTCDateTime inCommitTime,
            string inForDisplayEndpoint,
            int inSuccessCount,
            int inFailCount,
            long inMinimumResponseTimeMilliSeconds,
            long inMaximumResponseTimeMilliSeconds,
            long inTotalAverageResponseTimeMilliSeconds)
            : base(inNodeID, inCommitTime)
        {
            ForDisplayEndpoint = inForDisplayEndpoint;
            // With SuccessCount 0 there is no mean to take, and dividing the total by it would
            // divide by zero.
            SuccessCount = inSuccessCount;
            FailCount = inFailCount;
            MinimumResponseTimeMilliSeconds = inMinimumResponseTimeMilliSeconds;
            MaximumResponseTimeMilliSeconds = inMaximumResponseTimeMilliSeconds;
            // Only answered tries weigh in. Across records, the mean is the sum of the totals over
            // the sum of SuccessCount: 10 x 4 plus 30 x 1 is 70, and 70 / 5 = 14 ms.
            TotalAverageResponseTimeMilliSeconds = inTotalAverageResponseTimeMilliSeconds;
        }

        /// <summary>
        /// The endpoint as shown
        /// </summary>
        public string ForDisplayEndpoint { get; private set; }

        /// <summary>
        /// Number of answered tries
        /// </summary>
        public int SuccessCount { get; private set; }

        /// <summary>
        /// Number of failed tries
        /// </summary>
        public int FailCount { get; private set; }

        /// <summary>
        /// Shortest response time in milliseconds
        /// </summary>
        public long MinimumResponseTimeMilliSeconds { get; private set; }

        /// <summary>
        /// Longest response time in milliseconds
        /// </summary>
        public long MaximumResponseTimeMilliSeconds { get; private set; }

        /// <summary>
        /// Average response time x answered tries, in milliseconds
        /// </summary>
        public long TotalAverageResponseTimeMilliSeconds { get; private set; }
    }
}
