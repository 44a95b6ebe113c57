namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Where an endpoint is watched from
    /// </summary>
    public enum WatchLocationTypeCode
    {
        InitialType = 0,
        Central = 1,
        Agent = 2,
    }
}
