using Newtonsoft.Json;

namespace lorrevia.com.Bridge.Json
{
    /// <summary>
    /// One error of a Bad Request answer (a member of JsonErrorInfo.Errors)
    /// </summary>
    public class JsonBadRequestMember
    {
        /// <summary>Error Code</summary>
        [JsonProperty]
        public string ErrorCD { get; private set; }

        /// <summary>Error Description</summary>
        [JsonProperty]
        public string ErrorDescription { get; private set; }
    }
}
