/*
 * Wraps a DateTime that the constructors normalise to UTC, converting it to and from the 14- or
 * 17-digit save text and local display forms. The static properties build a new instance on each
 * read, so AddMinutes on one never changes another. The DateTime setter applies no conversion, so
 * only values set through the constructors are sure to hold UTC kind.
 */
using System;
using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Date and time held in UTC; stored as yyyyMMddHHmmss(fff) text
    /// </summary>
    public class UTCDateTime
    {
        private const string c_SaveFormat = "yyyyMMddHHmmss";
        private const string c_SaveFormatWithMillisec = "yyyyMMddHHmmssfff";

        #region Static
        public static UTCDateTime InitialDateTime
        {
            get { return new UTCDateTime(new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)); }
        }

        public static UTCDateTime MinDateTime
        {
            get { return new UTCDateTime(new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc)); }
        }

        public static UTCDateTime MaxDateTime
        {
            get { return new UTCDateTime(new DateTime(9999, 12, 31, 23, 59, 59, 999, DateTimeKind.Utc)); }
        }

        public static UTCDateTime NowDateTime
        {
            get { return new UTCDateTime(DateTime.UtcNow); }
        }

        /// <summary>
        /// Now, held as the local time of this machine
        /// </summary>
        public static UTCDateTime NowLocalDateTime
        {
            // The setter bypasses the constructor's conversion, so the held value keeps Local kind
            // and the save texts carry local clock digits.
            get { return new UTCDateTime() { DateTime = DateTime.Now }; }
        }

        /// <summary>
        /// Reads the save form (14 or 17 digits, UTC) or any date text DateTime understands
        /// </summary>
        public static UTCDateTime Parse(string inString)
        {
            if (inString.Length == c_SaveFormat.Length || inString.Length == c_SaveFormatWithMillisec.Length)
            {
                long tmpDigits;
                // NumberStyles.None rejects signs and spaces, so only 14 or 17 plain digits take
                // the exact path; a 12-digit string goes to DateTime.Parse.
                if (long.TryParse(inString, NumberStyles.None, CultureInfo.InvariantCulture, out tmpDigits))
                {
                    return new UTCDateTime(inString);
                }
            }
            // AssumeUniversal reads text without an offset as UTC and AdjustToUniversal converts
            // text with one, so the result is UTC either way.
            return new UTCDateTime(DateTime.Parse(inString, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
        }
        #endregion

        #region Constructor
        private UTCDateTime()
        {
        }

        public UTCDateTime(DateTime inDateTime)
        {
            // Unspecified and Utc values are relabelled as UTC without shifting the clock; only
            // Local values are converted.
            DateTime = inDateTime.Kind == DateTimeKind.Local ? inDateTime.ToUniversalTime() : DateTime.SpecifyKind(inDateTime, DateTimeKind.Utc);
        }

        public UTCDateTime(string inSaveDateTime)
            : this(inSaveDateTime, false)
        {
        }

        /// <summary>
        /// From the save form; inIsLocal: the text is the local time of this machine
        /// </summary>
        public UTCDateTime(string inDateTimeString, bool inIsLocal)
        {
            // Any length other than 14 picks the millisecond format, so a wrong length makes
            // ParseExact throw FormatException.
            string tmpFormat = inDateTimeString.Length == c_SaveFormat.Length ? c_SaveFormat : c_SaveFormatWithMillisec;
            DateTime tmpDateTime = DateTime.ParseExact(inDateTimeString, tmpFormat, CultureInfo.InvariantCulture);

            DateTime = inIsLocal ? DateTime.SpecifyKind(tmpDateTime, DateTimeKind.Local).ToUniversalTime() : DateTime.SpecifyKind(tmpDateTime, DateTimeKind.Utc);
        }
        #endregion

        #region Property
        public DateTime DateTime { get; set; }

        public string SaveDateTime
        {
            get { return DateTime.ToString(c_SaveFormat, CultureInfo.InvariantCulture); }
        }

        public string SaveDateTimeWithMillisec
        {
            get { return DateTime.ToString(c_SaveFormatWithMillisec, CultureInfo.InvariantCulture); }
        }

        public string SaveLocalYearMonth
        {
            // Converts to the machine's zone first, so near a month boundary this can differ from
            // the month in SaveDateTime.
            get { return DateTime.ToLocalTime().ToString("yyyyMM", CultureInfo.InvariantCulture); }
        }
        #endregion

        #region Method
        public string ToDisplayLocalDateTime()
        {
            return DateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public void AddMinutes(int inMinutes)
        {
            DateTime = DateTime.AddMinutes(inMinutes);
        }

        public override string ToString()
        {
            // The 17-digit text, which Parse reads back through its save-form path.
            return SaveDateTimeWithMillisec;
        }
        #endregion
    }
}
