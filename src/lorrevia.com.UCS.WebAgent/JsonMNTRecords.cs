using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.WebAgent
{
    /// <summary>
    /// Monitor records as the JSON body AGTWebAgent posts
    /// </summary>
    public class JsonMNTRecords : JsonBase
    {
        public JsonMNTRecords(MNTBase[] inMNTBases)
        {
            Records = inMNTBases;
        }

        public MNTBase[] Records { get; private set; }
    }
}
