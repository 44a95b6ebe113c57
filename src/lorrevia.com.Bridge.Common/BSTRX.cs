/*
 * Packs a list of strings into one string and unpacks it again, in one of two encodings. The
 * constructors decode a packed string into the item array kept by StringTable, and the Plain and
 * Base64Extension properties encode that array back. Which decoder runs depends only on
 * IsPlainStyle: four styles choose the TAB form and every other style chooses the Base64 form. A
 * null item is written as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// List of strings packed into one string.
    /// Plain: items joined by TAB, with \\ \t \r \n escaped.
    /// Base64Extension: each item as Base64 of its UTF-8 bytes, joined by ','.
    /// An empty string decodes to no items (reading an item past the end gives an empty string).
    /// </summary>
    public class BSTRX : StringTable
    {
        private const char c_PlainSeparator = '\t';
        private const char c_Base64Separator = ',';

        /// <summary>
        /// Form of a packed string: Base64, Base64Extension, BSTR, Base64ExtensionString and
        /// PlainBase64Extension read what Base64Extension writes; Plain, Standard, TAB and OnlyCR read what Plain writes.
        /// </summary>
        public enum StringStyle
        {
            Standard,
            Plain,
            TAB,
            OnlyCR,
            Base64,
            Base64Extension,
            BSTR,
            Base64ExtensionString,
            PlainBase64Extension,
        }

        #region Constructor
        public BSTRX(int inCount)
            : base(NewItems(inCount))
        {
        }

        /// <summary>
        /// The array is cloned, so the caller's later changes to inItems do not reach this list.
        /// </summary>
        public BSTRX(string[] inItems)
            : base((string[])inItems.Clone())
        {
        }

        public BSTRX(string inString)
            : this(inString, StringStyle.Base64Extension)
        {
        }

        /// <summary>
        /// With the one-argument constructor the style is Base64Extension, so the text must then be
        /// comma-joined Base64.
        /// </summary>
        public BSTRX(string inString, StringStyle inStringStyle)
            : base(IsPlainStyle(inStringStyle) ? DecodePlain(inString) : DecodeBase64Extension(inString))
        {
        }
        #endregion

        #region Property
        public string Plain
        {
            get
            {
                StringBuilder tmpBuilder = new StringBuilder();
                for (int i = 0; i < m_Items.Length; i++)
                {
                    if (i > 0)
                    {
                        tmpBuilder.Append(c_PlainSeparator);
                    }
                    string tmpItem = m_Items[i] ?? string.Empty;
                    // The backslash is escaped first, so the backslashes added for TAB, CR and LF
                    // are not doubled. Items "a" and "b<TAB>c" give "a<TAB>b\tc".
                    tmpBuilder.Append(tmpItem.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"));
                }
                return tmpBuilder.ToString();
            }
        }

        public string Base64Extension
        {
            get
            {
                string[] tmpItems = new string[m_Items.Length];
                for (int i = 0; i < m_Items.Length; i++)
                {
                    // Base64 text uses only letters, digits, '+', '/' and '=', so the ','
                    // separator can never occur inside an item. For example, "a" and "b" give
                    // "YQ==,Yg==".
                    tmpItems[i] = Convert.ToBase64String(Encoding.UTF8.GetBytes(m_Items[i] ?? string.Empty));
                }
                return string.Join(c_Base64Separator.ToString(), tmpItems);
            }
        }
        #endregion

        #region Decode
        private static bool IsPlainStyle(StringStyle inStringStyle)
        {
            return inStringStyle == StringStyle.Plain || inStringStyle == StringStyle.Standard
                || inStringStyle == StringStyle.TAB || inStringStyle == StringStyle.OnlyCR;
        }

        private static string[] DecodeBase64Extension(string inString)
        {
            // Null or empty gives no items. Any other text yields one item per comma-separated
            // part, and a part that is not valid Base64 makes Convert.FromBase64String throw.
            if (string.IsNullOrEmpty(inString))
            {
                return new string[0];
            }
            string[] tmpItems = inString.Split(c_Base64Separator);
            for (int i = 0; i < tmpItems.Length; i++)
            {
                tmpItems[i] = Encoding.UTF8.GetString(Convert.FromBase64String(tmpItems[i]));
            }
            return tmpItems;
        }

        private static string[] DecodePlain(string inString)
        {
            List<string> tmpItems = new List<string>();
            StringBuilder tmpItem = new StringBuilder();
            string tmpString = inString ?? string.Empty;
            if (tmpString.Length == 0)
            {
                return tmpItems.ToArray();
            }

            for (int i = 0; i < tmpString.Length; i++)
            {
                char tmpChar = tmpString[i];
                // A backslash takes the next character. t, r and n become TAB, CR and LF, and any
                // other character stands for itself, so "\\" reads as one backslash. A backslash
                // at the very end is kept as it is.
                if (tmpChar == '\\' && i + 1 < tmpString.Length)
                {
                    char tmpNext = tmpString[++i];
                    tmpItem.Append(tmpNext == 't' ? '\t' : tmpNext == 'r' ? '\r' : tmpNext == 'n' ? '\n' : tmpNext);
                }
                else if (tmpChar == c_PlainSeparator)
                {
                    tmpItems.Add(tmpItem.ToString());
                    tmpItem.Length = 0;
                }
                else
                {
                    tmpItem.Append(tmpChar);
                }
            }
            // The last item has no separator after it, so it is added here. "a<TAB>" therefore
            // gives two items, "a" and "".
            tmpItems.Add(tmpItem.ToString());
            return tmpItems.ToArray();
        }
        #endregion
    }
}
