using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Message texts read from the resource file "Resource/&lt;name&gt;.txt" under the application's base directory:
    /// one "code=text" line a message, the text with {0}, {1}... for the values
    /// </summary>
    public abstract class ResourceBase
    {
        private Dictionary<int, string> m_Messages = new Dictionary<int, string>();

        protected ResourceBase(string inResourceName)
        {
            // The file is found from the application base directory, not the current directory. A
            // missing file makes File.ReadAllLines throw, so construction fails.
            string tmpPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource", inResourceName + ".txt");
            foreach (string tmpLine in File.ReadAllLines(tmpPath, Encoding.UTF8))
            {
                int tmpEqual = tmpLine.IndexOf('=');
                int tmpCode;
                // Lines with no '=', with an empty code, or with a code that is not an integer are
                // skipped. The text itself may hold further '=' signs.
                if (tmpEqual > 0 && int.TryParse(tmpLine.Substring(0, tmpEqual).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpCode))
                {
                    // When a code repeats, the later line wins.
                    m_Messages[tmpCode] = tmpLine.Substring(tmpEqual + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The message of the code with the values put in; an unknown code gives the code and the values
        /// </summary>
        public string GetMessage(int inMessageCD, params string[] inMessageValues)
        {
            string tmpText;
            if (!m_Messages.TryGetValue(inMessageCD, out tmpText))
            {
                return "(" + inMessageCD.ToString() + ") " + string.Join(", ", inMessageValues);
            }
            // Example: "12=File {0} missing" with "a.txt" gives "(12) File a.txt missing". Too few
            // values make string.Format throw.
            return "(" + inMessageCD.ToString() + ") " + string.Format(tmpText, inMessageValues);
        }
    }
}
