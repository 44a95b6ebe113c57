using System;
using System.Net;
using System.Net.Http;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Rest;
using lorrevia.com.UCS.Agent;
using lorrevia.com.UCS.Monitor;
using lorrevia.com.UCS.Rest;

namespace lorrevia.com.UCS.WebAgent
{
    /// <summary>
    /// Agent that sends monitor records to the UCS web server. In direct mode it posts them as JSON
    /// through UCSRestClient.GetUCSRestClient4Agent to api/monitor/&lt;OwnerCD&gt;.
    /// </summary>
    public class AGTWebAgent : AGTBase
    {
        private const string c_MonitorUri = "api/monitor/";

        public AGTWebAgent()
        {
            EnableDirectMode = false;
        }

        /// <summary>
        /// Send straight to the web server (the only mode these libraries hold; the agent service is not part of them)
        /// </summary>
        public bool EnableDirectMode { get; set; }

        protected override MonitorResult doMonitor(string inOwnerCD, MNTBase[] inMNTBases)
        {
            if (!EnableDirectMode)
            {
                throw new UserException("AGTWebAgent: only direct mode is available");
            }

            using (UCSRestClient tmpClient = UCSRestClient.GetUCSRestClient4Agent())
            {
                try
                {
                    UCSResultInfo tmpResult = tmpClient.Post(c_MonitorUri + Uri.EscapeDataString(inOwnerCD), new JsonMNTRecords(inMNTBases));
                    return tmpResult.HttpStatus == HttpStatusCode.OK ? MonitorResult.OK : MonitorResult.NG_OtherError;
                }
                catch (BRGRestException e)
                {
                    return (int)e.BRGResultInfo.HttpStatus >= 500 ? MonitorResult.NG_ServerSystemError : MonitorResult.NG_OtherError;
                }
                catch (OperationCanceledException)
                {
                    return MonitorResult.NG_ReadTimeOut;
                }
                catch (HttpRequestException)
                {
                    return MonitorResult.NG_OtherError;
                }
            }
        }
    }
}
