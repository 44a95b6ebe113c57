using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Zero matches no member, so an unassigned field holds an unnamed value, not Unknown.
    /// </summary>
    public enum APIStatusCode
    {
                    //  01234567 1234567
        Running  = 100, //  [OK]     [NG]
        Starting = 200, //  [NG]     [OK]
        Stopping = 300, //  [NG]     [OK]
        Stopped  = 400, //  [NG]     [OK]
        Unknown  = 999, //  [NG]     [NG]
    }
}
