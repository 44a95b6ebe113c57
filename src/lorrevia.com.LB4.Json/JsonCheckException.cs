using System;

namespace lorrevia.com.LB4.Json
{
    /// <summary>
    /// A value sent by a user breaks a rule; Reason says which
    /// </summary>
    public class JsonCheckException : Exception
    {
        /// <summary>
        /// CentralCommon.CheckTags maps each reason to a result code, and a reason it does not test
        /// becomes TagError.
        /// </summary>
        public enum ReasonEnum
        {
            Tags_Invalid,
            Tags_MaximumCount,
            Tags_Duplicate,
        }

        public JsonCheckException(ReasonEnum inReason, string inMessage)
            : base(inMessage)
        {
            Reason = inReason;
        }

        public ReasonEnum Reason { get; private set; }
    }
}
