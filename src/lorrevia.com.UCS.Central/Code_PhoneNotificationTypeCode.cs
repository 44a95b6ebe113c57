using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Both Skip members sit in the 100s beside None; Manual is 900, matching PhoneCallTypeCode.
    /// </summary>
    public enum PhoneNotificationTypeCode
    {
                    //  01234567 1234567
        None        =  100, //  [NG]     [OK]
        Skip_NoMember    =  110, //  [NG]     [OK]
        Skip_Interval    =  120, //  [NG]     [OK]
        Automatic   =  200, //  [NG]     [OK]
        Manual      =  900, //  [NG]     [OK]
    }
}
