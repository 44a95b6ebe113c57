/*
 * Enumerates two statistics summation units: Hour with code 100 and Date with code 200.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum StatisticsSumTypeCode
    {
                    //  01234567 1234567
        Hour       =  100, //  [NG]     [OK]
        Date       =  200, //  [OK]     [NG]
    }
}
