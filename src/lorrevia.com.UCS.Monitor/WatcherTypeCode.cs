namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Watcher that produced a monitor record
    /// </summary>
    public enum WatcherTypeCode
    {
        NTService = 1,
    }
}
