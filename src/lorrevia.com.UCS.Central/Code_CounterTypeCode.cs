using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// SendMail, WebHook and the CallPhone members fall in 2000–2140, between Notification at 1000
    /// and AccessAPI at 3000. Custom0 and Custom1 are 500 and 510 here, unlike
    /// CustomActiveTypeCode's 100 and 200.
    /// </summary>
    public enum CounterTypeCode
    {
                            //  23456789 123456789
        Resource              =    100, //  [NG]     [OK]
        Process_Service       =    200, //  [NG]     [OK]
        Log                   =    300, //  [NG]     [OK]
        SendCommand           =    400, //  [NG]     [OK]
        Custom0               =    500, //  [NG]     [OK]
        Custom1               =    510, //  [NG]     [OK]
        EndpointWatch         =    600, //  [NG]     [OK]
        APIWatch              =    610, //  [NG]     [OK]
        Notification          =   1000, //  [NG]     [OK]
        SendMail              =   2000, //  [NG]     [OK]
        WebHook               =   2010, //  [NG]     [OK]
        CallPhone_Japan       =   2100, //  [NG]     [OK]
        CallPhone_Other       =   2110, //  [NG]     [OK]
        CallPhone_Request_Automatic = 2120, //  [NG]     [OK]
        CallPhone_Request_Manual    = 2130, //  [NG]     [OK]
        CallPhone_Request_NumberCheck = 2140, //  [NG]     [OK]
        AccessAPI             =   3000, //  [NG]     [OK]
    }
}
