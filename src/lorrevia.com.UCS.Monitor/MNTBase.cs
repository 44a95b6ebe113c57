using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A monitor record sent to the UCS monitor
    /// </summary>
    public abstract class MNTBase
    {
        /// <summary>
        /// A record that is stamped when it is committed
        /// </summary>
        protected MNTBase()
        {
        }

        /// <summary>
        /// A sample of a node taken at inCommitTime (CommitData keeps that time)
        /// </summary>
        protected MNTBase(string inNodeID, UTCDateTime inCommitTime)
        {
            NodeID = inNodeID;
            CommitTime = inCommitTime.SaveDateTimeWithMillisec;
        }

        /// <summary>
        /// The node the sample was taken on
        /// </summary>
        public string NodeID { get; private set; } = string.Empty;

        /// <summary>
        /// Kind of record (the class name)
        /// </summary>
        public string RecordType
        {
            // Taken from the runtime type, so renaming a subclass changes the value every record
            // of it carries.
            get { return GetType().Name; }
        }

        /// <summary>
        /// When the record was committed (UTC, yyyyMMddHHmmssfff; a sample: when it was taken); empty until CommitData
        /// </summary>
        public string CommitTime { get; private set; } = string.Empty;

        /// <summary>
        /// Fixes the record before it is sent: stamps the commit time once
        /// </summary>
        public void CommitData()
        {
            // Only records built with the parameterless constructor reach here with an empty time;
            // a sample's time, or one already stamped, is kept.
            if (CommitTime.Length == 0)
            {
                // This is the time of the commit, not of any sample.
                CommitTime = UTCDateTime.NowDateTime.SaveDateTimeWithMillisec;
            }
        }
    }
}
