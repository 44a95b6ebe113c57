using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A disk space sample: capacity and free bytes (average, minimum, maximum) over the watch count
    /// </summary>
    public class MNTDiskSpace : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTDiskSpace(string inNodeID,
            UTCDateTime inCommitTime,
            string inDriveName,
            int inWatchCount,
            long inCapacityBytes_Average,
            long inCapacityBytes_Min,
            long inCapacityBytes_Max,
            long inFreeSpaceBytes_Average,
            long inFreeSpaceBytes_Min,
            long inFreeSpaceBytes_Max)
            : base(inNodeID, inCommitTime)
        {
            DriveName = inDriveName;
            // The period is a count of watches, not a time, so averages are plain means over the
            // watches. For example, free bytes of 100, 200 and 300 over 3 watches give
            // FreeSpaceBytes_Average 200.
            WatchCount = inWatchCount;
            // Capacity has an average, min and max here, unlike the single CapacityBytes of the
            // memory records.
            CapacityBytes_Average = inCapacityBytes_Average;
            CapacityBytes_Min = inCapacityBytes_Min;
            CapacityBytes_Max = inCapacityBytes_Max;
            // The caller has to keep Min <= Average <= Max; nothing here checks it.
            FreeSpaceBytes_Average = inFreeSpaceBytes_Average;
            FreeSpaceBytes_Min = inFreeSpaceBytes_Min;
            FreeSpaceBytes_Max = inFreeSpaceBytes_Max;
        }

        /// <summary>
        /// The drive
        /// </summary>
        public string DriveName { get; private set; }

        /// <summary>
        /// Number of watches
        /// </summary>
        public int WatchCount { get; private set; }

        /// <summary>
        /// Average capacity in bytes
        /// </summary>
        public long CapacityBytes_Average { get; private set; }

        /// <summary>
        /// Lowest capacity in bytes
        /// </summary>
        public long CapacityBytes_Min { get; private set; }

        /// <summary>
        /// Highest capacity in bytes
        /// </summary>
        public long CapacityBytes_Max { get; private set; }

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
