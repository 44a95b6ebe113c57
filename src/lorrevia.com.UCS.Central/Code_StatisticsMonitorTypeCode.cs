using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Custom1 holds 3010, which MonitorTypeCode names Custom. Network at 700 exists only here.
    /// </summary>
    public enum StatisticsMonitorTypeCode
    {
                        //  23456789 123456789
        Ping            =  100, //  [NG]     [OK]
        Http            =  110, //  [NG]     [OK]
        TCPPort         =  120, //  [NG]     [OK]
        DiskSpace       =  400, //  [NG]     [OK]
        DiskBusy        =  410, //  [NG]     [OK]
        CPUBusy         =  500, //  [NG]     [OK]
        PhysicalMemory  =  600, //  [NG]     [OK]
        VirtualMemory   =  610, //  [NG]     [OK]
        Network         =  700, //  [NG]     [OK]
        DBSpace         = 1000, //  [NG]     [OK]
        DBQuery         = 1010, //  [NG]     [OK]
        Custom1         = 3010, //  [NG]     [OK]
    }
}
