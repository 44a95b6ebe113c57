using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Numbers fall in bands: 100–110 for Waiting and Queued, 200–210 for Ringing and InProgress,
    /// 500 for Completed, 900–930 for Canceled through NoAnswer.
    /// </summary>
    public enum PhoneCallStatusCode
    {
                    //  23456789 123456789
        Waiting      =  100, //  [NG]     [OK]
        Queued       =  110, //  [NG]     [OK]
        Ringing      =  200, //  [NG]     [OK]
        InProgress   =  210, //  [NG]     [OK]
        Completed    =  500, //  [NG]     [OK]
        Canceled     =  900, //  [NG]     [OK]
        Failed       =  910, //  [NG]     [OK]
        Busy         =  920, //  [NG]     [OK]
        NoAnswer     =  930, //  [NG]     [OK]
    }
}
