/*
 * Reports whether the INI file at the path given on construction exists, asking the file system
 * again on every read of Exists.
 */
using System.IO;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// File attributes of an INIFile
    /// </summary>
    public class INIFileAttribute
    {
        private string m_FilePath;

        internal INIFileAttribute(string inFilePath)
        {
            m_FilePath = inFilePath;
        }

        public bool Exists
        {
            get { return File.Exists(m_FilePath); }
        }
    }
}
