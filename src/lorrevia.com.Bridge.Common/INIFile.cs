using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Settings file of "Key=Value" lines; a key's values are separated by commas.
    /// A missing file or key gives the caller's default.
    /// </summary>
    public class INIFile
    {
        private string m_FilePath;
        private string m_LoadedText;
        private List<string> m_Keys = new List<string>();
        /// <summary>
        /// Keys are case-insensitive. m_Keys keeps the first spelling and the file order for Save.
        /// </summary>
        private Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #region Constructor
        public INIFile(string inFolderPath, string inFileName, bool inOption)
            : this(inFolderPath, inFileName, inOption, false)
        {
        }

        /// <summary>
        /// Reads the file (the options are not used: every caller passes false)
        /// </summary>
        public INIFile(string inFolderPath, string inFileName, bool inOption1, bool inOption2)
        {
            m_FilePath = Path.Combine(inFolderPath, inFileName);
            INIAttribute = new INIFileAttribute(m_FilePath);
            doLoad(ReadText());
        }
        #endregion

        #region Property
        public INIFileAttribute INIAttribute { get; private set; }

        public INIFileItem this[string inKey]
        {
            get { return new INIFileItem(this, inKey); }
        }
        #endregion

        #region Method
        /// <summary>
        /// Re-reads the file; true when its content changed since it was read or saved
        /// </summary>
        public bool Refresh()
        {
            string tmpText = ReadText();
            // A missing file reads as null both times, so it counts as unchanged.
            if (tmpText == m_LoadedText)
            {
                return false;
            }
            doLoad(tmpText);
            return true;
        }

        /// <summary>
        /// Writes every key back to the file
        /// </summary>
        public void Save(string inSystemCD)
        {
            StringBuilder tmpText = new StringBuilder();
            // Lines starting with ';' are skipped on load, so this header never comes back as a
            // key.
            tmpText.Append("; " + inSystemCD + Environment.NewLine);
            foreach (string tmpKey in m_Keys)
            {
                // Loading trims, so spaces at either end of a value are lost after a reload.
                tmpText.Append(tmpKey + "=" + m_Values[tmpKey] + Environment.NewLine);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
            File.WriteAllText(m_FilePath, tmpText.ToString(), Encoding.UTF8);
            // Re-reading stores the saved text, so the next Refresh does not reload this file's
            // own write.
            m_LoadedText = ReadText();
        }

        /// <summary>
        /// The key's value in the file as it is now (null: no such key)
        /// </summary>
        internal string GetValue(string inKey)
        {
            // Every read re-reads the file. If it changed on disk, values set but not saved are
            // replaced.
            Refresh();
            string tmpValue;
            return m_Values.TryGetValue(inKey, out tmpValue) ? tmpValue : null;
        }

        internal void SetValue(string inKey, string inValue)
        {
            if (!m_Values.ContainsKey(inKey))
            {
                // New keys go after existing ones, so Save keeps the file order and then adds new
                // keys.
                m_Keys.Add(inKey);
            }
            m_Values[inKey] = inValue;
        }
        #endregion

        #region private
        private string ReadText()
        {
            // Encoding.UTF8 makes Save write a byte-order mark; reading skips it.
            return File.Exists(m_FilePath) ? File.ReadAllText(m_FilePath, Encoding.UTF8) : null;
        }

        private void doLoad(string inText)
        {
            m_LoadedText = inText;
            m_Keys.Clear();
            m_Values.Clear();
            if (inText == null)
            {
                return;
            }

            // CR, LF and blank lines all split without giving empty lines.
            foreach (string tmpLine in inText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string tmpTrimmed = tmpLine.Trim();
                int tmpEqual = tmpTrimmed.IndexOf('=');
                // Sections are ignored, so a key repeated under two sections takes the later
                // value. A line without '=' or with an empty key is skipped.
                if (tmpTrimmed.StartsWith(";") || tmpTrimmed.StartsWith("#") || tmpTrimmed.StartsWith("[") || tmpEqual <= 0)
                {
                    continue;
                }
                // The split is at the first '=', so "A=b=c" gives key A and value "b=c".
                SetValue(tmpTrimmed.Substring(0, tmpEqual).Trim(), tmpTrimmed.Substring(tmpEqual + 1).Trim());
            }
        }
        #endregion
    }
}
