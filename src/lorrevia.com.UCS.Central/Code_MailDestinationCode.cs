/*
 * Enumerates the mail destination fields To, CC and BCC with codes 10, 20 and 30.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum MailDestinationCode
    {
                    //  23456789 123456789
        To      =  10, //  [OK]     [NG]
        CC      =  20, //  [OK]     [NG]
        BCC     =  30, //  [OK]     [NG]
    }
}
