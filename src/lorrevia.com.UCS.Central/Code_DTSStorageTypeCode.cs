/*
 * Enumerates two storage types: AmazonS3_Users with code 100 and Standard with code 999.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public enum DTSStorageTypeCode
    {
                            //  23456789 123456789
        AmazonS3_Users        =  100, //  [NG]     [OK]
        Standard              =  999, //  [OK]     [NG]
    }
}
