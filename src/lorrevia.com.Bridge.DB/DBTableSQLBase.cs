using System;
using System.Globalization;
using System.Text;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// Base of the table classes: writes values as SQL literals in their stored forms.
    /// Strings N'..' (quotes doubled), bools '1'/'0', dates their 17-digit save text (UTC), numbers as numbers,
    /// Base64Extension strings in BSTRX's Base64Extension form; the _Null forms write NULL for null (and empty) values.
    /// </summary>
    public class DBTableSQLBase : DBSQLControl
    {
        private const string c_Null = "NULL";

        #region String
        public static string SetDBString(string inString)
        {
            // The N prefix keeps non-ASCII text in an nvarchar literal. Quotes are doubled, so
            // it's becomes N'it''s', and null writes N''.
            return "N'" + (inString ?? string.Empty).Replace("'", "''") + "'";
        }

        public static string SetDBString_Null(string inString)
        {
            // Empty writes NULL as well. GetDBString reads NULL back as empty, so both come back
            // the same.
            if (string.IsNullOrEmpty(inString))
            {
                return c_Null;
            }
            return SetDBString(inString);
        }

        public static string SetDBBase64ExtensionString(string inString)
        {
            // One-item list, matching GetDBBase64ExtensionString, which reads item 0.
            return SetDBString(new BSTRX(new string[] { inString ?? string.Empty }).Base64Extension);
        }

        public static string SetDBBase64ExtensionString_Null(string inString)
        {
            if (string.IsNullOrEmpty(inString))
            {
                return c_Null;
            }
            return SetDBBase64ExtensionString(inString);
        }

        /// <summary>
        /// The Base64Extension form of a sort key column (the same stored form: GetDBBase64ExtensionString reads it)
        /// </summary>
        public static string SetDBBase64ExtensionSortString(string inString)
        {
            return SetDBBase64ExtensionString(inString);
        }

        /// <summary>
        /// A LIKE pattern from a DOS wildcard (* any run, ? one character), the LIKE characters % _ [ taken literally
        /// </summary>
        public static string LikeSQL_DOS(string inValue)
        {
            StringBuilder tmpPattern = new StringBuilder();
            foreach (char tmpChar in inValue ?? string.Empty)
            {
                switch (tmpChar)
                {
                    case '*': tmpPattern.Append('%'); break;
                    case '?': tmpPattern.Append('_'); break;
                    // Brackets make %, _ and [ literal without an ESCAPE clause. ] needs none
                    // outside a bracket. "a_b*" gives N'a[_]b%'.
                    case '%': tmpPattern.Append("[%]"); break;
                    case '_': tmpPattern.Append("[_]"); break;
                    case '[': tmpPattern.Append("[[]"); break;
                    default: tmpPattern.Append(tmpChar); break;
                }
            }
            // Quoted last, so quotes in the value are doubled exactly once.
            return SetDBString(tmpPattern.ToString());
        }
        #endregion

        #region Binary
        public static string SetDBBinary(byte[] inBinary)
        {
            if (inBinary == null)
            {
                return c_Null;
            }
            // Two hex digits per byte: bytes 0x0A, 0xFF give 0x0AFF. An empty array gives 0x, a
            // zero-length binary.
            StringBuilder tmpHex = new StringBuilder("0x", 2 + inBinary.Length * 2);
            foreach (byte tmpByte in inBinary)
            {
                tmpHex.Append(tmpByte.ToString("X2", CultureInfo.InvariantCulture));
            }
            return tmpHex.ToString();
        }
        #endregion

        #region Bool
        public static string SetDBBoolString(bool inBool)
        {
            // Quoted text, which GetDBBoolString reads back, "1" as true.
            return inBool ? "'1'" : "'0'";
        }

        /// <summary>
        /// A bool of a nullable column (a bool is never null: the same literal as SetDBBoolString)
        /// </summary>
        public static string SetDBBoolString_Null(bool inBool)
        {
            return SetDBBoolString(inBool);
        }
        #endregion

        #region Number
        public static string SetDBInt(int inInt)
        {
            return inInt.ToString(CultureInfo.InvariantCulture);
        }

        public static string SetDBLong(long inLong)
        {
            return inLong.ToString(CultureInfo.InvariantCulture);
        }

        public static string SetDBDecimal(decimal inDecimal)
        {
            // Scale is kept: 1.50m writes 1.50.
            return inDecimal.ToString(CultureInfo.InvariantCulture);
        }

        public static string SetDBUint(uint inUint)
        {
            return inUint.ToString(CultureInfo.InvariantCulture);
        }

        public static string SetDBUlong(ulong inUlong)
        {
            return inUlong.ToString(CultureInfo.InvariantCulture);
        }

        public static string SetDBSingle(float inSingle)
        {
            // "R" round-trips, so the text reads back to the same float.
            return inSingle.ToString("R", CultureInfo.InvariantCulture);
        }

        public static string SetDBDouble(double inDouble)
        {
            return inDouble.ToString("R", CultureInfo.InvariantCulture);
        }
        #endregion

        #region UTCDateTime
        public static string SetDBUTCDateTime(UTCDateTime inUTCDateTime)
        {
            // Fixed-width digits sort as text in time order. A null argument throws here, while
            // the _Null form writes NULL.
            return "'" + inUTCDateTime.SaveDateTimeWithMillisec + "'";
        }

        public static string SetDBUTCDateTime_Null(UTCDateTime inUTCDateTime)
        {
            if (inUTCDateTime == null)
            {
                return c_Null;
            }
            return SetDBUTCDateTime(inUTCDateTime);
        }
        #endregion
    }
}
