using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// To, CC and BCC match MailDestinationCode; WebHook at 100 exists only here.
    /// </summary>
    public enum OnDemandDestinationCode
    {
                    //  23456789 123456789
        To      =  10, //  [NG]     [OK]
        CC      =  20, //  [NG]     [OK]
        BCC     =  30, //  [NG]     [OK]
        WebHook = 100, //  [OK]     [NG]
    }
}
