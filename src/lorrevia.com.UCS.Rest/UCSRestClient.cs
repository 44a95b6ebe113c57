using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;

using lorrevia.com.UCS.Rest;
using lorrevia.com.UCS.Common;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Rest;
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// UCS REST Client
    /// <para>RESTful API over HTTP</para>
    /// </summary>
    public class UCSRestClient : BRGRestClient
    {
        #region Access ENV
        /// <summary>Access ID for UCS on UCS Server</summary>
        public const string c_AgentUserID = "#agent";

        /// <summary>Get Instance For UCS Agent</summary>
        /// <returns>UCS Rest Client Instance</returns>
        public static UCSRestClient GetUCSRestClient4Agent()
        {
            // Both checks run before any client is built, so a wrong agent setup fails here with a
            // UserException and not later on a request.
            if (INIAgentENV.AgentNotInstall)
            {
                throw new UserException("Not Install Agent Configuration");
            }

            if (INIAgentENV.UseIntelligence)
            {
                throw new UserException("Invalid Agent Environment(Intelligence Error)");
            }

            // The agent signs in as c_AgentUserID under OwnerCD, so the access ID becomes OwnerCD
            // + "\#agent", e.g. "OWN01\#agent". NodeID is also set, so requests carry x-abm-node.
            return new UCSRestClient(INIAgentENV.WebGate.FQDN, INIAgentENV.WebGate.Port,
                INIAgentENV.OwnerCD, INIAgentENV.NodeID, c_AgentUserID, INIAgentENV.WebServicePassword);
        }

        /// <summary>Get Instance For UCS Agent</summary>
        /// <param name="inHttpTimeoutMilliseconds">HTTP Timeout Milliseconds</param>
        /// <returns>UCS Rest Client Instance</returns>
        public static UCSRestClient GetUCSRestClient4Agent(int inHttpTimeoutMilliseconds)
        {
            // Same guards as the overload without a timeout. Keep the two in step.
            if (INIAgentENV.AgentNotInstall)
            {
                throw new UserException("Not Install Agent Configuration");
            }

            if (INIAgentENV.UseIntelligence)
            {
                throw new UserException("Invalid Agent Environment(Intelligence Error)");
            }

            return new UCSRestClient(INIAgentENV.WebGate.FQDN, INIAgentENV.WebGate.Port, inHttpTimeoutMilliseconds,
                INIAgentENV.OwnerCD, INIAgentENV.NodeID, c_AgentUserID, INIAgentENV.WebServicePassword);
        }
        #endregion

        #region Property
        /// <summary>Bad Request to Exception</summary>
        public bool BadRequest2Throw { get; set; }

        /// <summary>Access Key ID</summary>
        public string AccessID { get; private set; }

        /// <summary>Secret Access Key</summary>
        public string SecretAccessKey { get; private set; }

        /// <summary>Node ID</summary>
        public string NodeID { get; private set; }
        #endregion

        #region Constructor
        /// <summary>UCSREST Constructor</summary>
        /// <param name="inFQDN">UCSREST Interface FQDN</param>
        /// <param name="inPort">UCSREST Interface Port No</param>
        /// <param name="inPrimaryOwner">PrimaryOwner CD</param>
        /// <param name="inNodeID">Node ID</param>
        /// <param name="inAccessID">Access Key ID</param>
        /// <param name="inSecretAccessKey">Secret Access Key</param>
        public UCSRestClient(string inFQDN, int inPort, string inPrimaryOwner, string inNodeID, string inAccessID, string inSecretAccessKey) :
           this(inFQDN, inPort, inPrimaryOwner, inAccessID, inSecretAccessKey)
        {
            // Only the constructors that take a node ID set NodeID. All others leave it null, and
            // the x-abm-node header is then left out.
            NodeID = inNodeID;
        }

        /// <summary>UCSREST Constructor</summary>
        /// <param name="inFQDN">UCSREST Interface FQDN</param>
        /// <param name="inPort">UCSREST Interface Port No</param>
        /// <param name="inHttpTimeoutMilliseconds">HTTP Timeout Milliseconds</param>
        /// <param name="inPrimaryOwner">PrimaryOwner CD</param>
        /// <param name="inNodeID">Node ID</param>
        /// <param name="inAccessID">Access Key ID</param>
        /// <param name="inSecretAccessKey">Secret Access Key</param>
        public UCSRestClient(string inFQDN, int inPort, int inHttpTimeoutMilliseconds, string inPrimaryOwner, string inNodeID, string inAccessID, string inSecretAccessKey) :
           this(inFQDN, inPort, inHttpTimeoutMilliseconds, inPrimaryOwner, inAccessID, inSecretAccessKey)
        {
            NodeID = inNodeID;
        }

        /// <summary>UCSREST Constructor</summary>
        /// <param name="inFQDN">UCSREST Interface FQDN</param>
        /// <param name="inPort">UCSREST Interface Port No</param>
        /// <param name="inPrimaryOwner">PrimaryOwner CD</param>
        /// <param name="inAccessID">Access Key ID</param>
        /// <param name="inSecretAccessKey">Secret Access Key</param>
        public UCSRestClient(string inFQDN, int inPort, string inPrimaryOwner, string inAccessID, string inSecretAccessKey) :
            base(inFQDN, inPort)
        {
            BadRequest2Throw = false;
            AccessID = inPrimaryOwner + "\\" + inAccessID;
            SecretAccessKey = inSecretAccessKey;
        }

        /// <summary>UCSREST Constructor</summary>
        /// <param name="inFQDN">UCSREST Interface FQDN</param>
        /// <param name="inPort">UCSREST Interface Port No</param>
        /// <param name="inHttpTimeoutMilliseconds">HTTP Timeout Milliseconds</param>
        /// <param name="inPrimaryOwner">PrimaryOwner CD</param>
        /// <param name="inAccessID">Access Key ID</param>
        /// <param name="inSecretAccessKey">Secret Access Key</param>
        public UCSRestClient(string inFQDN, int inPort, int inHttpTimeoutMilliseconds, string inPrimaryOwner, string inAccessID, string inSecretAccessKey) :
            base(inFQDN, inPort, inHttpTimeoutMilliseconds)
        {
            // Must match the constructor without a timeout, apart from the timeout passed to the
            // base.
            BadRequest2Throw = false;
            AccessID = inPrimaryOwner + "\\" + inAccessID;
            SecretAccessKey = inSecretAccessKey;
        }

        /// <summary>UCSREST Constructor(Domain Manager)</summary>
        /// <param name="inFQDN">UCSREST Interface FQDN</param>
        /// <param name="inPort">UCSREST Interface Port No</param>
        /// <param name="inAccessID">Access Key ID</param>
        /// <param name="inSecretAccessKey">Secret Access Key</param>
        public UCSRestClient(string inFQDN, int inPort, string inAccessID, string inSecretAccessKey) :
            base(inFQDN, inPort)
        {
            BadRequest2Throw = false;
            // Domain manager constructors use the access ID as given, with no owner prefix.
            AccessID = inAccessID;
            SecretAccessKey = inSecretAccessKey;
        }

        /// <summary>UCSREST Constructor(Domain Manager)</summary>
        /// <param name="inFQDN">UCSREST Interface FQDN</param>
        /// <param name="inPort">UCSREST Interface Port No</param>
        /// <param name="inHttpTimeoutMilliseconds">HTTP Timeout Milliseconds</param>
        /// <param name="inAccessID">Access Key ID</param>
        /// <param name="inSecretAccessKey">Secret Access Key</param>
        public UCSRestClient(string inFQDN, int inPort, int inHttpTimeoutMilliseconds, string inAccessID, string inSecretAccessKey) :
            base(inFQDN, inPort, inHttpTimeoutMilliseconds)
        {
            BadRequest2Throw = false;
            AccessID = inAccessID;
            SecretAccessKey = inSecretAccessKey;
        }
        #endregion

        /// <summary>
        /// This is static, so it is shared by every client in the process. 0 means the header time
        /// is not moved.
        /// </summary>
        private static int s_EffectMinutes_x_abm_date = 0;

        /// <summary>Set x_abm_date Effect Minutes</summary>
        /// <param name="inEffectMinutes">x_abm_date Effect Minutes</param>
        public static void SetEffectMinutes_x_abm_date(int inEffectMinutes)
        {
            // The value is read each time headers are built, so it also affects clients that
            // already exist.
            s_EffectMinutes_x_abm_date = inEffectMinutes;
        }
        
        #region Http Header
        /// <summary>Set HTTP Request Message HEADER</summary>
        /// <para>Authorization, Date</para>
        protected override void AddHttpHeader()
        {
            // The base headers are added first, and the UCS headers are added after them.
            base.AddHttpHeader();
            // The time is read once so that x-abm-date and the auth string are built from the same
            // value.
            UTCDateTime tmpUTCDateTime = UTCDateTime.NowDateTime;
            
            if (s_EffectMinutes_x_abm_date != 0)
            {
                tmpUTCDateTime.AddMinutes(s_EffectMinutes_x_abm_date);
            }

            // The auth string is computed from tmpUTCDateTime. If the date header were taken from
            // a separate clock read, the two could differ.
            HttpRequestMessage.Headers.Add("x-abm-date", tmpUTCDateTime.SaveDateTime);
            HttpRequestMessage.Headers.Add("x-abm-auth", RestCommon.GetAuthString(AccessID, SecretAccessKey, tmpUTCDateTime));

            // A null NodeID leaves out the header. An empty string is still sent.
            if (NodeID != null)
            {
                HttpRequestMessage.Headers.Add("x-abm-node", NodeID);
            }

            // Sent on every request as the text form of INIResource.FIPSMode.
            HttpRequestMessage.Headers.Add("x-abm-fips", INIResource.FIPSMode.ToString());
        }
        #endregion

        #region Rest Call
        /// <summary>HTTP Get</summary>
        /// <param name="inUri">URI</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Get(string inUri)
        {
            // These methods use new, not override. A call through a BRGRestClient reference
            // reaches the base method and gets the unwrapped result, not a UCSResultInfo.
            return new UCSResultInfo(this, base.Get(inUri));
        }

        /// <summary>HTTP Get</summary>
        /// <param name="inUri">URI</param>
        /// <param name="inArguments">Arguments(Key:Value)</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Get(string inUri, Dictionary<string, string> inArguments)
        {
            return new UCSResultInfo(this, base.Get(inUri, inArguments));
        }

        /// <summary>HTTP Put</summary>
        /// <param name="inUri">URI</param>
        /// <param name="inJsonBase">JSON</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Put(string inUri, JsonBase inJsonBase)
        {
            return new UCSResultInfo(this, base.Put(inUri, inJsonBase));
        }

        /// <summary>HTTP Put</summary>
        /// <param name="inUri">URI</param>
        /// <param name="inArguments">Arguments(Key:Value)</param>
        /// <param name="inJsonBase">JSON</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Put(string inUri, Dictionary<string, string> inArguments, JsonBase inJsonBase)
        {
            return new UCSResultInfo(this, base.Put(inUri, inArguments, inJsonBase));
        }

        /// <summary>HTTP Delete</summary>
        /// <param name="inUri">URI</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Delete(string inUri)
        {
            return new UCSResultInfo(this, base.Delete(inUri));
        }

        /// <summary>HTTP Delete</summary>
        /// <param name="inUri">URI</param>
        /// <param name="inArguments">Arguments(Key:Value)</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Delete(string inUri, Dictionary<string, string> inArguments)
        {
            return new UCSResultInfo(this, base.Delete(inUri, inArguments));
        }

        /// <summary>HTTP Post</summary>
        /// <param name="inUri">URI</param>
        /// <param name="inJsonBase">JSON</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Post(string inUri, JsonBase inJsonBase)
        {
            return new UCSResultInfo(this, base.Post(inUri, inJsonBase));
        }

        /// <summary>HTTP Post</summary>
        /// <param name="inUri">URI</param>
        /// <param name="inArguments">Arguments(Key:Value)</param>
        /// <param name="inJsonBase">JSON</param>
        /// <returns>UCS Result Info</returns>
        public new UCSResultInfo Post(string inUri, Dictionary<string, string> inArguments, JsonBase inJsonBase)
        {
            return new UCSResultInfo(this, base.Post(inUri, inArguments, inJsonBase));
        }
        #endregion
    }
}
