// MiniJSON の代わり: System.Text.Json で読み、Dictionary / List / long / double / string / bool / null で返す
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Value(JsonElement e)
        {
            long l;
            switch (e.ValueKind)
            {
                // Unlike MiniJSON, which keeps the last value, a repeated key makes ToDictionary
                // throw here.
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
