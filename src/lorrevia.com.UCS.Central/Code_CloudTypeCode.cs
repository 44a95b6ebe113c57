using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Other is 9999, above every specific cloud type; zero matches no member.
    /// </summary>
    public enum CloudTypeCode
    {
                    //  01234567 1234567
        AzureRole =  100, //  [NG]     [OK]
        AzureVM   =  200, //  [NG]     [OK]
        Amazon    =  500, //  [NG]     [OK]
        Other     = 9999, //  [OK]     [NG]
    }
}
