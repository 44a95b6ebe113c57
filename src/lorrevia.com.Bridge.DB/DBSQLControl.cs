using System;
using System.Globalization;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// Reads the values of a data reader's fields in the forms DBTableSQLBase stores them;
    /// NULL (DBNull) gives the type's empty value, or the caller's default in the _Null forms
    /// </summary>
    public class DBSQLControl
    {
        #region String
        public static string GetDBString(object inField)
        {
            if (IsNull(inField))
            {
                return string.Empty;
            }
            // Invariant culture, so a decimal column reads as "1.5" whatever the machine's
            // culture.
            return Convert.ToString(inField, CultureInfo.InvariantCulture);
        }

        public static string GetDBString_Null(object inField, string inDefaultValue)
        {
            if (IsNull(inField))
            {
                return inDefaultValue;
            }
            return GetDBString(inField);
        }

        /// <summary>
        /// A string stored in BSTRX's Base64Extension form
        /// </summary>
        public static string GetDBBase64ExtensionString(object inField)
        {
            if (IsNull(inField))
            {
                return string.Empty;
            }
            // Only the first item is returned, matching SetDBBase64ExtensionString, which writes a
            // one-item list.
            return new BSTRX(GetDBString(inField), BSTRX.StringStyle.Base64Extension)[0];
        }

        /// <summary>
        /// A string stored in BSTRX's Base64Extension form; null for NULL
        /// </summary>
        public static string GetDBBase64ExtensionString_Null(object inField)
        {
            return GetDBBase64ExtensionString_Null(inField, null);
        }

        public static string GetDBBase64ExtensionString_Null(object inField, string inDefaultValue)
        {
            if (IsNull(inField))
            {
                return inDefaultValue;
            }
            return GetDBBase64ExtensionString(inField);
        }
        #endregion

        #region Binary
        public static byte[] GetDBBinary(object inField)
        {
            if (IsNull(inField))
            {
                return new byte[0];
            }
            // A non-binary field throws InvalidCastException. No conversion is tried.
            return (byte[])inField;
        }
        #endregion

        #region Bool
        /// <summary>
        /// A bool stored as '1' / '0' (a bit column or "True"/"False" text read too)
        /// </summary>
        public static bool GetDBBoolString(object inField)
        {
            return GetDBBoolString_Null(inField, false);
        }

        public static bool GetDBBoolString_Null(object inField, bool inDefaultValue)
        {
            if (IsNull(inField))
            {
                return inDefaultValue;
            }
            // A bit column arrives as bool.
            if (inField is bool)
            {
                return (bool)inField;
            }
            string tmpValue = GetDBString(inField).Trim();
            // After trimming, only "1" or "true" in any case is true. "0", "" or other text gives
            // false, not the default, which applies only to NULL.
            return tmpValue == "1" || string.Equals(tmpValue, bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Number
        public static int GetDBInt(object inField)
        {
            return GetDBInt_Null(inField, 0);
        }

        public static int GetDBInt_Null(object inField, int inDefaultValue)
        {
            if (IsNull(inField))
            {
                return inDefaultValue;
            }
            // A decimal or float field rounds half to even (2.5 gives 2, 3.5 gives 4). A string
            // field must hold integer text. Out-of-range values throw OverflowException.
            return Convert.ToInt32(inField, CultureInfo.InvariantCulture);
        }

        public static long GetDBLong(object inField)
        {
            return IsNull(inField) ? 0L : Convert.ToInt64(inField, CultureInfo.InvariantCulture);
        }

        public static decimal GetDBDecimal(object inField)
        {
            return IsNull(inField) ? 0m : Convert.ToDecimal(inField, CultureInfo.InvariantCulture);
        }

        public static uint GetDBUint(object inField)
        {
            // A negative value throws OverflowException.
            return IsNull(inField) ? 0U : Convert.ToUInt32(inField, CultureInfo.InvariantCulture);
        }

        public static ulong GetDBUlong(object inField)
        {
            return IsNull(inField) ? 0UL : Convert.ToUInt64(inField, CultureInfo.InvariantCulture);
        }

        public static float GetDBSingle(object inField)
        {
            return IsNull(inField) ? 0F : Convert.ToSingle(inField, CultureInfo.InvariantCulture);
        }

        public static double GetDBDouble(object inField)
        {
            return IsNull(inField) ? 0D : Convert.ToDouble(inField, CultureInfo.InvariantCulture);
        }
        #endregion

        #region UTCDateTime
        /// <summary>
        /// A date stored as its save text (yyyyMMddHHmmssfff, UTC); NULL gives UTCDateTime.InitialDateTime
        /// </summary>
        public static UTCDateTime GetDBUTCDateTime(object inField)
        {
            if (IsNull(inField))
            {
                return UTCDateTime.InitialDateTime;
            }
            // A datetime column is read with Kind Unspecified, so the constructor takes it as UTC
            // without shifting.
            if (inField is DateTime)
            {
                return new UTCDateTime((DateTime)inField);
            }
            // Trimmed so that a padded char column still has 14 or 17 characters and takes the
            // save-form path.
            return UTCDateTime.Parse(GetDBString(inField).Trim());
        }

        /// <summary>
        /// A date stored as its save text; null for NULL
        /// </summary>
        public static UTCDateTime GetDBUTCDateTime_Null(object inField)
        {
            if (IsNull(inField))
            {
                return null;
            }
            return GetDBUTCDateTime(inField);
        }

        /// <summary>
        /// A date stored as its save text; NULL gives the date of inDefaultString (a save text)
        /// </summary>
        public static UTCDateTime GetDBUTCDateTime_Null(object inField, string inDefaultString)
        {
            if (IsNull(inField))
            {
                // Parsed afresh on every NULL. A null inDefaultString throws.
                return UTCDateTime.Parse(inDefaultString);
            }
            return GetDBUTCDateTime(inField);
        }
        #endregion

        private static bool IsNull(object inField)
        {
            return inField == null || inField is DBNull;
        }
    }
}
