using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// UCSResource.ini: settings of the UCS resources (read once)
    /// </summary>
    public static class INIResource
    {
        private const string c_FileName = "UCSResource.ini";
        private const string c_FIPSMode = "FIPSMode";

        /// <summary>
        /// Read only in the static constructor, so a change to the file takes effect only in a new
        /// process.
        /// </summary>
        static INIResource()
        {
            INIFile tmpINIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false);
            FIPSMode = tmpINIFile[c_FIPSMode].GetBoolSingleValue(false);
        }

        /// <summary>FIPS mode (sent to the UCS web server as x-abm-fips)</summary>
        public static bool FIPSMode { get; private set; }
    }
}
