using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Every member here exists in ConsoleInfoTypeCode with the same number. Custom keeps 3010 like
    /// ErrorConditionTypeCode, while StatisticsMonitorTypeCode names that number Custom1.
    /// </summary>
    public enum MonitorTypeCode
    {
                        //  23456789 123456789
        Ping            =  100, //  [NG]     [OK]
        Http            =  110, //  [NG]     [OK]
        TCPPort         =  120, //  [NG]     [OK]
        AzureInstance   =  190, //  [NG]     [OK]
        VMWatch_Azure   =  195, //  [NG]     [OK]
        VMWatch_Amazon  =  196, //  [NG]     [OK]
        NTService       =  300, //  [NG]     [OK]
        Process         =  310, //  [NG]     [OK]
        DiskSpace       =  400, //  [NG]     [OK]
        DiskBusy        =  410, //  [NG]     [OK]
        CPUBusy         =  500, //  [NG]     [OK]
        PhysicalMemory  =  600, //  [NG]     [OK]
        VirtualMemory   =  610, //  [NG]     [OK]
        DBSpace         = 1000, //  [NG]     [OK]
        DBQuery         = 1010, //  [NG]     [OK]
        Custom          = 3010, //  [NG]     [OK]
    }
}
