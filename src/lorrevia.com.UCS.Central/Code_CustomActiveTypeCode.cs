/*
 * Enumerates the two selectable custom kinds, Custom0 with code 100 and Custom1 with code 200.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum CustomActiveTypeCode
    {
                    //  23456789 123456789
        Custom0  =  100, //  [NG]     [OK]
        Custom1  =  200, //  [NG]     [OK]
    }
}
