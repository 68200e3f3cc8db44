// Stand-in for the JsonFx library's JsonWriter and JsonWriterSettings (JsonFx.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
    // Only default settings are used by the game.
    public class JsonWriterSettings
    {
    }

    public class JsonWriter : IDisposable
    {
        /// <summary>
        /// Non-ASCII and HTML-sensitive characters in strings and keys are written unescaped.
        /// </summary>
        static readonly JsonSerializerOptions StringOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly StringBuilder sb;

        public JsonWriter(StringBuilder sb, JsonWriterSettings settings)
        {
            // The settings argument is ignored, and output is always compact.
            this.sb = sb;
        }

        public void Write(object value)
        {
            // Values other than null, scalars, dictionaries and sequences throw
            // NotSupportedException, whereas JsonFx writes an object's public members.
            if (value == null) sb.Append("null");
            else if (value is bool) sb.Append((bool)value ? "true" : "false");
            else if (value is string || value is char || value is Enum) sb.Append(JsonSerializer.Serialize(value.ToString(), StringOptions));
            else if (value is IFormattable) sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            else if (value is IDictionary)
            {
                var pairs = new List<KeyValuePair<string, object>>();
                foreach (DictionaryEntry e in (IDictionary)value) pairs.Add(new KeyValuePair<string, object>(e.Key.ToString(), e.Value));
                WriteObject(pairs);
            }
            else if (value is IEnumerable<KeyValuePair<string, object>>) WriteObject((IEnumerable<KeyValuePair<string, object>>)value);
            else if (value is IEnumerable)
            {
                sb.Append('[');
                string sep = "";
                foreach (object item in (IEnumerable)value)
                {
                    sb.Append(sep);
                    Write(item);
                    sep = ",";
                }
                sb.Append(']');
            }
            else throw new NotSupportedException("JsonWriter cannot write " + value.GetType());
        }

        void WriteObject(IEnumerable<KeyValuePair<string, object>> pairs)
        {
            sb.Append('{');
            string sep = "";
            foreach (var kv in pairs)
            {
                sb.Append(sep).Append(JsonSerializer.Serialize(kv.Key, StringOptions)).Append(':');
                Write(kv.Value);
                sep = ",";
            }
            sb.Append('}');
        }

        public void Dispose()
        {
        }
    }
}
