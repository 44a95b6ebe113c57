/*
 * Holds the filter settings of a notification rule: a service time window, plus optional
 * conditions on node code, console message type, error recovery, message code, subject, body,
 * month-day list, calendar, day of week, time range and occurrence reason. Each condition has its
 * own Use flag. The constructor turns every condition off. GetFromBSTRX and SetToBSTRX map the
 * conditions to and from positions 1 to 32 of a BSTRX, so derived classes can load or store this
 * shared part. The service times, UseServiceEndTime and BodySlimText are not part of that mapping.
 */
using lorrevia.com.Bridge.Common;
using System;

namespace lorrevia.com.UCS.Central
{
    public abstract class TBLNotificationBase : TBLBaseOwner_SelectTags
    {
        /// <summary>
        /// The window starts at the moment of construction and has no end, because ServiceEndTime
        /// is the maximum value, which EditServiceEndTime shows as Unlimited. CalendarExceptType
        /// and DayOfWeekExceptType get concrete defaults even though their Use flags are false.
        /// </summary>
        public TBLNotificationBase()
        {
            this.UseServiceEndTime = false;

            this.ServiceStartTime = UTCDateTime.NowDateTime;
            this.ServiceEndTime = UTCDateTime.MaxDateTime;

            this.UseNodeCD = false;
            this.NodeCDPattern = string.Empty;

            this.UseConsoleMessageType = false;
            this.ConsoleMessageTypeInformation = false;
            this.ConsoleMessageTypeWarning = false;
            this.ConsoleMessageTypeError = false;

            this.ErrorRecoveryCondition = false;

            this.UseMessageCD = false;
            this.MessageCDPattern = string.Empty;

            this.UseSubject = false;
            this.SubjectPattern = string.Empty;
            this.SubjectIgnoreCase = true;

            this.UseBody = false;
            this.BodyPattern = string.Empty;
            this.BodyIgnoreCase = true;
            this.BodySlimText = false;

            this.UseMMDD = false;
            this.MMDDs = new string[] { };

            this.UseCalendar = false;
            this.CalendarExceptType = CalendarExceptTypeCode.Holiday;
            this.CalendarID = string.Empty;

            this.UseDayOfWeek = false;
            this.DayOfWeekExceptType = DayOfWeekExceptTypeCode.Sunday;
            this.DayOfWeek_1st = false;
            this.DayOfWeek_2nd = false;
            this.DayOfWeek_3rd = false;
            this.DayOfWeek_4th = false;
            this.DayOfWeek_5th = false;
            this.DayOfWeek_6th = false;

            this.UseTime = false;
            this.TimeExceptStart = string.Empty;
            this.TimeExceptEnd = string.Empty;

            this.OccurrenceReasonCondition = OccurrenceReasonConditionCode.Any;
        }
        /// <summary>
        /// Reads positions 1 to 32 in order, and each Use flag comes before its data. Flags go
        /// through bool.Parse and enum codes through int.Parse, so a value that does not parse
        /// throws. Fields assigned before the failing position keep their new values, so the object
        /// can end up partly loaded. Casting an int to an enum does not check that the value is
        /// defined.
        /// </summary>
        protected void GetFromBSTRX(BSTRX inBSTRX)
        {
            this.UseNodeCD = bool.Parse(inBSTRX[1]);
            this.NodeCDPattern = inBSTRX[2];

            this.UseConsoleMessageType = bool.Parse(inBSTRX[3]);
            this.ConsoleMessageTypeInformation = bool.Parse(inBSTRX[4]);
            this.ConsoleMessageTypeWarning = bool.Parse(inBSTRX[5]);
            this.ConsoleMessageTypeError = bool.Parse(inBSTRX[6]);

            this.ErrorRecoveryCondition = bool.Parse(inBSTRX[7]);

            this.UseMessageCD = bool.Parse(inBSTRX[8]);
            this.MessageCDPattern = inBSTRX[9];

            this.UseSubject = bool.Parse(inBSTRX[10]);
            this.SubjectPattern = inBSTRX[11];
            this.SubjectIgnoreCase = bool.Parse(inBSTRX[12]);

            this.UseBody = bool.Parse(inBSTRX[13]);
            this.BodyPattern = inBSTRX[14];
            this.BodyIgnoreCase = bool.Parse(inBSTRX[15]);

            this.UseMMDD = bool.Parse(inBSTRX[16]);
            // Position 17 holds a whole BSTRX in Plain style, a list nested inside one field.
            // SetToBSTRX writes it back through the Plain property, so the two sides must keep
            // using the same style.
            this.MMDDs = (new BSTRX(inBSTRX[17], BSTRX.StringStyle.Plain)).Items;

            this.UseCalendar = bool.Parse(inBSTRX[18]);
            this.CalendarExceptType = (CalendarExceptTypeCode)int.Parse(inBSTRX[19]);
            this.CalendarID = inBSTRX[20];

            this.UseDayOfWeek = bool.Parse(inBSTRX[21]);
            this.DayOfWeekExceptType = (DayOfWeekExceptTypeCode)int.Parse(inBSTRX[22]);
            this.DayOfWeek_1st = bool.Parse(inBSTRX[23]);
            this.DayOfWeek_2nd = bool.Parse(inBSTRX[24]);
            this.DayOfWeek_3rd = bool.Parse(inBSTRX[25]);
            this.DayOfWeek_4th = bool.Parse(inBSTRX[26]);
            this.DayOfWeek_5th = bool.Parse(inBSTRX[27]);
            this.DayOfWeek_6th = bool.Parse(inBSTRX[28]);

            this.UseTime = bool.Parse(inBSTRX[29]);
            this.TimeExceptStart = inBSTRX[30];
            this.TimeExceptEnd = inBSTRX[31];

            this.OccurrenceReasonCondition = (OccurrenceReasonConditionCode)int.Parse(inBSTRX[32]);
        }
        /// <summary>
        /// Must stay the mirror of GetFromBSTRX: same positions, same formats. Any position added
        /// or moved in one method has to be changed in the other. Bool.ToString gives True or
        /// False, which bool.Parse reads back. Enums are written as their numbers, so Holiday is
        /// stored as 900.
        /// </summary>
        protected void SetToBSTRX(BSTRX inBSTRX)
        {
            inBSTRX[1] = this.UseNodeCD.ToString();
            inBSTRX[2] = this.NodeCDPattern;

            inBSTRX[3] = this.UseConsoleMessageType.ToString();
            inBSTRX[4] = this.ConsoleMessageTypeInformation.ToString();
            inBSTRX[5] = this.ConsoleMessageTypeWarning.ToString();
            inBSTRX[6] = this.ConsoleMessageTypeError.ToString();

            inBSTRX[7] = this.ErrorRecoveryCondition.ToString();

            inBSTRX[8] = this.UseMessageCD.ToString();
            inBSTRX[9] = this.MessageCDPattern;

            inBSTRX[10] = this.UseSubject.ToString();
            inBSTRX[11] = this.SubjectPattern;
            inBSTRX[12] = this.SubjectIgnoreCase.ToString();

            inBSTRX[13] = this.UseBody.ToString();
            inBSTRX[14] = this.BodyPattern;
            inBSTRX[15] = this.BodyIgnoreCase.ToString();

            inBSTRX[16] = this.UseMMDD.ToString();
            inBSTRX[17] = (new BSTRX(this.MMDDs)).Plain;

            inBSTRX[18] = this.UseCalendar.ToString();
            inBSTRX[19] = ((int)this.CalendarExceptType).ToString();
            inBSTRX[20] = this.CalendarID;

            inBSTRX[21] = this.UseDayOfWeek.ToString();
            inBSTRX[22] = ((int)this.DayOfWeekExceptType).ToString();
            inBSTRX[23] = this.DayOfWeek_1st.ToString();
            inBSTRX[24] = this.DayOfWeek_2nd.ToString();
            inBSTRX[25] = this.DayOfWeek_3rd.ToString();
            inBSTRX[26] = this.DayOfWeek_4th.ToString();
            inBSTRX[27] = this.DayOfWeek_5th.ToString();
            inBSTRX[28] = this.DayOfWeek_6th.ToString();

            inBSTRX[29] = this.UseTime.ToString();
            inBSTRX[30] = this.TimeExceptStart;
            inBSTRX[31] = this.TimeExceptEnd;

            inBSTRX[32] = ((int)this.OccurrenceReasonCondition).ToString();
        }
        public bool UseServiceEndTime { get; set; }
        public UTCDateTime ServiceStartTime { get; set; }
        /// <summary>
        /// Builds a digit string from the local year (4 digits), month, day, hour and minute (2
        /// digits each), then appends 00000. Seconds and anything finer are always zero, so the
        /// start falls at the beginning of the chosen minute.
        /// </summary>
        public void SetServiceStartTime(DateTime inLocalDateTime)
        {
            this.ServiceStartTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000")
                                                    + inLocalDateTime.Month.ToString("00")
                                                    + inLocalDateTime.Day.ToString("00")
                                                    + inLocalDateTime.Hour.ToString("00")
                                                    + inLocalDateTime.Minute.ToString("00")
                                                    + "00000"
                                                    , true);
        }
        /// <summary>
        /// Formatting is left entirely to UTCDateTime.ToDisplayLocalDateTime.
        /// </summary>
        public string EditServiceStartTime()
        {
            return this.ServiceStartTime.ToDisplayLocalDateTime();
        }
        /// <summary>
        /// Same layout as SetServiceStartTime, but the trailing five digits are 59999 instead of
        /// 00000. An end set to a given minute therefore sits at the late edge of that minute, and
        /// a start and an end on the same minute enclose it.
        /// </summary>
        public void SetServiceEndTime(DateTime inLocalDateTime)
        {
            this.ServiceEndTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000")
                                                    + inLocalDateTime.Month.ToString("00")
                                                    + inLocalDateTime.Day.ToString("00")
                                                    + inLocalDateTime.Hour.ToString("00")
                                                    + inLocalDateTime.Minute.ToString("00")
                                                    + "59999"
                                                    , true);
        }
        /// <summary>
        /// Restores the open-ended state. EditServiceEndTime recognises this value and shows
        /// Unlimited.
        /// </summary>
        public void SetServiceEndTimeMaximum()
        {
            this.ServiceEndTime = UTCDateTime.MaxDateTime;
        }

        public string EditServiceEndTime()
        {
            // Compares the underlying DateTime values, so any end time equal to the maximum shows
            // as Unlimited, whether it was set here or assigned directly.
            if (this.ServiceEndTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
            {
                return "Unlimited";
            }
            return this.ServiceEndTime.ToDisplayLocalDateTime();
        }
        public UTCDateTime ServiceEndTime { get; set; }

        public bool UseNodeCD { get; set; }
        public string NodeCDPattern { get; set; }

        public bool UseConsoleMessageType { get; set; }
        public bool ConsoleMessageTypeInformation { get; set; }
        public bool ConsoleMessageTypeWarning { get; set; }
        public bool ConsoleMessageTypeError { get; set; }

        public bool ErrorRecoveryCondition { get; set; }

        public bool UseMessageCD { get; set; }
        public string MessageCDPattern { get; set; }

        public bool UseSubject { get; set; }
        public string SubjectPattern { get; set; }
        public bool SubjectIgnoreCase { get; set; }

        public bool UseBody { get; set; }
        public string BodyPattern { get; set; }
        public bool BodyIgnoreCase { get; set; }
        public bool BodySlimText { get; set; }

        public bool UseMMDD { get; set; }
        /// <summary>
        /// Defaults to an empty array, not null, so SetToBSTRX can wrap it in a BSTRX straight
        /// after construction.
        /// </summary>
        public string[] MMDDs { get; set; }

        public bool UseCalendar { get; set; }
        public CalendarExceptTypeCode CalendarExceptType { get; set; }
        public string CalendarID { get; set; }
        /// <summary>
        /// Stored at position 19 as its number, either 100 or 900.
        /// </summary>
        public enum CalendarExceptTypeCode
        {
            WorkingDay = 100,
            Holiday = 900,
        }
        public bool UseDayOfWeek { get; set; }
        public DayOfWeekExceptTypeCode DayOfWeekExceptType { get; set; }
        /// <summary>
        /// Six independent flags, stored at positions 23 to 28. Setting one does not clear the
        /// others.
        /// </summary>
        public bool DayOfWeek_1st { get; set; }
        public bool DayOfWeek_2nd { get; set; }
        public bool DayOfWeek_3rd { get; set; }
        public bool DayOfWeek_4th { get; set; }
        public bool DayOfWeek_5th { get; set; }
        public bool DayOfWeek_6th { get; set; }
        /// <summary>
        /// Stored at position 22 as its number. The values go up in steps of 100, from Monday at
        /// 100 to Sunday at 700.
        /// </summary>
        public enum DayOfWeekExceptTypeCode
        {
            Monday = 100,
            Tuesday = 200,
            Wednesday = 300,
            Thursday = 400,
            Friday = 500,
            Saturday = 600,
            Sunday = 700,
        }
        public bool UseTime { get; set; }
        /// <summary>
        /// Kept as plain strings with no parsing or validation here. They are stored at positions
        /// 30 and 31 exactly as given.
        /// </summary>
        public string TimeExceptStart { get; set; }
        public string TimeExceptEnd { get; set; }

        /// <summary>
        /// Defaults to Any in the constructor. Stored at position 32 as its integer value, which
        /// makes it the last field of the mapping.
        /// </summary>
        public OccurrenceReasonConditionCode OccurrenceReasonCondition { get; set; }
    }
}
