// Stand-in for the UCS web server (not the real product): an in-memory REST store on 127.0.0.1 that checks the x-abm-auth signature. For the UCS libraries' tests and example only.
// JsonStore: the thread-safe in-memory store, URI path -> JSON text.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace UCSWebServer
{
    public sealed class JsonStore
    {
        private readonly object m_Lock = new object();
        private readonly Dictionary<string, string> m_Items = new Dictionary<string, string>(System.StringComparer.Ordinal);

        /// <summary>Stores the JSON at the path and returns it.</summary>
        public string Put(string path, JsonNode? value)
        {
            string json = RequestHandler.ToJson(value);
            lock (m_Lock)
            {
                m_Items[path] = json;
            }
            return json;
        }

        public bool TryGet(string path, out string json)
        {
            lock (m_Lock)
            {
                if (m_Items.TryGetValue(path, out string? found))
                {
                    json = found;
                    return true;
                }
            }
            json = string.Empty;
            return false;
        }

        public bool TryDelete(string path, out string json)
        {
            lock (m_Lock)
            {
                if (m_Items.Remove(path, out string? removed))
                {
                    json = removed;
                    return true;
                }
            }
            json = string.Empty;
            return false;
        }

        /// <summary>Appends the value to the array kept at the path (a new array when none is there) and returns the whole array.</summary>
        public string Append(string path, JsonNode? value)
        {
            lock (m_Lock)
            {
                JsonArray array = m_Items.TryGetValue(path, out string? existing) && JsonNode.Parse(existing) is JsonArray kept
                    ? kept
                    : new JsonArray();
                array.Add(value);
                string json = RequestHandler.ToJson(array);
                m_Items[path] = json;
                return json;
            }
        }
    }
}
