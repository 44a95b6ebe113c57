using System;
using System.Globalization;
using System.IO;
using System.Text;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.Bridge.Common.Logger
{
    /// <summary>
    /// Writes error, warning and critical lines with their resource text to "Log/&lt;SystemCD&gt;.log"
    /// under the application's base directory (the folder beside INI)
    /// </summary>
    public class BRGLogWriter
    {
        public const string c_Error = "ERROR";
        public const string c_Warning = "WARNING";
        public const string c_Critical = "CRITICAL";

        /// <summary>
        /// Static, so every writer in this process shares one lock and lines from writers with the
        /// same SystemCD never interleave. It does not guard against other processes.
        /// </summary>
        private static readonly object s_Lock = new object();

        public BRGLogWriter(string inSystemCD, ResourceBase inResource)
        {
            SystemCD = inSystemCD;
            Resource = inResource;
            UseWriteEventLog = false;
        }

        #region Property
        public string SystemCD { get; private set; }

        public ResourceBase Resource { get; private set; }

        /// <summary>
        /// Also write to the Windows event log (there is none under Mono: the log file is always written)
        /// </summary>
        public bool UseWriteEventLog { get; set; }

        public string LogFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", SystemCD + ".log"); }
        }
        #endregion

        #region Method
        public void WriteLogErrorMessage(ResourceBase inResource, int inMessageCD, params string[] inMessageValues)
        {
            // The text comes from the resource passed in, not from the Resource property.
            WriteLogMessage(c_Error, inResource.GetMessage(inMessageCD, inMessageValues));
        }

        public void WriteLogWarningMessage(ResourceBase inResource, int inMessageCD, params string[] inMessageValues)
        {
            WriteLogMessage(c_Warning, inResource.GetMessage(inMessageCD, inMessageValues));
        }

        public void WriteLogCriticalMessage(ResourceBase inResource, int inMessageCD, params string[] inMessageValues)
        {
            WriteLogMessage(c_Critical, inResource.GetMessage(inMessageCD, inMessageValues));
        }

        /// <summary>
        /// Writes one line of the given level
        /// </summary>
        public void WriteLogMessage(string inLevel, string inMessage)
        {
            // The invariant culture keeps the timestamp format the same on every locale. The time
            // is local time.
            string tmpLine = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" + inLevel + "] " + inMessage + Environment.NewLine;
            lock (s_Lock)
            {
                // This creates the Log folder on the first write and does nothing once it exists.
                Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                File.AppendAllText(LogFilePath, tmpLine, Encoding.UTF8);
            }
        }
        #endregion
    }
}
