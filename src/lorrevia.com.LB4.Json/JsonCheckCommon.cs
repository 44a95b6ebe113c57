using System;
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.LB4.Json
{
    /// <summary>
    /// Checks of values sent by users
    /// </summary>
    public static class JsonCheckCommon
    {
        private const int c_TagMaximumLength = 32;
        private const string c_TagInvalidChars = ",\"'<>&\\";

        /// <summary>
        /// Checks a CSV list of tags; see CheckUserTags(string[], int)
        /// </summary>
        public static string[] CheckUserTags(string inCSVString, int inMaximumCount)
        {
            return CheckUserTags(new CSV(inCSVString, CSV.StringStyle.Standard).Items, inMaximumCount);
        }

        /// <summary>
        /// Checks a user's tags and gives them normalised: trimmed, empty ones left out, sorted.
        /// Throws JsonCheckException: Tags_Invalid, Tags_Duplicate, Tags_MaximumCount
        /// </summary>
        public static string[] CheckUserTags(string[] inTags, int inMaximumCount)
        {
            List<string> tmpTags = new List<string>();
            // A null array counts as no tags and gives an empty result.
            foreach (string tmpItem in inTags ?? new string[0])
            {
                string tmpTag = (tmpItem ?? string.Empty).Trim();
                // Blank items are skipped rather than refused, and they do not count toward the
                // maximum.
                if (tmpTag.Length == 0)
                {
                    continue;
                }
                CheckUserTag(tmpTag);
                // Duplicates are compared after trimming and case-sensitively, so "a" and " a"
                // clash but "a" and "A" do not.
                if (tmpTags.Contains(tmpTag))
                {
                    throw new JsonCheckException(JsonCheckException.ReasonEnum.Tags_Duplicate, "Duplicate tag : " + tmpTag);
                }
                tmpTags.Add(tmpTag);
            }
            // The count is checked only after every tag has passed, so an invalid or duplicate tag
            // is reported before too many tags; a maximum of 0 accepts only an empty list.
            if (tmpTags.Count > inMaximumCount)
            {
                throw new JsonCheckException(JsonCheckException.ReasonEnum.Tags_MaximumCount, "Too many tags : " + tmpTags.Count + " > " + inMaximumCount);
            }

            string[] tmpResult = tmpTags.ToArray();
            // Array.Sort on strings uses the current culture's order, so the result order can
            // differ between cultures.
            Array.Sort(tmpResult);
            return tmpResult;
        }

        /// <summary>
        /// One tag: 1 to 32 characters, no control character and none of , " ' &lt; &gt; &amp; \
        /// </summary>
        internal static void CheckUserTag(string inTag)
        {
            // Leading or trailing white space is refused here rather than trimmed; callers trim
            // before calling.
            if (string.IsNullOrEmpty(inTag) || inTag.Length > c_TagMaximumLength || inTag.Trim() != inTag)
            {
                throw new JsonCheckException(JsonCheckException.ReasonEnum.Tags_Invalid, "Invalid tag : " + inTag);
            }
            foreach (char tmpChar in inTag)
            {
                if (char.IsControl(tmpChar) || c_TagInvalidChars.IndexOf(tmpChar) >= 0)
                {
                    throw new JsonCheckException(JsonCheckException.ReasonEnum.Tags_Invalid, "Invalid tag : " + inTag);
                }
            }
        }
    }
}
