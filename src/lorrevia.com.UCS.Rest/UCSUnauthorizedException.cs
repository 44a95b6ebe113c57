using lorrevia.com.Bridge.Rest;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// UCSRestClient Http Unauthorized Exception
    /// </summary>
    public class UCSUnauthorizedException : BRGRestException
    {
        /// <summary>UCSUnauthorizedException Constructor</summary>
        /// <param name="inBRGResultInfo">BRG Result Info</param>
        public UCSUnauthorizedException(BRGResultInfo inBRGResultInfo) : base(inBRGResultInfo)
        {
        }
    }
}
