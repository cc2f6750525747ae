// Replacement for SimpleJSON: JSON nodes read through Newtonsoft.Json (missing keys read as an empty node).
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token;

        private JSONNode(JToken token) { this.token = token; }

        public static JSONNode Parse(string json) { return new JSONNode(JToken.Parse(json)); }

        public JSONNode this[string key]
        {
            get { return new JSONNode((token as JObject)?[key]); }
        }

        public JSONNode this[int index]
        {
            get { return new JSONNode(token is JArray a && index >= 0 && index < a.Count ? a[index] : null); }
        }

        public int Count { get { return token is JContainer c ? c.Count : 0; } }

        public string Value
        {
            get
            {
                // A JSON null gives "" here; SimpleJSON's null node gives "null".
                if (token == null || token.Type == JTokenType.Null) return "";
                return token is JValue v ? System.Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture) : token.ToString();
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json) { return JSONNode.Parse(json); }
    }
}
