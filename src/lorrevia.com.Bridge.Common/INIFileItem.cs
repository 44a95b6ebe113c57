/*
 * Reads and writes one key's value through the owning INIFile's GetValue and SetValue, turning it
 * into comma-separated lists, invariant-culture integers or booleans. Every read goes back to the
 * INIFile, and each typed getter falls back to the caller's default when the text does not parse.
 */
using System;
using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// One key of an INIFile
    /// </summary>
    public class INIFileItem
    {
        private INIFile m_INIFile;
        private string m_Key;

        internal INIFileItem(INIFile inINIFile, string inKey)
        {
            m_INIFile = inINIFile;
            m_Key = inKey;
        }

        /// <summary>
        /// The key's values (comma separated); none when the key is missing
        /// </summary>
        public string[] Params
        {
            get
            {
                string tmpValue = m_INIFile.GetValue(m_Key);
                if (string.IsNullOrEmpty(tmpValue))
                {
                    return new string[0];
                }
                // Items are trimmed after splitting, so "a, b ,c" gives ["a","b","c"], while
                // "a,,b" keeps an empty middle item.
                string[] tmpParams = tmpValue.Split(',');
                for (int i = 0; i < tmpParams.Length; i++)
                {
                    tmpParams[i] = tmpParams[i].Trim();
                }
                return tmpParams;
            }
            // A null array writes an empty value; items are joined with no spaces.
            set { m_INIFile.SetValue(m_Key, string.Join(",", value ?? new string[0])); }
        }

        public string GetStringSingleValue(string inDefault)
        {
            string tmpValue = m_INIFile.GetValue(m_Key);
            // Only null gives the default; an empty value is returned as it is.
            return tmpValue == null ? inDefault : tmpValue;
        }

        public int GetIntSingleValue(int inDefault)
        {
            int tmpValue;
            // Integer style allows surrounding spaces and a sign, so " -5 " reads as -5; "1.5" or
            // a value past int range gives the default.
            return int.TryParse(m_INIFile.GetValue(m_Key), NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpValue) ? tmpValue : inDefault;
        }

        public void SetIntSingleValue(int inValue)
        {
            m_INIFile.SetValue(m_Key, inValue.ToString(CultureInfo.InvariantCulture));
        }

        public bool GetBoolSingleValue(bool inDefault)
        {
            string tmpValue = m_INIFile.GetValue(m_Key);
            bool tmpBool;
            // bool.TryParse accepts "true" or "FALSE" in any case; only then are exact "1" and "0"
            // tried, and anything else, null included, gives the default.
            if (bool.TryParse(tmpValue, out tmpBool))
            {
                return tmpBool;
            }
            if (tmpValue == "1" || tmpValue == "0")
            {
                return tmpValue == "1";
            }
            return inDefault;
        }

        public void SetBoolSingleValue(bool inValue)
        {
            // Writes "True" or "False", which GetBoolSingleValue reads back through bool.TryParse.
            m_INIFile.SetValue(m_Key, inValue.ToString());
        }
    }
}
