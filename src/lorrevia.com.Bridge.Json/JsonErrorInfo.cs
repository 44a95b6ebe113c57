using Newtonsoft.Json;

namespace lorrevia.com.Bridge.Json
{
    /// <summary>
    /// Error JSON of a Bad Request answer: {ErrorCD, ErrorValue, ErrorDescription, Errors[{ErrorCD, ErrorDescription}]}
    /// </summary>
    public class JsonErrorInfo
    {
        private JsonBadRequestMember[] m_Errors = new JsonBadRequestMember[0];

        /// <summary>Error Code</summary>
        [JsonProperty]
        public string ErrorCD { get; private set; }

        /// <summary>Error Value</summary>
        [JsonProperty]
        public string ErrorValue { get; private set; }

        /// <summary>Error Description</summary>
        [JsonProperty]
        public string ErrorDescription { get; private set; }

        /// <summary>Errors (none when the JSON has none)</summary>
        [JsonProperty]
        public JsonBadRequestMember[] Errors
        {
            get { return m_Errors; }
            // Null or missing Errors becomes an empty array, so callers can loop without a null
            // check.
            private set { m_Errors = value ?? new JsonBadRequestMember[0]; }
        }

        /// <summary>
        /// Parses the error JSON; throws JsonException when the text is not an error object
        /// </summary>
        public static JsonErrorInfo GetObject(string inJson)
        {
            JsonErrorInfo tmpJsonErrorInfo = JsonConvert.DeserializeObject<JsonErrorInfo>(inJson);
            if (tmpJsonErrorInfo == null)
            {
                // JSON null gives no object. Malformed text throws JsonReaderException, also a
                // JsonException, so one catch handles both.
                throw new JsonSerializationException("No error object in the JSON text");
            }
            return tmpJsonErrorInfo;
        }
    }
}
