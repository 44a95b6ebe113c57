using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Values rise in listed order, from NoRequest at 100 to ContractClose at 999; zero matches
    /// none.
    /// </summary>
    public enum DTSRemoveRequestCode
    {
                            //  23456789 123456789
        NoRequest             =  100, //  [NG]     [OK]
        WaitExpire            =  200, //  [NG]     [OK]
        UserRequest           =  300, //  [NG]     [OK]
        GenerationOver        =  400, //  [NG]     [OK]
        UploadIncomplete      =  900, //  [NG]     [OK]
        ContractClose         =  999, //  [OK]     [NG]
    }
}
