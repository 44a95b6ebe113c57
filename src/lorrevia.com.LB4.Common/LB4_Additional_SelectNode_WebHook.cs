using lorrevia.com.Bridge.Common;

namespace lorrevia.com.LB4.Common
{
    /// <summary>
    /// Node a webhook kicker selects: its NodeCD (1 to 64 letters, digits, '_' or '-')
    /// </summary>
    public class LB4_Additional_SelectNode_WebHook : LB4_Additional
    {
        private const string c_NodeCDPattern = @"[A-Za-z0-9_\-]{1,64}";

        protected override string doCheck(string inValue)
        {
            // Only the trimmed value is checked and kept; the error message shows the value as it
            // was given.
            string tmpNodeCD = inValue.Trim();
            if (!CheckMethod.RegularExpression(tmpNodeCD, c_NodeCDPattern, false))
            {
                throw new UserException("Invalid SelectNode : " + inValue);
            }
            return tmpNodeCD;
        }
    }
}
