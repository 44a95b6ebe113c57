using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Values are explicit and grouped by hundreds; code that converts by number relies on them, so
    /// renumbering changes what existing numbers mean.
    /// </summary>
    public enum SalesNodeTypeCode
    {
                        // 23456789 123456789
        Windows         =  100, //  [NG]     [OK]
        WindowsOnAzureRole =  110, //  [NG]     [OK]
        WindowsOnAzureVM =  120, //  [NG]     [OK]
        WindowsOnAmazon =  130, //  [NG]     [OK]
        AzureRole190    =  190, //  [NG]     [OK]
        Linux           =  200, //  [NG]     [OK]
        LinuxOnAzureVM  =  220, //  [NG]     [OK]
        LinuxOnAmazon   =  230, //  [NG]     [OK]
        AzureRole290    =  290, //  [NG]     [OK]
        SQLAzure        =  300, //  [NG]     [OK]
        NetworkDevice   =  400, //  [NG]     [OK]
    }
}
