using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A network sample of a NIC: bytes per second received and sent, and their totals (rate x minutes)
    /// </summary>
    public class MNTNetwork : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTNetwork(string inNodeID,
            UTCDateTime inCommitTime,
            string inNICName,
            double inWatchMinutes,
            float inReceivedBytesPerSec,
            float inSentBytesPerSec,
            double inTotalReceivedBytesPerSec,
            double inTotalSentBytesPerSec)
            : base(inNodeID, inCommitTime)
        {
            NICName = inNICName;
            WatchMinutes = inWatchMinutes;
            // Single rates are float; the summed totals are double.
            ReceivedBytesPerSec = inReceivedBytesPerSec;
            SentBytesPerSec = inSentBytesPerSec;
            // These totals are rate x minutes, not bytes. For example, 1000 B/s for 2 minutes
            // gives 2000, and x 60 that is 120000 bytes. Dividing by WatchMinutes gives the mean
            // rate back.
            TotalReceivedBytesPerSec = inTotalReceivedBytesPerSec;
            TotalSentBytesPerSec = inTotalSentBytesPerSec;
        }

        /// <summary>
        /// The NIC
        /// </summary>
        public string NICName { get; private set; }

        /// <summary>
        /// Watch time in minutes
        /// </summary>
        public double WatchMinutes { get; private set; }

        /// <summary>
        /// Received bytes per second
        /// </summary>
        public float ReceivedBytesPerSec { get; private set; }

        /// <summary>
        /// Sent bytes per second
        /// </summary>
        public float SentBytesPerSec { get; private set; }

        /// <summary>
        /// Received bytes per second x minutes
        /// </summary>
        public double TotalReceivedBytesPerSec { get; private set; }

        /// <summary>
        /// Sent bytes per second x minutes
        /// </summary>
        public double TotalSentBytesPerSec { get; private set; }
    }
}
