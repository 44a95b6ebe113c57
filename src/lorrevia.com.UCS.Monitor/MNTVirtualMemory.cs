using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A virtual memory sample: capacity and free bytes (average, minimum, maximum) over the watch time
    /// </summary>
    public class MNTVirtualMemory : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTVirtualMemory(string inNodeID,
            UTCDateTime inCommitTime,
            double inWatchMinutes,
            long inCapacityBytes,
            long inFreeSpaceBytes_Average,
            long inFreeSpaceBytes_Min,
            long inFreeSpaceBytes_Max)
            : base(inNodeID, inCommitTime)
        {
            WatchMinutes = inWatchMinutes;
            // Capacity is one value, with no min or max as the disk records have.
            CapacityBytes = inCapacityBytes;
            // Used virtual memory is CapacityBytes minus free. For example, a capacity of
            // 4294967296 with an average of 1073741824 free gives 3221225472 used on average.
            FreeSpaceBytes_Average = inFreeSpaceBytes_Average;
            FreeSpaceBytes_Min = inFreeSpaceBytes_Min;
            FreeSpaceBytes_Max = inFreeSpaceBytes_Max;
        }

        /// <summary>
        /// Watch time in minutes
        /// </summary>
        public double WatchMinutes { get; private set; }

        /// <summary>
        /// Capacity in bytes
        /// </summary>
        public long CapacityBytes { get; private set; }

        /// <summary>
        /// Average free bytes
        /// </summary>
        public long FreeSpaceBytes_Average { get; private set; }

        /// <summary>
        /// Lowest free bytes
        /// </summary>
        public long FreeSpaceBytes_Min { get; private set; }

        /// <summary>
        /// Highest free bytes
        /// </summary>
        public long FreeSpaceBytes_Max { get; private set; }
    }
}
