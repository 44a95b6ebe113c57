using System;
using System.Text.RegularExpressions;

namespace lorrevia.com.Bridge.Common
{
    public static class CheckMethod
    {
        public static bool CompareStrings(string[] inX, string[] inY)
        {
            return CompareStrings(inX, inY, false);
        }

        /// <summary>
        /// True when both lists hold the same strings in the same order
        /// </summary>
        public static bool CompareStrings(string[] inX, string[] inY, bool inIgnoreCase)
        {
            if (inX == null || inY == null)
            {
                // Two null lists are equal; a null list and a non-null list are not.
                return inX == inY;
            }
            if (inX.Length != inY.Length)
            {
                return false;
            }
            for (int i = 0; i < inX.Length; i++)
            {
                // This uses the current culture, not an ordinal comparison. Two null items compare
                // equal.
                if (string.Compare(inX[i], inY[i], inIgnoreCase) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the whole value matches the pattern
        /// </summary>
        public static bool RegularExpression(string inValue, string inPattern, bool inIgnoreCase)
        {
            RegexOptions tmpOptions = inIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
            // The group keeps an alternation anchored as a whole; without it, "a|b" would match
            // "ax". The pattern is a regex and is not escaped. A null value is matched as "".
            return Regex.IsMatch(inValue ?? string.Empty, "\\A(?:" + inPattern + ")\\z", tmpOptions);
        }

        /// <summary>
        /// Owner of the UCS operator itself (owner code starting with "UCS")
        /// </summary>
        public static bool IsUCSOwner(string inOwnerCD)
        {
            // The code is trimmed and upper-cased first, so " ucs01" counts.
            return Code_OwnerCD.GetID(inOwnerCD).StartsWith(Code_OwnerCD.c_UCSOwnerPrefix, StringComparison.Ordinal);
        }
    }
}
