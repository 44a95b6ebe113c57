/*
 * Enumerates two graph types: Rate with code 100 and Plain with code 999.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum GraphTypeCode
    {
                    //  01234567 1234567
        Rate       =  100, //  [NG]     [OK]
        Plain      =  999, //  [OK]     [NG]
    }
}
