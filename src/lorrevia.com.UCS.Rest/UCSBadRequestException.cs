using System;

using lorrevia.com.Bridge.Rest;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// UCSRestClient Http Bad Request Exception
    /// </summary>
    public class UCSBadRequestException : BRGRestException
    {
        /// <summary>UCS Result Info</summary>
        public UCSResultInfo UCSResultInfo { get; private set; }

        /// <summary>UCSBadRequestException Constructor</summary>
        /// <param name="inMessage">Error</param>
        /// <param name="inUCSResultInfo">UCS Result Info</param>
        public UCSBadRequestException(string inMessage, UCSResultInfo inUCSResultInfo) : base(inMessage, inUCSResultInfo.BRGResultInfo)
        {
            UCSResultInfo = inUCSResultInfo;
        }
    }
}
