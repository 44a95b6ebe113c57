namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Kind of watched endpoint
    /// </summary>
    public enum EndpointTypeCode
    {
        /// <summary>
        /// Zero is the default, so an endpoint whose kind was never set reads as InitialType.
        /// </summary>
        InitialType = 0,
        PingEntry = 1,
        HttpEntry = 2,
        TCPEntry = 3,
    }
}
