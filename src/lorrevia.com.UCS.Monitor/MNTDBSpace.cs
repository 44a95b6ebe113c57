using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A DB space sample: allocated and used bytes against the DB's maximum
    /// </summary>
    public class MNTDBSpace : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTDBSpace(string inNodeID,
            UTCDateTime inCommitTime,
            string inDBName,
            string inDBNameForDisplay,
            long inAllocateBytes,
            long inMaximumBytes,
            long inUsedBytes)
            : base(inNodeID, inCommitTime)
        {
            DBName = inDBName;
            DBNameForDisplay = inDBNameForDisplay;
            // Ratios come from these three values. For example, UsedBytes 40 of AllocateBytes 100
            // is 40%, and AllocateBytes 100 of MaximumBytes 400 is 25%. The constructor keeps them
            // as given without checking their order.
            AllocateBytes = inAllocateBytes;
            MaximumBytes = inMaximumBytes;
            UsedBytes = inUsedBytes;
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
        /// Allocated bytes
        /// </summary>
        public long AllocateBytes { get; private set; }

        /// <summary>
        /// Maximum size in bytes
        /// </summary>
        public long MaximumBytes { get; private set; }

        /// <summary>
        /// Used bytes
        /// </summary>
        public long UsedBytes { get; private set; }
    }
}
