/*
 * Enumerates three message severities, information, warning and error, with explicit codes 100,
 * 200 and 900 that leave gaps between them.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum ConsoleMessageTypeCode
    {
                            //  23456789 123456789
        Information      =  100, //  [NG]     [OK]
        Warning          =  200, //  [NG]     [OK]
        Error            =  900, //  [NG]     [OK]
    }
}
