namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Error code of a UCS web server Bad Request answer: E... errors, W... warnings
    /// </summary>
    public enum BadRequest_ErrorCD
    {
        /// <summary>Code not known to this client</summary>
        Unknown = 0,

        /// <summary>Nothing is stored at the URI</summary>
        E1001_NotStored = 1001,

        /// <summary>The request body is not valid JSON</summary>
        E1002_InvalidJson = 1002,

        /// <summary>Nothing is stored at the URI to delete</summary>
        W1003_NothingToDelete = 1003,
    }
}
