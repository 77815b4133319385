using System.Text.Json;
using System.Text.Json.Nodes;

namespace Jalrano.Json
{
    public static class JsonExtend
    {
        public static JsonNode ToJObject(this string json)
        {
            return JsonNode.Parse(json);
        }

        public static string ToJson(this object obj)
        {
            return JsonSerializer.Serialize(obj, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }
    }
}
