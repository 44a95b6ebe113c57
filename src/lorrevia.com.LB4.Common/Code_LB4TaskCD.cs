using lorrevia.com.Bridge.Common;

namespace lorrevia.com.LB4.Common
{
    /// <summary>
    /// Code of an LB4 task: 1 to 16 letters or digits, held in upper case
    /// </summary>
    public static class Code_LB4TaskCD
    {
        private const string c_Pattern = "[A-Za-z0-9]{1,16}";

        public enum CheckResultCode
        {
            Correct,
            Empty,
            Invalid,
        }

        /// <summary>
        /// Checks a task code and gives it normalised (trimmed, upper case)
        /// </summary>
        public static CheckResultCode Check(string inValue, out string outTaskCD)
        {
            // outTaskCD is empty for every result except Correct, so callers can read it without
            // checking the result first.
            outTaskCD = string.Empty;
            string tmpValue = (inValue ?? string.Empty).Trim();
            if (tmpValue.Length == 0)
            {
                return CheckResultCode.Empty;
            }
            if (!CheckMethod.RegularExpression(tmpValue, c_Pattern, false))
            {
                return CheckResultCode.Invalid;
            }
            // Upper case is applied only after the pattern passes on the trimmed value, e.g. " ab1
            // " gives "AB1".
            outTaskCD = tmpValue.ToUpperInvariant();
            return CheckResultCode.Correct;
        }
    }
}
