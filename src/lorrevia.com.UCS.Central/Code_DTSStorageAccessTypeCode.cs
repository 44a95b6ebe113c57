/*
 * Enumerates storage access types; AmazonS3, with code 100, is its only member.
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    public enum DTSStorageAccessTypeCode
    {
                            //  23456789 123456789
        AmazonS3  =  100, //  [NG]     [OK]
    }
}
