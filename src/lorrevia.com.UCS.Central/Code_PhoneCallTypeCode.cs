/*
 * Enumerates two phone call types: Automatic with code 100 and Manual with code 900.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum PhoneCallTypeCode
    {
                    //  01234567 1234567
        Automatic  =  100, //  [NG]     [OK]
        Manual     =  900, //  [NG]     [OK]
    }
}
