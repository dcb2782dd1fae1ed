// Stand-in for the ANMiniJSON parser: hands on to System.Text.Json, giving Dictionary/List/string/long/double/bool/null.
using System.Collections.Generic;
using System.Text.Json;

namespace ANMiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray())
                        l.Add(Convert(i));
                    return l;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
