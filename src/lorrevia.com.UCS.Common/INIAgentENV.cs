using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// UCSAgentENV.ini: environment of the UCS agent on this node (read on first use and by Reload);
    /// without the file the agent counts as not installed
    /// </summary>
    public static class INIAgentENV
    {
        /// <summary>
        /// INIAgentENV_WebService reads this same file.
        /// </summary>
        private const string c_FileName = "UCSAgentENV.ini";
        private const string c_OwnerCD = "OwnerCD";
        private const string c_NodeID = "NodeID";
        private const string c_WebServicePassword = "WebServicePassword";
        private const string c_AgentNotInstall = "AgentNotInstall";
        private const string c_UseIntelligence = "UseIntelligence";

        /// <summary>
        /// The file is read on first use of any member. An exception thrown here reaches callers as
        /// a TypeInitializationException.
        /// </summary>
        static INIAgentENV()
        {
            Reload();
        }

        #region Property
        /// <summary>Owner of the node (empty: none)</summary>
        public static string OwnerCD { get; private set; }

        /// <summary>Node ID</summary>
        public static string NodeID { get; private set; }

        /// <summary>Password of the agent's account on the web server</summary>
        public static string WebServicePassword { get; private set; }

        /// <summary>The agent is not installed</summary>
        public static bool AgentNotInstall { get; private set; }

        /// <summary>The agent runs as Intelligence (no direct web calls)</summary>
        public static bool UseIntelligence { get; private set; }

        /// <summary>Web gate the agent calls</summary>
        public static INIAgentENV_WebGate WebGate { get; private set; }
        #endregion

        /// <summary>
        /// Re-reads the file
        /// </summary>
        public static void Reload()
        {
            INIFile tmpINIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false);

            OwnerCD = tmpINIFile[c_OwnerCD].GetStringSingleValue(string.Empty);
            NodeID = tmpINIFile[c_NodeID].GetStringSingleValue(string.Empty);
            WebServicePassword = tmpINIFile[c_WebServicePassword].GetStringSingleValue(string.Empty);
            // With no key present, the default is true when the file is missing and false when it
            // exists. So a missing file means the agent is not installed.
            AgentNotInstall = tmpINIFile[c_AgentNotInstall].GetBoolSingleValue(!tmpINIFile.INIAttribute.Exists);
            UseIntelligence = tmpINIFile[c_UseIntelligence].GetBoolSingleValue(false);
            // The web gate values are read from the same file object as the values above.
            WebGate = new INIAgentENV_WebGate(tmpINIFile);
        }
    }
}
