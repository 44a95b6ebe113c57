using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// The numbers do not encode the comparison, and NotEqual at 900 stands apart from the other
    /// five.
    /// </summary>
    public enum ConditionalOperatorCode
    {
                    //  01234567 1234567
        Greater      = 100, //  [NG]     [OK]
        GreaterEqual = 200, //  [NG]     [OK]
        Equal        = 300, //  [NG]     [OK]
        LessEqual    = 400, //  [NG]     [OK]
        Less         = 500, //  [NG]     [OK]
        NotEqual     = 900, //  [NG]     [OK]
    }
}
