/*
 * Enumerates the two dataset kinds, Standard with code 100 and Extension with code 200.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum DTSDatasetTypeCode
    {
                    //  23456789 123456789
        Standard  =  100, //  [NG]     [OK]
        Extension =  200, //  [NG]     [OK]
    }
}
