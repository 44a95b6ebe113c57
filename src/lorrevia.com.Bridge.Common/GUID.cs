using System;

namespace lorrevia.com.Bridge.Common
{
    public static class GUID
    {
        /// <summary>
        /// New GUID as 32 upper-case hex digits
        /// </summary>
        public static string GetGUID()
        {
            // "N" gives digits only, without hyphens or braces, in lower case, hence the
            // upper-casing.
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }
    }
}
