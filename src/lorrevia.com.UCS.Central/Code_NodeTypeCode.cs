using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Numbers cluster as 100–103 from Agent_Windows and 110–111 from Agent_Linux. NetworkDevice is
    /// 1000, not NodeOSTypeCode's 999.
    /// </summary>
    public enum NodeTypeCode
    {
                            //  23456789 123456789
        Agent_Windows       =  100, //  [NG]     [OK]
        Agent_Azure         =  101, //  [NG]     [OK]
        Agent_SQLAzure      =  102, //  [NG]     [OK]
        Agent_WindowsAmazon =  103, //  [NG]     [OK]
        Agent_Linux         =  110, //  [NG]     [OK]
        Agent_LinuxAmazon   =  111, //  [NG]     [OK]
        NetworkDevice       = 1000, //  [NG]     [OK]
    }
}
