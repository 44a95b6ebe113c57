using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Agent;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using lorrevia.com.UCS.Resource;
using Newtonsoft.Json.Linq;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Services write errors to their log and post them to the monitor endpoint of the web server
    /// fixture.
    /// </summary>
    [Collection(WebServerFixture.Collection)]
    public class ServiceErrorReportingTests
    {
        private WebServerFixture m_Server;

        public ServiceErrorReportingTests(WebServerFixture inServer)
        {
            m_Server = inServer;
        }

        private void WriteAgentENV(string inOwnerCD, string inPassword, int inPort)
        {
            // Two retries 10 ms apart keep the failure tests fast; Reload makes the new file take
            // effect after the settings were already read.
            TestINI.Write("UCSAgentENV.ini", "OwnerCD=" + inOwnerCD, "NodeID=" + WebServerFixture.NodeID, "WebServicePassword=" + inPassword,
                "WebGate_FQDN=127.0.0.1", "WebGate_Port=" + inPort.ToString(), "AgentNotInstall=False", "UseIntelligence=False",
                "MonitorDirectRetryMaximumCount=2", "MonitorDirectRetryWaitMilliSeconds=10");
            INIAgentENV.Reload();
        }

        private JArray GetSentRecords()
        {
            using (WebClient tmpClient = new WebClient())
            {
                try
                {
                    // The fixture returns every record posted for the owner; any WebException
                    // counts as no records.
                    return JArray.Parse(tmpClient.DownloadString("http://127.0.0.1:" + m_Server.Port.ToString() + "/api/monitor/" + WebServerFixture.OwnerCD));
                }
                catch (WebException)
                {
                    return new JArray();
                }
            }
        }

        private static string ReadLog(string inSystemCD)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", inSystemCD + ".log"));
        }

        [Fact]
        public void Services_LogAndSendErrorsToTheMonitor()
        {
            WriteAgentENV(WebServerFixture.OwnerCD, WebServerFixture.AgentPassword, m_Server.Port);
            string tmpSystemCD = "SVC" + GUID.GetGUID();
            NTServiceBase4UCSGrandService tmpService = new NTServiceBase4UCSGrandService(tmpSystemCD, new UCSResource("UCSNTService"));
            NTServiceQueueBase4UCSGrandService tmpQueueService = new NTServiceQueueBase4UCSGrandService(tmpSystemCD, new UCSResource("UCSNTService"));
            // Counts are taken relative to this value because other tests post to the same owner.
            int tmpBefore = GetSentRecords().Count;

            tmpService.WriteErrorMessage(8010, "value-" + tmpSystemCD);
            tmpQueueService.WriteExceptionMessage(new InvalidOperationException("boom-" + tmpSystemCD));
            // Three posts are expected: the two error writes and this direct write; the log-only
            // write adds none.
            Assert.Equal(AGTBase.MonitorResult.OK, tmpService.WriteMonitorDirect(new MNTBase[] { new MNTErrorMessage(WatcherTypeCode.NTService, "direct-" + tmpSystemCD) }));
            tmpService.WriteErrorMessage_NoWriteMonitorDirect(8100, "logonly-" + tmpSystemCD);

            string tmpLog = ReadLog(tmpSystemCD);
            Assert.Contains("[ERROR] (8010) Sending to the monitor failed (other error). Message: value-" + tmpSystemCD, tmpLog);
            Assert.Contains("boom-" + tmpSystemCD, tmpLog);
            Assert.Contains("logonly-" + tmpSystemCD, tmpLog);

            JArray tmpRecords = GetSentRecords();
            Assert.Equal(tmpBefore + 3, tmpRecords.Count);
            JToken tmpFirst = tmpRecords[tmpBefore]["Records"][0];
            Assert.Equal("MNTErrorMessage", (string)tmpFirst["RecordType"]);
            Assert.Equal((int)WatcherTypeCode.NTService, (int)tmpFirst["WatcherType"]);
            Assert.Equal("(8010) Sending to the monitor failed (other error). Message: value-" + tmpSystemCD, (string)tmpFirst["Message"]);
            // CommitTime is sent as a 17-character string.
            Assert.Equal(17, ((string)tmpFirst["CommitTime"]).Length);
            Assert.Contains("boom-" + tmpSystemCD, (string)tmpRecords[tmpBefore + 1]["Records"][0]["Message"]);
            Assert.Equal("direct-" + tmpSystemCD, (string)tmpRecords[tmpBefore + 2]["Records"][0]["Message"]);
        }

        [Fact]
        public void SubModuleForm_SendsOnce_AndNoWriteMonitorDirectForm_SendsNothing()
        {
            WriteAgentENV(WebServerFixture.OwnerCD, WebServerFixture.AgentPassword, m_Server.Port);
            NTServiceBase4UCSGrandService tmpService = new NTServiceBase4UCSGrandService("SVC" + GUID.GetGUID(), new UCSResource("UCSNTService"));
            int tmpBefore = GetSentRecords().Count;

            // The sub-module overload posts one record; the NoWriteMonitorDirect overload with the
            // same arguments posts none.
            tmpService.WriteErrorMessage("Picker", WebServerFixture.OwnerCD, 8010, "Q3");
            Assert.Equal(tmpBefore + 1, GetSentRecords().Count);

            tmpService.WriteErrorMessage_NoWriteMonitorDirect("Picker", WebServerFixture.OwnerCD, 8010, "Q3");
            Assert.Equal(tmpBefore + 1, GetSentRecords().Count);
        }

        [Fact]
        public void NoOwner_SendsNothing()
        {
            WriteAgentENV(string.Empty, WebServerFixture.AgentPassword, m_Server.Port);
            NTServiceBase4UCSGrandService tmpService = new NTServiceBase4UCSGrandService("SVC" + GUID.GetGUID(), new UCSResource("UCSNTService"));

            // With an empty OwnerCD nothing is posted, yet the result is OK.
            Assert.Equal(AGTBase.MonitorResult.OK, tmpService.WriteMonitorDirect("not sent"));
        }

        [Fact]
        public void RefusedOrUnreachable_IsOtherErrorAfterRetries()
        {
            string tmpSystemCD = "SVC" + GUID.GetGUID();
            NTServiceBase4UCSGrandService tmpService = new NTServiceBase4UCSGrandService(tmpSystemCD, new UCSResource("UCSNTService"));

            // A wrong password is refused and a free port with no listener is unreachable; both
            // end as NG_OtherError after the retries.
            WriteAgentENV(WebServerFixture.OwnerCD, "wrong-password", m_Server.Port);
            Assert.Equal(AGTBase.MonitorResult.NG_OtherError, tmpService.WriteMonitorDirect("refused"));

            WriteAgentENV(WebServerFixture.OwnerCD, WebServerFixture.AgentPassword, WebServerFixture.GetFreePort());
            Assert.Equal(AGTBase.MonitorResult.NG_OtherError, tmpService.WriteMonitorDirect("unreachable"));

            string tmpLog = ReadLog(tmpSystemCD);
            // MonitorDirectRetryMaximumCount=2 gives two 8000 warnings per failed send, four for
            // the two sends.
            Assert.Equal(4, tmpLog.Split(new[] { "[WARNING] (8000)" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("[ERROR] (8010) Sending to the monitor failed (other error). Message: refused", tmpLog);
            Assert.Contains("[ERROR] (8010) Sending to the monitor failed (other error). Message: unreachable", tmpLog);
        }

        [Fact]
        public void ServerErrorAndTimeout_AreReportedAsSuch()
        {
            string tmpSystemCD = "SVC" + GUID.GetGUID();
            NTServiceBase4UCSGrandService tmpService = new NTServiceBase4UCSGrandService(tmpSystemCD, new UCSResource("UCSNTService"));
            // A 1000 ms client timeout is shorter than the listener's 3000 ms silence, so the
            // unanswered send ends as NG_ReadTimeOut.
            TestINI.Write("BRGRestClient.ini", "ClientTimeoutMilliseconds=1000");
            lorrevia.com.Bridge.Rest.INIRestClient.Reload();
            try
            {
                Assert.Equal(AGTBase.MonitorResult.NG_ServerSystemError, SendTo(tmpService, "HTTP/1.1 503 Service Unavailable\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                Assert.Equal(AGTBase.MonitorResult.NG_ReadTimeOut, SendTo(tmpService, null));
            }
            finally
            {
                // Deleted and reloaded in finally so later tests get the client settings without
                // this file, even if an assert fails.
                File.Delete(TestINI.PathOf("BRGRestClient.ini"));
                lorrevia.com.Bridge.Rest.INIRestClient.Reload();
            }

            string tmpLog = ReadLog(tmpSystemCD);
            Assert.Contains("[ERROR] (8200)", tmpLog);
            Assert.Contains("[ERROR] (8100)", tmpLog);
        }

        /// <summary>
        /// Sends through a one-shot loopback listener that answers with the given response (null: never answers)
        /// </summary>
        private AGTBase.MonitorResult SendTo(NTServiceBase4UCSGrandService inService, string inResponse)
        {
            // Port 0 lets the OS choose a free loopback port, read back from LocalEndpoint.
            TcpListener tmpListener = new TcpListener(IPAddress.Loopback, 0);
            tmpListener.Start();
            try
            {
                WriteAgentENV(WebServerFixture.OwnerCD, WebServerFixture.AgentPassword, ((IPEndPoint)tmpListener.LocalEndpoint).Port);
                Task tmpServer = Task.Run(() =>
                {
                    using (TcpClient tmpClient = tmpListener.AcceptTcpClient())
                    {
                        NetworkStream tmpStream = tmpClient.GetStream();
                        // One read takes the request, up to 64 KiB, before answering; its content
                        // is not checked.
                        tmpStream.Read(new byte[65536], 0, 65536);
                        if (inResponse == null)
                        {
                            // Keeps the connection open without answering for longer than the
                            // client timeout.
                            Task.Delay(3000).Wait();
                            return;
                        }
                        byte[] tmpBytes = Encoding.ASCII.GetBytes(inResponse);
                        tmpStream.Write(tmpBytes, 0, tmpBytes.Length);
                    }
                });
                AGTBase.MonitorResult tmpResult = inService.WriteMonitorDirect("to listener");
                // A bounded wait, so a listener that never accepted a connection cannot hang the
                // test.
                tmpServer.Wait(5000);
                return tmpResult;
            }
            finally
            {
                // Stopped in finally so the port is freed even when the send throws.
                tmpListener.Stop();
            }
        }
    }
}
