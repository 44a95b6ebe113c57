using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Same numbers as NodeStatusTypeCode. By number, Unknown ranks between Good and Attention.
    /// </summary>
    public enum MonitorStatusTypeCode
    {
                    //  23456789 123456789
        Good      = 100, //  [NG]     [OK]
        Unknown   = 110, //  [NG]     [OK]
        Attention = 200, //  [NG]     [OK]
        Trouble   = 300, //  [NG]     [OK]
    }
}
