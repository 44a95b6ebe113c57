using System;
using System.IO;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Where the UCS settings files are: the folder INI under the application's base directory
    /// </summary>
    public static class INISystem
    {
        public static string INIFileFolderPath
        {
            // Computed on each read and based on the application's base directory, not the current
            // directory.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "INI"); }
        }
    }
}
