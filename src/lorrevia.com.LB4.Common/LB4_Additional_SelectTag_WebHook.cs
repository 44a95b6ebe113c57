using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Json;

namespace lorrevia.com.LB4.Common
{
    /// <summary>
    /// Tag a webhook kicker selects (a user tag as JsonCheckCommon checks it)
    /// </summary>
    public class LB4_Additional_SelectTag_WebHook : LB4_Additional
    {
        protected override string doCheck(string inValue)
        {
            string tmpTag = inValue.Trim();
            // JsonCheckException is turned into UserException so every member reports a bad value
            // the way Decode promises.
            try
            {
                JsonCheckCommon.CheckUserTag(tmpTag);
            }
            catch (JsonCheckException)
            {
                throw new UserException("Invalid SelectTag : " + inValue);
            }
            return tmpTag;
        }
    }
}
