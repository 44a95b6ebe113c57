namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Version of the system messages made for an owner (stored as int)
    /// </summary>
    public enum SystemMessageVersionCode
    {
        PATCHVER4_1 = 41,
    }
}
