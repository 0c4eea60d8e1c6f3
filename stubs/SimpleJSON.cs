// Stand-in for SimpleJSON: the node members the scripts read, parsing handed to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        private JsonElement element;

        internal JSONNode(JsonElement e)
        {
            element = e;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement v;
                // A missing key gives plain null, so reading Value on it throws, unlike
                // SimpleJSON's placeholder node.
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out v) ? new JSONNode(v) : null;
            }
        }

        public JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < Count && element.ValueKind == JsonValueKind.Array ? new JSONNode(element[aIndex]) : null; }
        }

        public int Count
        {
            // Objects count as 0 here; SimpleJSON counts their entries.
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        public string Value
        {
            get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); }
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public override string ToString()
        {
            return element.GetRawText();
        }
    }
}
