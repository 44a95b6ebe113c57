using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A sample of a custom value, identified by up to five custom keys
    /// </summary>
    public class MNTCustom1 : MNTBase
    {
        /// <summary>
        /// The sample of the node inNodeID taken at inCommitTime
        /// </summary>
        public MNTCustom1(string inNodeID,
            UTCDateTime inCommitTime,
            string inCustomKey1,
            string inCustomKey2,
            string inCustomKey3,
            string inCustomKey4,
            string inCustomKey5,
            string inCustomKeyString,
            string inCustomOrderName,
            float inCustomValue_Minimum,
            float inCustomValue_Maximum,
            double inCustomValue_Total,
            int inGraphType,
            double inWatchMilliSeconds)
            : base(inNodeID, inCommitTime)
        {
            CustomKey1 = inCustomKey1;
            CustomKey2 = inCustomKey2;
            CustomKey3 = inCustomKey3;
            CustomKey4 = inCustomKey4;
            CustomKey5 = inCustomKey5;
            // The display string is passed in separately and is not built from the five keys here,
            // so it matches them only if the caller keeps it so.
            CustomKeyString = inCustomKeyString;
            CustomOrderName = inCustomOrderName;
            // Minimum and maximum hold single values as float. The total is a double because it
            // sums value x milliseconds and grows far beyond one value.
            CustomValue_Minimum = inCustomValue_Minimum;
            CustomValue_Maximum = inCustomValue_Maximum;
            // Total / WatchMilliSeconds gives the mean value. For example, 10 for 500 ms and 30
            // for 500 ms gives 20000 over 1000 ms, which is 20.
            CustomValue_Total = inCustomValue_Total;
            // Only the value 200 has a meaning of its own; any other number is drawn the same way.
            GraphType = inGraphType;
            WatchMilliSeconds = inWatchMilliSeconds;
        }

        /// <summary>
        /// Custom key 1
        /// </summary>
        public string CustomKey1 { get; private set; }

        /// <summary>
        /// Custom key 2
        /// </summary>
        public string CustomKey2 { get; private set; }

        /// <summary>
        /// Custom key 3
        /// </summary>
        public string CustomKey3 { get; private set; }

        /// <summary>
        /// Custom key 4
        /// </summary>
        public string CustomKey4 { get; private set; }

        /// <summary>
        /// Custom key 5
        /// </summary>
        public string CustomKey5 { get; private set; }

        /// <summary>
        /// The keys as shown
        /// </summary>
        public string CustomKeyString { get; private set; }

        /// <summary>
        /// Name the values are ordered by
        /// </summary>
        public string CustomOrderName { get; private set; }

        /// <summary>
        /// Lowest value
        /// </summary>
        public float CustomValue_Minimum { get; private set; }

        /// <summary>
        /// Highest value
        /// </summary>
        public float CustomValue_Maximum { get; private set; }

        /// <summary>
        /// Value x milliseconds, summed over the watch time
        /// </summary>
        public double CustomValue_Total { get; private set; }

        /// <summary>
        /// How the values are drawn, in the agent's code: 200 = a rate, anything else plain
        /// </summary>
        public int GraphType { get; private set; }

        /// <summary>
        /// Watch time in milliseconds
        /// </summary>
        public double WatchMilliSeconds { get; private set; }
    }
}
