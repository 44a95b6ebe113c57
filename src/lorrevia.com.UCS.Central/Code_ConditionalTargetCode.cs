/*
 * Enumerates the aggregate a condition is checked against: minimum, average or maximum, coded 100,
 * 200 and 300.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum ConditionalTargetCode
    {
                    //  01234567 1234567
        Minimum = 100, //  [NG]     [OK]
        Average = 200, //  [NG]     [OK]
        Maximum = 300, //  [NG]     [OK]
    }
}
