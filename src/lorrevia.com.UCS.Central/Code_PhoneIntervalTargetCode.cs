/*
 * Enumerates two phone interval targets: SameID with code 100 and Any with code 900.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum PhoneIntervalTargetCode
    {
                    //  01234567 1234567
        SameID    =  100, //  [NG]     [OK]
        Any       =  900, //  [OK]     [NG]
    }
}
