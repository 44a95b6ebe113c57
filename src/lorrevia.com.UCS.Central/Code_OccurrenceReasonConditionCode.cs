using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Same numbers as OccurrenceReasonCode plus Any at 999. Any has no counterpart there, so a
    /// cast of Any yields an unnamed value.
    /// </summary>
    public enum OccurrenceReasonConditionCode
    {
                            //  23456789 123456789
        MessageAccept     =  100, //  [NG]     [OK]
        ErrorOccurred     =  200, //  [NG]     [OK]
        ErrorRecovery     =  210, //  [NG]     [OK]
        WarningOccurred   =  300, //  [NG]     [OK]
        WarningRecovery   =  310, //  [NG]     [OK]
        SystemMessage     =  900, //  [NG]     [OK]
        Any               =  999, //  [OK]     [NG]
    }
}
