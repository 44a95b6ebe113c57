using System;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Entry types of an event log (the values of System.Diagnostics.EventLogEntryType; combined as flags, stored as int)
    /// </summary>
    [Flags]
    public enum EventLogTypeCode
    {
        /// <summary>
        /// The values are separate bits, so both can be held together: 4 | 8 = 12.
        /// </summary>
        InformationString = 4,
        AuditSuccessString = 8,
    }
}
