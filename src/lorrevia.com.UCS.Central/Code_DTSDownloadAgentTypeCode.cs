using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// WindowsCommand and WindowsService share 100 and 200 with DTSUploadAgentTypeCode; the browser
    /// kinds exist only here.
    /// </summary>
    public enum DTSDownloadAgentTypeCode
    {
                            //  23456789 123456789
        WindowsCommand        =  100, //  [NG]     [OK]
        WindowsService        =  200, //  [NG]     [OK]
        Browser               =  900, //  [NG]     [OK]
        AnonymousBrowser      =  910, //  [NG]     [OK]
    }
}
