using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.Bridge.Rest;
using Xunit;

namespace UCS.Tests
{
    /// <summary>JSON body of the REST tests</summary>
    public class TestJson : JsonBase
    {
        public string Name { get; set; }

        public int Count { get; set; }
    }

    /// <summary>BRGRestClient that shows the request message of its last call</summary>
    internal class ProbeRestClient : BRGRestClient
    {
        public ProbeRestClient(string inFQDN, int inPort) : base(inFQDN, inPort) { }

        public HttpRequestMessage LastRequest { get { return HttpRequestMessage; } }
    }

    [Collection(WebServerFixture.Collection)]
    public class BRGRestClientTests
    {
        private WebServerFixture m_Server;

        public BRGRestClientTests(WebServerFixture inServer)
        {
            m_Server = inServer;
        }

        [Fact]
        public void PutGetPostDelete_JsonAndForm_SendMessageIDAndUserAgent()
        {
            TestINI.Write("BRGRestClient.ini", "ClientTimeoutMilliseconds=20000");
            INIRestClient.Reload();
            string tmpUri = "/api/brg/" + GUID.GetGUID();

            using (ProbeRestClient tmpClient = new ProbeRestClient("127.0.0.1", m_Server.Port))
            {
                Assert.Equal(20000, tmpClient.TimeoutMilliseconds);

                BRGResultInfo tmpPut = tmpClient.Put(tmpUri, new TestJson { Name = "A", Count = 1 });
                Assert.Equal(HttpStatusCode.OK, tmpPut.HttpStatus);
                Assert.Equal(tmpPut.MessageID, tmpClient.LastRequest.Headers.GetValues(BRGRestClient.CustomHead_MessageID).Single());
                Assert.NotEmpty(tmpClient.LastRequest.Headers.UserAgent);

                BRGResultInfo tmpGet = tmpClient.Get(tmpUri, new Dictionary<string, string> { { "q", "a b&c" } });
                Assert.Equal("{\"Name\":\"A\",\"Count\":1}", tmpGet.Content);
                Assert.Equal("?q=a%20b%26c", tmpGet.RequestUri.Query);
                Assert.NotEqual(tmpPut.MessageID, tmpGet.MessageID);

                tmpClient.Put(tmpUri, null, new Dictionary<string, string> { { "Key", "x=y&z" } });
                Assert.Equal("{\"Key\":\"x=y&z\"}", tmpClient.Get(tmpUri).Content);
                Assert.Equal(HttpStatusCode.OK, tmpClient.Delete(tmpUri).HttpStatus);
                Assert.Equal(HttpStatusCode.BadRequest, tmpClient.Get(tmpUri).HttpStatus);

                tmpClient.Post(tmpUri, new TestJson { Name = "B", Count = 2 });
                BRGResultInfo tmpPost = tmpClient.Post(tmpUri, null, new Dictionary<string, string> { { "Key", "v" } });
                Assert.Equal("[{\"Name\":\"B\",\"Count\":2},{\"Key\":\"v\"}]", tmpPost.Content);
                Assert.Equal(HttpMethod.Post, tmpPost.RequestMethod);
                Assert.Equal(tmpPost.Content, tmpClient.Delete(tmpUri).Content);
            }
        }

        [Fact]
        public void Call_GivesUpAfterTimeoutFromINI()
        {
            TestINI.Write("BRGRestClient.ini", "ClientTimeoutMilliseconds=500");
            INIRestClient.Reload();
            TcpListener tmpSilent = new TcpListener(IPAddress.Loopback, 0);
            tmpSilent.Start();
            try
            {
                using (BRGRestClient tmpClient = new BRGRestClient("127.0.0.1", ((IPEndPoint)tmpSilent.LocalEndpoint).Port))
                {
                    Stopwatch tmpWatch = Stopwatch.StartNew();
                    Assert.ThrowsAny<OperationCanceledException>(() => tmpClient.Get("/api/silent"));
                    Assert.InRange(tmpWatch.ElapsedMilliseconds, 450, 10000);
                }
            }
            finally
            {
                tmpSilent.Stop();
                System.IO.File.Delete(TestINI.PathOf("BRGRestClient.ini"));
                INIRestClient.Reload();
            }
            Assert.Equal(60000, INIRestClient.ClientTimeoutMilliseconds);
        }
    }
}
