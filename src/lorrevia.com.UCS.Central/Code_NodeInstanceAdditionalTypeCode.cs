/*
 * Enumerates additional node instance types None, Azure and Amazon as 100, 200 and 300; no member
 * is zero, so a default-initialized value matches none of them.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum NodeInstanceAdditionalTypeCode
    {
                                //  01234567 1234567
        None                  =  100, //  [OK]     [NG]
        Azure                 =  200, //  [NG]     [OK]
        Amazon                =  300, //  [NG]     [OK]
    }
}
