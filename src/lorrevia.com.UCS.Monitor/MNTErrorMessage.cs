namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// An error message of a watcher (e.g. an NT service) for the UCS monitor
    /// </summary>
    public class MNTErrorMessage : MNTBase
    {
        /// <summary>
        /// The parameterless base constructor leaves NodeID empty and lets CommitData stamp the
        /// time.
        /// </summary>
        public MNTErrorMessage(WatcherTypeCode inWatcherType, string inMessage)
        {
            WatcherType = inWatcherType;
            Message = inMessage;
        }

        public WatcherTypeCode WatcherType { get; private set; }

        public string Message { get; private set; }
    }
}
