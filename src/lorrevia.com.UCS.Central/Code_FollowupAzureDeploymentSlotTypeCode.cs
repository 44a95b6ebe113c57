/*
 * Enumerates follow-up choices for an Azure deployment slot: NoFollowup (100), Production (200) or
 * Staging (300).
 */
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public enum FollowupAzureDeploymentSlotTypeCode
    {
                    //  01234567 1234567
        NoFollowup = 100, //  [OK]     [NG]
        Production = 200, //  [NG]     [OK]
        Staging    = 300, //  [NG]     [OK]
    }
}
