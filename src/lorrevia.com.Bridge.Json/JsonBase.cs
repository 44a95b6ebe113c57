using Newtonsoft.Json;

namespace lorrevia.com.Bridge.Json
{
    /// <summary>
    /// Base of an object sent as JSON: its public properties are its members
    /// </summary>
    public abstract class JsonBase
    {
        /// <summary>
        /// This object as JSON text
        /// </summary>
        public string GetJsonString()
        {
            // The runtime type is serialized, so a derived class's public properties are written.
            return JsonConvert.SerializeObject(this);
        }
    }
}
