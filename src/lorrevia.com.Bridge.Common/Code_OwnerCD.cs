namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Owner code and owner ID: the ID is the code trimmed and in upper case
    /// </summary>
    public static class Code_OwnerCD
    {
        public const string c_SystemOwnerPrefix = "SYS";
        public const string c_UCSOwnerPrefix = "UCS";

        public static string GetID(string inOwnerCD)
        {
            // Null gives "". The invariant culture upper-cases the same on every locale: " sys01 "
            // gives "SYS01".
            return (inOwnerCD ?? string.Empty).Trim().ToUpperInvariant();
        }

        /// <summary>
        /// System (universal) owner: its ID starts with "SYS"
        /// </summary>
        public static bool Check_SystemOwnerID(string inOwnerID)
        {
            // This expects an ID; a code such as "sys01" must go through GetID first.
            return inOwnerID != null && inOwnerID.StartsWith(c_SystemOwnerPrefix, System.StringComparison.Ordinal);
        }
    }
}
