using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Mirrors DTSDownloadStatusCode number for number; Uploading takes Downloading's place at 100.
    /// </summary>
    public enum DTSUploadStatusCode
    {
                    //  23456789 123456789
        Uploading    =  100, //  [NG]     [OK]
        Complete     =  700, //  [NG]     [OK]
        WaitingRetry =  800, //  [NG]     [OK]
        Canceling    =  997, //  [NG]     [OK]
        Canceled     =  998, //  [NG]     [OK]
        Abort        =  999, //  [OK]     [NG]
    }
}
