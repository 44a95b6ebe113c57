/*
 * Enumerates two exception types, EventLog with code 100 and TextLog with code 200.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum ErrorExceptTypeCode
    {
                                  //  01234567 1234567
        EventLog               =  100, //  [NG]     [OK]
        TextLog                =  200, //  [NG]     [OK]
    }
}
