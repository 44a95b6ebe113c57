/*
 * Enumerates two phone incident reasons: Notification with code 100 and PhoneEntry with code 200.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum PhoneIncidentReasonCode
    {
                    //  23456789 123456789
        Notification = 100, //  [NG]     [OK]
        PhoneEntry   = 200, //  [NG]     [OK]
    }
}
