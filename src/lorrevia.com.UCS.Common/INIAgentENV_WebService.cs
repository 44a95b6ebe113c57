/*
 * Gives the agent's direct-monitor retry settings from UCSAgentENV.ini, and refreshes the file
 * before every property read so a changed file is picked up without restarting.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Web service settings of the UCS agent, from UCSAgentENV.ini (re-read when the file changed)
    /// </summary>
    public static class INIAgentENV_WebService
    {
        private const string c_FileName = "UCSAgentENV.ini";

        private static INIFile s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false);

        public static int MonitorDirectRetryMaximumCount
        {
            get { return GetIntValue("MonitorDirectRetryMaximumCount", 3); }
        }

        public static int MonitorDirectRetryWaitMilliSeconds
        {
            get { return GetIntValue("MonitorDirectRetryWaitMilliSeconds", 1000); }
        }

        private static int GetIntValue(string inKey, int inDefault)
        {
            // The lock on the one shared INIFile keeps Refresh and the lookup from interleaving
            // across threads; a missing key gives the default, for example 3 retries and a 1000 ms
            // wait.
            lock (s_INIFile)
            {
                s_INIFile.Refresh();
                return s_INIFile[inKey].GetIntSingleValue(inDefault);
            }
        }
    }
}
