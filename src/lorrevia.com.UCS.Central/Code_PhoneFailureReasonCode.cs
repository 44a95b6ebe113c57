/*
 * Enumerates phone failure reasons: None (100), RetryOver (200) and MemberLost (300); even None
 * has a nonzero code.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum PhoneFailureReasonCode
    {
                    //  23456789 123456789
        None        =  100, //  [NG]     [OK]
        RetryOver   =  200, //  [NG]     [OK]
        MemberLost  =  300, //  [NG]     [OK]
    }
}
