using System;
using System.Security.Cryptography;
using System.Text;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Signature of a UCS REST call
    /// </summary>
    public static class RestCommon
    {
        /// <summary>
        /// x-abm-auth value: "AccessID:" + Base64(HMAC-SHA256(key: secret, data: AccessID + "\n" + x-abm-date)), all UTF-8;
        /// x-abm-date is the date's SaveDateTime
        /// </summary>
        public static string GetAuthString(string inAccessID, string inSecretAccessKey, UTCDateTime inUTCDateTime)
        {
            using (HMACSHA256 tmpHMAC = new HMACSHA256(Encoding.UTF8.GetBytes(inSecretAccessKey)))
            {
                // The newline and the SaveDateTime text are part of the signed data. Changing
                // either one gives a different signature for the same key.
                byte[] tmpHash = tmpHMAC.ComputeHash(Encoding.UTF8.GetBytes(inAccessID + "\n" + inUTCDateTime.SaveDateTime));
                return inAccessID + ":" + Convert.ToBase64String(tmpHash);
            }
        }
    }
}
