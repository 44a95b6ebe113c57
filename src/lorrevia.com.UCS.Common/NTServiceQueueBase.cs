namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Base of the UCS NT services that work through a queue
    /// </summary>
    public class NTServiceQueueBase : NTServiceBase
    {
        /// <summary>
        /// The constructors are protected, so only derived services are created. Both pass straight
        /// through to NTServiceBase.
        /// </summary>
        protected NTServiceQueueBase()
        {
        }

        protected NTServiceQueueBase(string inSystemCD, ResourceBase inResourceBase)
            : base(inSystemCD, inResourceBase)
        {
        }
    }
}
