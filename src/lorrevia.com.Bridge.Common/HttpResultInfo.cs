using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Result of an HttpClientBase call: status, content and the request it answers
    /// </summary>
    public class HttpResultInfo
    {
        protected HttpResultInfo(HttpClientBase inHttpClientBase, HttpResponseMessage inHttpResponseMessage)
        {
            HttpStatus = inHttpResponseMessage.StatusCode;
            // The body is already buffered by ResponseContentRead, so this read does not wait on
            // the network. No content gives "".
            Content = inHttpResponseMessage.Content == null ? string.Empty : inHttpResponseMessage.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // The request's values are copied now because the client disposes its request message
            // on its next call.
            RequestUri = inHttpResponseMessage.RequestMessage.RequestUri;
            RequestMethod = inHttpResponseMessage.RequestMessage.Method;
        }

        #region Property
        /// <summary>HTTP Status Code</summary>
        public HttpStatusCode HttpStatus { get; private set; }

        /// <summary>Content of the answer</summary>
        public string Content { get; private set; }

        /// <summary>Uri of the request</summary>
        public Uri RequestUri { get; private set; }

        /// <summary>Method of the request</summary>
        public HttpMethod RequestMethod { get; private set; }

        /// <summary>Message naming the request, the status and the content (for an exception)</summary>
        public string ExceptionMessage
        {
            get
            {
                StringBuilder tmpMessage = new StringBuilder();

                tmpMessage.Append("Rest API Http Status Error" + Environment.NewLine);
                tmpMessage.Append("URL : " + RequestUri.ToString() + "(" + RequestMethod.ToString() + ")" + Environment.NewLine);
                // This shows both name and number, for example "NotFound(404)".
                tmpMessage.Append("Http Status : " + HttpStatus.ToString() + "(" + ((int)HttpStatus).ToString() + ")" + Environment.NewLine);
                tmpMessage.Append("Content : " + Content);

                return tmpMessage.ToString();
            }
        }
        #endregion
    }
}
