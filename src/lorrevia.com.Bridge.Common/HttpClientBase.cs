using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Base of an HTTP client: each call builds its own HttpRequestMessage (headers by AddHttpHeader)
    /// and sends it to FQDN:Port, giving up after TimeoutMilliseconds
    /// </summary>
    public abstract class HttpClientBase : DisposeBase
    {
        private const string c_JsonMediaType = "application/json";

        /// <summary>
        /// One client is shared by all instances so connections are reused. Its own timeout is off
        /// because each call sets its own through a cancellation token.
        /// </summary>
        private static HttpClient s_HttpClient = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

        private HttpRequestMessage m_HttpRequestMessage;

        #region Constructor
        protected HttpClientBase()
        {
            // On Dispose, the last request message and its content are released.
            AddRelease(new ReleaseMethod(doRelease));
        }
        #endregion

        #region Property
        /// <summary>Host name (or IP address) of the server</summary>
        public abstract string FQDN { get; }

        /// <summary>Port of the server (443: https, otherwise http)</summary>
        public abstract int Port { get; }

        /// <summary>Time a call may take</summary>
        public abstract int TimeoutMilliseconds { get; }

        /// <summary>Request message of the current call</summary>
        protected HttpRequestMessage HttpRequestMessage
        {
            get { return m_HttpRequestMessage; }
        }

        /// <summary>Name/version of the application using the client (the entry assembly, else this library)</summary>
        protected string UserAgent
        {
            get
            {
                AssemblyName tmpAssemblyName = (Assembly.GetEntryAssembly() ?? typeof(HttpClientBase).Assembly).GetName();
                return Regex.Replace(tmpAssemblyName.Name, @"[^A-Za-z0-9!#$%&'*+.^_`|~-]", "_") + "/" + tmpAssemblyName.Version.ToString();
            }
        }
        #endregion

        #region Http Header
        /// <summary>
        /// Prepares the request message of a call: the base starts a new one without headers;
        /// an override adds its headers after starting it (by ClearHttpRequestMessage or the base)
        /// </summary>
        protected virtual void AddHttpHeader()
        {
            // A request message can be sent only once, so an override must start a new one before
            // adding headers.
            ClearHttpRequestMessage();
        }

        /// <summary>
        /// Starts a new request message without headers (the previous one is released)
        /// </summary>
        protected void ClearHttpRequestMessage()
        {
            // The previous message and its content are disposed before being replaced.
            doRelease();
            m_HttpRequestMessage = new HttpRequestMessage();
        }
        #endregion

        #region Uri
        /// <summary>
        /// Uri of the path on FQDN:Port with the arguments as query (names and values escaped)
        /// </summary>
        protected Uri GetUri(string inUri, Dictionary<string, string> inArguments)
        {
            StringBuilder tmpUri = new StringBuilder();
            // Only port 443 gives https; every other port gives http.
            tmpUri.Append(Port == 443 ? Uri.UriSchemeHttps : Uri.UriSchemeHttp);
            tmpUri.Append("://" + FQDN + ":" + Port.ToString() + "/" + inUri.TrimStart('/'));

            if (inArguments != null && inArguments.Count > 0)
            {
                string tmpSeparator = "?";
                foreach (KeyValuePair<string, string> tmpArgument in inArguments)
                {
                    // A null value is sent as "name=".
                    tmpUri.Append(tmpSeparator + Uri.EscapeDataString(tmpArgument.Key) + "=" + Uri.EscapeDataString(tmpArgument.Value ?? string.Empty));
                    tmpSeparator = "&";
                }
            }

            return new Uri(tmpUri.ToString());
        }
        #endregion

        #region Rest Call
        protected HttpResponseMessage Get(Uri inUri)
        {
            return doSend(HttpMethod.Get, inUri, null);
        }

        protected HttpResponseMessage Put(Uri inUri, JsonBase inJsonBase)
        {
            return doSend(HttpMethod.Put, inUri, getJsonContent(inJsonBase));
        }

        protected HttpResponseMessage Put(Uri inUri, Dictionary<string, string> inFormMembers)
        {
            return doSend(HttpMethod.Put, inUri, new FormUrlEncodedContent(inFormMembers));
        }

        protected HttpResponseMessage Delete(Uri inUri)
        {
            return doSend(HttpMethod.Delete, inUri, null);
        }

        protected HttpResponseMessage Post(Uri inUri, JsonBase inJsonBase)
        {
            return doSend(HttpMethod.Post, inUri, getJsonContent(inJsonBase));
        }

        protected HttpResponseMessage Post(Uri inUri, Dictionary<string, string> inFormMembers)
        {
            return doSend(HttpMethod.Post, inUri, new FormUrlEncodedContent(inFormMembers));
        }
        #endregion

        #region private
        private static HttpContent getJsonContent(JsonBase inJsonBase)
        {
            return new StringContent(inJsonBase.GetJsonString(), Encoding.UTF8, c_JsonMediaType);
        }

        /// <summary>
        /// Sends a new request message; the answer's content is read within the timeout
        /// (a call that takes longer throws OperationCanceledException)
        /// </summary>
        private HttpResponseMessage doSend(HttpMethod inHttpMethod, Uri inUri, HttpContent inHttpContent)
        {
            // This comes first because it replaces the request message; method, Uri and content
            // set earlier would be lost.
            AddHttpHeader();

            HttpRequestMessage.Method = inHttpMethod;
            HttpRequestMessage.RequestUri = inUri;
            // The content is disposed with the message on the next call or on Dispose.
            HttpRequestMessage.Content = inHttpContent;

            // The timeout covers the whole send, including reading the body, because of
            // ResponseContentRead.
            using (CancellationTokenSource tmpCancellation = new CancellationTokenSource(TimeoutMilliseconds))
            {
                // This blocks the caller. GetResult rethrows the task's own exception, not an
                // AggregateException.
                return s_HttpClient.SendAsync(HttpRequestMessage, HttpCompletionOption.ResponseContentRead, tmpCancellation.Token).GetAwaiter().GetResult();
            }
        }

        private void doRelease()
        {
            if (m_HttpRequestMessage != null)
            {
                m_HttpRequestMessage.Dispose();
                m_HttpRequestMessage = null;
            }
        }
        #endregion
    }
}
