using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Web gate (UCS web server) the agent calls, from the agent's INI file
    /// </summary>
    public class INIAgentENV_WebGate
    {
        private const string c_FQDN = "WebGate_FQDN";
        private const string c_Port = "WebGate_Port";

        /// <summary>
        /// Built only from the agent's INI file.
        /// </summary>
        internal INIAgentENV_WebGate(INIFile inINIFile)
        {
            // A missing key gives "localhost" and port 443.
            FQDN = inINIFile[c_FQDN].GetStringSingleValue("localhost");
            Port = inINIFile[c_Port].GetIntSingleValue(443);
        }

        /// <summary>Host name of the web gate</summary>
        public string FQDN { get; private set; }

        /// <summary>Port of the web gate</summary>
        public int Port { get; private set; }
    }
}
