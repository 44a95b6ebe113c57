/*
 * Extension methods that turn a string into the hex digits of its UTF-8 bytes and turn hex digits
 * back into a string. For example, "AB" becomes "4142".
 */
using System;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    public static class ConvertMethod
    {
        /// <summary>
        /// UTF-8 bytes of the string as upper-case hex digits
        /// </summary>
        public static string String2HexString(this string inString)
        {
            return BitConverter.ToString(Encoding.UTF8.GetBytes(inString)).Replace("-", string.Empty);
        }

        public static string HexString2String(this string inHexString)
        {
            // Each byte comes from one pair of digits, so an odd last digit is ignored. A pair
            // that is not hex makes Convert.ToByte throw.
            byte[] tmpBytes = new byte[inHexString.Length / 2];
            for (int i = 0; i < tmpBytes.Length; i++)
            {
                tmpBytes[i] = Convert.ToByte(inHexString.Substring(i * 2, 2), 16);
            }
            return Encoding.UTF8.GetString(tmpBytes);
        }
    }
}
