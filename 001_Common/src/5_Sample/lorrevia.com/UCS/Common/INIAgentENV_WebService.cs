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
            get
            {
                s_INIFile.Refresh();
                return s_INIFile["MonitorDirectRetryMaximumCount"].GetIntSingleValue(3);
            }
        }

        public static int MonitorDirectRetryWaitMilliSeconds
        {
            get
            {
                s_INIFile.Refresh();
                return s_INIFile["MonitorDirectRetryWaitMilliSeconds"].GetIntSingleValue(1000);
            }
        }
    }
}
