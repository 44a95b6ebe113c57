using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Cancel at 999 is the highest value, above Failure at 900.
    /// </summary>
    public enum PhoneIncidentStatusCode
    {
                    //  01234567 1234567
        InProgress = 100, //  [NG]     [OK]
        Complete   = 500, //  [NG]     [OK]
        Failure    = 900, //  [NG]     [OK]
        Cancel     = 999, //  [OK]     [NG]
    }
}
