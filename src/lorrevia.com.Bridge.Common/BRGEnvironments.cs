using System;
using System.IO;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Environment of a Bridge system: its settings are in the folder INI under the application's base directory
    /// </summary>
    public class BRGEnvironments
    {
        public static string BridgeSystemCD
        {
            // The same code is returned whatever system the environment was made for.
            get { return "BRG"; }
        }

        /// <summary>
        /// Environment of the system inSystemCD (every Bridge system reads the same INI folder)
        /// </summary>
        public BRGEnvironments(string inSystemCD)
        {
        }

        public string INIFileFolderPath
        {
            // inSystemCD plays no part in the path.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "INI"); }
        }
    }
}
