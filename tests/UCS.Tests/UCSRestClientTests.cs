using System.IO;
using System.Linq;
using System.Net;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Rest;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Rest;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Joins the collection, so one WebServerFixture (one server process and port) is injected into
    /// every test here.
    /// </summary>
    [Collection(WebServerFixture.Collection)]
    public class UCSRestClientTests
    {
        private WebServerFixture m_Server;

        public UCSRestClientTests(WebServerFixture inServer)
        {
            m_Server = inServer;
        }

        /// <summary>
        /// Only the secret varies, so a test can pass a wrong one for the same OWNER01/NODE01 agent
        /// identity.
        /// </summary>
        private UCSRestClient NewOwnerClient(string inSecret)
        {
            return new UCSRestClient("127.0.0.1", m_Server.Port, 20000, WebServerFixture.OwnerCD, WebServerFixture.NodeID, UCSRestClient.c_AgentUserID, inSecret);
        }

        [Fact]
        public void OwnerManagerAndAgentClients_AreAccepted()
        {
            // GetUCSRestClient4Agent reads INIAgentENV, and another test deletes that file, so a
            // valid INI with both flags false is written first.
            m_Server.WriteAgentENV(false, false);
            string tmpUri = "/api/ucs/" + GUID.GetGUID();

            using (UCSRestClient tmpOwner = new UCSRestClient("127.0.0.1", m_Server.Port, WebServerFixture.OwnerCD, UCSRestClient.c_AgentUserID, WebServerFixture.AgentPassword))
            using (UCSRestClient tmpManager = new UCSRestClient("127.0.0.1", m_Server.Port, 20000, WebServerFixture.ManagerID, WebServerFixture.ManagerSecret))
            using (UCSRestClient tmpAgent = UCSRestClient.GetUCSRestClient4Agent())
            {
                Assert.Equal(HttpStatusCode.OK, tmpOwner.Put(tmpUri, new TestJson { Name = "U", Count = 3 }).HttpStatus);
                // The manager reads back what the owner stored, as compact JSON in property order.
                Assert.Equal("{\"Name\":\"U\",\"Count\":3}", tmpManager.Get(tmpUri).Content);
                // Posting to the list sub-URI answers with a JSON array holding the posted object.
                Assert.Equal("[{\"Name\":\"V\",\"Count\":4}]", tmpAgent.Post(tmpUri + "/list", new TestJson { Name = "V", Count = 4 }).Content);
                Assert.Equal(HttpStatusCode.OK, tmpAgent.Delete(tmpUri).HttpStatus);
            }
        }

        [Fact]
        public void WrongSecretOrShiftedDate_ThrowUnauthorized()
        {
            using (UCSRestClient tmpWrong = NewOwnerClient("wrong"))
            {
                Assert.Throws<UCSUnauthorizedException>(() => tmpWrong.Get("/api/ucs/any"));
            }

            using (UCSRestClient tmpClient = NewOwnerClient(WebServerFixture.AgentPassword))
            {
                try
                {
                    // The shift is set through the class, so it is static; finally puts it back to
                    // 0 so later tests are not shifted too.
                    UCSRestClient.SetEffectMinutes_x_abm_date(-30);
                    Assert.Throws<UCSUnauthorizedException>(() => tmpClient.Put("/api/ucs/" + GUID.GetGUID(), new TestJson()));
                }
                finally
                {
                    UCSRestClient.SetEffectMinutes_x_abm_date(0);
                }
            }
        }

        [Fact]
        public void BadRequest_IsParsedOrThrown()
        {
            string tmpUri = "/api/ucs/" + GUID.GetGUID();
            using (UCSRestClient tmpClient = NewOwnerClient(WebServerFixture.AgentPassword))
            {
                // With BadRequest2Throw at its default, a 400 comes back as a result carrying
                // error code, value and description instead of being thrown.
                UCSResultInfo tmpResult = tmpClient.Get(tmpUri);
                Assert.Equal(HttpStatusCode.BadRequest, tmpResult.HttpStatus);
                Assert.Equal(BadRequest_ErrorCD.E1001_NotStored, tmpResult.BadRequest_ErrorCD);
                Assert.Equal(tmpUri, tmpResult.BadRequest_ErrorValue);
                Assert.Equal("Nothing is stored at this URI.", tmpResult.BadRequest_Description);
                Assert.True(tmpResult.IsError);
                Assert.False(tmpResult.IsWarning);
                Assert.Equal(BadRequest_ErrorCD.E1001_NotStored, tmpResult.BadRequest_Errors.Single().BadRequest_ErrorCD);
                Assert.Equal("Nothing is stored at this URI.(E1001_NotStored)", tmpResult.EditDescriptions);

                // Once switched on, a 400 is thrown even for a warning-level code such as W1003,
                // and the message names the URI with the method in parentheses.
                tmpClient.BadRequest2Throw = true;
                UCSBadRequestException tmpException = Assert.Throws<UCSBadRequestException>(() => tmpClient.Delete(tmpUri));
                Assert.Equal(BadRequest_ErrorCD.W1003_NothingToDelete, tmpException.UCSResultInfo.BadRequest_ErrorCD);
                Assert.True(tmpException.UCSResultInfo.IsWarning);
                Assert.Contains(tmpUri + "(DELETE)", tmpException.Message);
            }
        }

        [Fact]
        public void OtherStatus_ThrowsBRGRestException()
        {
            using (UCSRestClient tmpClient = NewOwnerClient(WebServerFixture.AgentPassword))
            {
                // A path outside /api/ucs answers 404, which surfaces as BRGRestException with the
                // status name in its message.
                BRGRestException tmpException = Assert.Throws<BRGRestException>(() => tmpClient.Get("/outside"));
                Assert.Equal(HttpStatusCode.NotFound, tmpException.BRGResultInfo.HttpStatus);
                Assert.Contains("/outside(GET)", tmpException.Message);
                Assert.Contains("NotFound", tmpException.Message);
            }
        }

        [Fact]
        public void GetUCSRestClient4Agent_RefusesWithoutAgentOrWithIntelligence()
        {
            m_Server.WriteAgentENV(true, false);
            Assert.Throws<UserException>(() => UCSRestClient.GetUCSRestClient4Agent());

            m_Server.WriteAgentENV(false, true);
            Assert.Throws<UserException>(() => UCSRestClient.GetUCSRestClient4Agent(1000));

            // Removing the INI and reloading gives the third refusal case; the file stays gone
            // until the next WriteAgentENV.
            File.Delete(TestINI.PathOf("UCSAgentENV.ini"));
            INIAgentENV.Reload();
            Assert.Throws<UserException>(() => UCSRestClient.GetUCSRestClient4Agent());
        }
    }
}
