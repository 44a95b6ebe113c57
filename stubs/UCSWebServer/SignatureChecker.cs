// Stand-in for the UCS web server (not the real product): an in-memory REST store on 127.0.0.1 that checks the x-abm-auth signature. For the UCS libraries' tests and example only.
// SignatureChecker: validates x-abm-auth "<AccessID>:<Base64(HMAC-SHA256(secret, AccessID + "\n" + x-abm-date))>" and x-abm-date (UTC yyyyMMddHHmmss, within 15 minutes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UCSWebServer
{
    public sealed class SignatureChecker
    {
        private static readonly TimeSpan s_MaxSkew = TimeSpan.FromMinutes(15);

        private readonly IReadOnlyDictionary<string, string> m_Accounts;

        public SignatureChecker(IReadOnlyDictionary<string, string> accounts)
        {
            m_Accounts = accounts;
        }

        /// <summary>True when the auth and date headers are valid for a known account.</summary>
        public bool IsValid(string auth, string? date)
        {
            int colon = auth.LastIndexOf(':');
            if (colon <= 0 || date == null)
            {
                return false;
            }

            string accessId = auth.Substring(0, colon);
            string signature = auth.Substring(colon + 1);
            if (!m_Accounts.TryGetValue(accessId, out string? secret))
            {
                return false;
            }

            if (!DateTime.TryParseExact(date, "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime sent))
            {
                return false;
            }

            if ((DateTime.UtcNow - sent).Duration() > s_MaxSkew)
            {
                return false;
            }

            string expected = Sign(secret, accessId, date);
            return CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(expected), Encoding.UTF8.GetBytes(signature));
        }

        private static string Sign(string secret, string accessId, string date)
        {
            byte[] mac = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(accessId + "\n" + date));
            return Convert.ToBase64String(mac);
        }
    }
}
