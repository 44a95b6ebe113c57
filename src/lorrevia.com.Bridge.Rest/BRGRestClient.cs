/*
 * Sends REST requests to one host and port and wraps each response in a BRGResultInfo. Each verb
 * overload builds the address from a path and an optional argument dictionary through GetUri, then
 * hands it to the matching base-class call. AddHttpHeader stamps a new GUID message ID and the
 * User-Agent on the request. Each result reads CustomMessageID from this client after the base
 * call returns, so the ID is instance state shared by consecutive calls.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.Bridge.Rest
{
    public class BRGRestClient : HttpClientBase
    {
        /// <summary>
        /// Header name under which the per-request GUID is sent; the same value ends up in
        /// BRGResultInfo.MessageID, so a response can be matched to the request that produced it.
        /// </summary>
        public const string CustomHead_MessageID = "x-abm-msgid";

        /// <summary>
        /// Host, port and timeout are assigned only in the constructor and exposed read-only
        /// through the overridden properties.
        /// </summary>
        private string m_FQDN;
        private int m_Port;
        private int m_TimeoutMilliseconds;

        public override string FQDN { get => m_FQDN; }
        public override int Port { get => m_Port; }
        public override int TimeoutMilliseconds { get => m_TimeoutMilliseconds; }

        /// <summary>
        /// Replaced with a fresh GUID every time AddHttpHeader runs, so it holds only the ID of the
        /// latest header setup on this instance.
        /// </summary>
        public string CustomMessageID { get; private set;}

        //----------------------------------------------------------------------------------
        public BRGRestClient(string inFQDN, int inPort)
            : this(inFQDN, inPort, INIRestClient.ClientTimeoutMilliseconds) { }

        //----------------------------------------------------------------------------------
        public BRGRestClient(string inFQDN, int inPort, int inClientTimeoutMilliseconds)
        {
            // doRelease is registered before any field is set; if setup throws, the catch block
            // runs it directly and rethrows the original exception unchanged.
            AddRelease(new ReleaseMethod(doRelease));
            try
            {
                m_TimeoutMilliseconds = inClientTimeoutMilliseconds;
                m_FQDN = inFQDN;
                m_Port = inPort;
            }
            catch
            {
                doRelease();
                throw;
            }
        }

        //----------------------------------------------------------------------------------
        private void doRelease()
        {
        }

        //----------------------------------------------------------------------------------
        protected override void AddHttpHeader()
        {
            //一旦、クリアする。
            ClearHttpRequestMessage();

            //Custom情報を設定する。
            CustomMessageID = GUID.GetGUID();
            // The ID is kept in CustomMessageID before it is sent, so the result object can copy
            // the exact value; clearing first keeps headers from an earlier request from being
            // carried over.
            HttpRequestMessage.Headers.Add(CustomHead_MessageID, CustomMessageID);

            //利用アプリ名を追加する。
            HttpRequestMessage.Headers.Add("User-Agent", UserAgent);
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Get(string inUri)
        {
            return Get(inUri, null);
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Get(string inUri, Dictionary<string, string> inArguments)
        {
            // The result is built with this client so it captures the message ID set for this
            // request.
            return new BRGResultInfo(this, Get(GetUri(inUri, inArguments)));
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Put(string inUri, JsonBase inJsonBase)
        {
            return Put(inUri, null, inJsonBase);
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Put(string inUri, Dictionary<string, string> inArguments, JsonBase inJsonBase)
        {
            // Arguments go into the URI through GetUri, while the JSON object supplies the request
            // body.
            return new BRGResultInfo(this, Put(GetUri(inUri, inArguments), inJsonBase));
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Put(string inUri, Dictionary<string, string> inArguments, Dictionary<string, string> inFormMembers)
        {
            // Same as the JSON overload, but the body is built from name/value form members.
            return new BRGResultInfo(this, Put(GetUri(inUri, inArguments), inFormMembers));
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Delete(string inUri)
        {
            return Delete(inUri, null);
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Delete(string inUri, Dictionary<string, string> inArguments)
        {
            // Delete sends no body, so only the path and the arguments shape the request.
            return new BRGResultInfo(this, Delete(GetUri(inUri, inArguments)));
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Post(string inUri, JsonBase inJsonBase)
        {
            return Post(inUri, null, inJsonBase);
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Post(string inUri, Dictionary<string, string> inArguments, JsonBase inJsonBase)
        {
            return new BRGResultInfo(this, Post(GetUri(inUri, inArguments), inJsonBase));
        }

        //----------------------------------------------------------------------------------
        public BRGResultInfo Post(string inUri, Dictionary<string, string> inArguments, Dictionary<string, string> inFormMembers)
        {
            // Form-member variant of Post; as with Put, the argument dictionary affects only the
            // URI.
            return new BRGResultInfo(this, Post(GetUri(inUri, inArguments), inFormMembers));
        }
    }
}
