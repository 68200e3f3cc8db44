// Stand-in for the JsonFx library's JsonReader (JsonFx.Json), built on System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        static Type dictionaryType = typeof(Dictionary<string, object>);
        static Type arrayType = typeof(object[]);

        public static void RegisterDefaultDictionaryType<T>() where T : IDictionary<string, object> { dictionaryType = typeof(T); }
        public static void RegisterDefaultArrayType<T>() { arrayType = typeof(T); }

        public static T Deserialize<T>(string json)
        {
            // Malformed text throws System.Text.Json's JsonException here, not JsonFx's own
            // deserialization exception.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement root = doc.RootElement;
                // A root object asked for as a dictionary type is built as that type (creating it
                // may register the defaults, as Dbase does, before the children are read).
                if (root.ValueKind == JsonValueKind.Object && typeof(IDictionary<string, object>).IsAssignableFrom(typeof(T)))
                    return (T)Fill((IDictionary<string, object>)Activator.CreateInstance(typeof(T)), root);
                // The value is only cast to T, so asking for a class throws InvalidCastException,
                // where JsonFx would build and fill T.
                return (T)Read(root);
            }
        }

        static object Fill(IDictionary<string, object> dict, JsonElement e)
        {
            foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
            return dict;
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return Fill((IDictionary<string, object>)Activator.CreateInstance(dictionaryType), e);
                case JsonValueKind.Array:
                    Array array = Array.CreateInstance(arrayType.GetElementType(), e.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Read(item), i++);
                    return array;
                case JsonValueKind.Number:
                    int n;
                    long l;
                    if (e.TryGetInt32(out n)) return n;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
