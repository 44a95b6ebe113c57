/*
 * Reads and writes one comma-separated line of strings, kept in StringTable's item array. Plain
 * quotes only the items that need it, and Decode walks the text one character at a time, switching
 * between quoted and unquoted mode.
 */
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Comma separated list of strings; an item holding a comma or a double quote is quoted
    /// </summary>
    public class CSV : StringTable
    {
        public enum StringStyle
        {
            Standard,
        }

        #region Constructor
        public CSV(int inCount)
            : base(NewItems(inCount))
        {
        }

        public CSV(string[] inItems)
            : base((string[])inItems.Clone())
        {
        }

        /// <summary>
        /// Reads a CSV line; an empty string gives no items
        /// </summary>
        public CSV(string inString, StringStyle inStringStyle)
            : base(Decode(inString))
        {
        }
        #endregion

        public string Plain
        {
            get
            {
                StringBuilder tmpBuilder = new StringBuilder();
                for (int i = 0; i < m_Items.Length; i++)
                {
                    if (i > 0)
                    {
                        tmpBuilder.Append(',');
                    }
                    string tmpItem = m_Items[i] ?? string.Empty;
                    // Only a comma or a double quote triggers quoting, and each inner quote is
                    // doubled, so a"b is written as "a""b".
                    if (tmpItem.IndexOf(',') >= 0 || tmpItem.IndexOf('"') >= 0)
                    {
                        tmpItem = "\"" + tmpItem.Replace("\"", "\"\"") + "\"";
                    }
                    tmpBuilder.Append(tmpItem);
                }
                return tmpBuilder.ToString();
            }
        }

        private static string[] Decode(string inString)
        {
            List<string> tmpItems = new List<string>();
            // Null or empty text gives no items, while "a," gives two items, "a" and "".
            if (string.IsNullOrEmpty(inString))
            {
                return tmpItems.ToArray();
            }

            StringBuilder tmpItem = new StringBuilder();
            bool tmpQuoted = false;
            for (int i = 0; i < inString.Length; i++)
            {
                char tmpChar = inString[i];
                if (tmpQuoted)
                {
                    // Inside quotes, a doubled quote is one literal quote and a single quote ends
                    // quoting. For example, a,"b,""c""" reads as a and b,"c".
                    if (tmpChar == '"' && i + 1 < inString.Length && inString[i + 1] == '"')
                    {
                        tmpItem.Append('"');
                        i++;
                    }
                    else if (tmpChar == '"')
                    {
                        tmpQuoted = false;
                    }
                    else
                    {
                        tmpItem.Append(tmpChar);
                    }
                }
                else if (tmpChar == '"')
                {
                    tmpQuoted = true;
                }
                else if (tmpChar == ',')
                {
                    tmpItems.Add(tmpItem.ToString());
                    tmpItem.Length = 0;
                }
                else
                {
                    tmpItem.Append(tmpChar);
                }
            }
            tmpItems.Add(tmpItem.ToString());
            return tmpItems.ToArray();
        }
    }
}
