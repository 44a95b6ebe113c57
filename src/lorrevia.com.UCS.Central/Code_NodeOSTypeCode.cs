using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// NetworkDevice is 999 here but 1000 in NodeTypeCode; zero is unnamed.
    /// </summary>
    public enum NodeOSTypeCode
    {
                    //  23456789 123456789
        Windows   =  100, //  [NG]     [OK]
        Linux     =  200, //  [NG]     [OK]
        SQLAzure  =  300, //  [NG]     [OK]
        NetworkDevice = 999, //  [NG]     [OK]
    }
}
