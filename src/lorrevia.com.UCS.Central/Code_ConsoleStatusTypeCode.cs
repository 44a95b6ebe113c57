/*
 * Enumerates four console status kinds with explicit codes 1000, 3000, 5000 and 9000; anything
 * that stores or compares the raw integers relies on these exact values.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum ConsoleStatusTypeCode
    {
                            //  23456789 123456789
        UnconfirmError   = 1000, //  [NG]     [OK]
        ConfirmError     = 3000, //  [NG]     [OK]
        ExceptConfirm    = 5000, //  [NG]     [OK]
        ExceptMessage    = 9000, //  [NG]     [OK]
    }
}
