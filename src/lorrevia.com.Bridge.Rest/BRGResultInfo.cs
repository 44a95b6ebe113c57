/*
 * Response data handled by HttpResultInfo, plus the message ID copied from the client when the
 * result is constructed.
 */
using lorrevia.com.Bridge.Common;
using System.Net.Http;

namespace lorrevia.com.Bridge.Rest
{
    public class BRGResultInfo : HttpResultInfo
    {
        public string MessageID { get; private set; }

        public BRGResultInfo(BRGRestClient inRestClient, HttpResponseMessage inHttpResponseMessage)
            : base(inRestClient, inHttpResponseMessage)
        {
            this.MessageID = inRestClient.CustomMessageID;
        }
    }
}
