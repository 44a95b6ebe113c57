using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A disk busy-rate sample: the rate's minimum, maximum and total (rate x milliseconds) over the watch time
    /// </summary>
    public class MNTDiskBusy : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTDiskBusy(string inNodeID,
            UTCDateTime inCommitTime,
            string inDriveName,
            double inWatchMilliSeconds,
            float inBusyPercent_Min,
            float inBusyPercent_Max,
            double inBusyPercent_Total)
            : base(inNodeID, inCommitTime)
        {
            DriveName = inDriveName;
            // Values are stored as given, so the caller has to keep Min <= Max and a non-zero
            // watch time.
            WatchMilliSeconds = inWatchMilliSeconds;
            BusyPercent_Min = inBusyPercent_Min;
            BusyPercent_Max = inBusyPercent_Max;
            // Total / WatchMilliSeconds gives the mean rate. For example, 20% for 3000 ms and 80%
            // for 1000 ms gives 140000 over 4000 ms, which is 35%.
            BusyPercent_Total = inBusyPercent_Total;
        }

        /// <summary>
        /// The drive
        /// </summary>
        public string DriveName { get; private set; }

        /// <summary>
        /// Watch time in milliseconds
        /// </summary>
        public double WatchMilliSeconds { get; private set; }

        /// <summary>
        /// Lowest busy rate (%)
        /// </summary>
        public float BusyPercent_Min { get; private set; }

        /// <summary>
        /// Highest busy rate (%)
        /// </summary>
        public float BusyPercent_Max { get; private set; }

        /// <summary>
        /// Busy rate (%) x milliseconds, summed over the watch time
        /// </summary>
        public double BusyPercent_Total { get; private set; }
    }
}
