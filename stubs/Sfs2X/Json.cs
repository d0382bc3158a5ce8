// Stand-in for the JSON reader bundled with the SmartFox client library (SFSLitJson), as src/
// reads the HTTP API's answers. Parsing is handed on to Newtonsoft.Json. Each explicit cast
// accepts only its own JSON kind: (int) an integer that fits, (double) a number written with a
// fraction or exponent, (string) a string, (bool) true/false; anything else throws
// InvalidCastException. A missing key throws KeyNotFoundException. Left out: writing JSON,
// mapping to classes, and every member src/ does not call.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SFSLitJson
{
    public static class JsonMapper
    {
        /// <summary>Parses a JSON text; strings stay strings (no date conversion).</summary>
        public static JsonData ToObject(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return JsonData.Wrap(JToken.ReadFrom(reader));
            }
        }
    }

    /// <summary>A JSON value; a JSON null is a null JsonData.</summary>
    public class JsonData
    {
        private readonly JToken token;

        private JsonData(JToken token)
        {
            this.token = token;
        }

        internal static JsonData Wrap(JToken token)
        {
            return token == null || token.Type == JTokenType.Null ? null : new JsonData(token);
        }

        public bool IsArray
        {
            get { return token.Type == JTokenType.Array; }
        }

        /// <summary>The number of elements of an array or members of an object.</summary>
        public int Count
        {
            get
            {
                JContainer c = token as JContainer;
                if (c != null)
                {
                    return c.Count;
                }
                throw new InvalidOperationException("A " + token.Type + " has no count");
            }
        }

        public JsonData this[string key]
        {
            get
            {
                JObject o = token as JObject;
                if (o == null)
                {
                    throw new InvalidOperationException("A " + token.Type + " has no keys");
                }
                JToken value;
                if (!o.TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException("The key '" + key + "' is not in the object");
                }
                return Wrap(value);
            }
        }

        public JsonData this[int index]
        {
            get
            {
                JArray a = token as JArray;
                if (a == null)
                {
                    throw new InvalidOperationException("A " + token.Type + " has no elements");
                }
                return Wrap(a[index]);
            }
        }

        public static explicit operator int(JsonData data)
        {
            object v = ((JValue)Of(data, JTokenType.Integer)).Value;
            if (!(v is long) || (long)v < int.MinValue || (long)v > int.MaxValue)
            {
                throw new InvalidCastException("The integer " + v + " does not fit an int");
            }
            return (int)(long)v;
        }

        public static explicit operator double(JsonData data)
        {
            return Of(data, JTokenType.Float).Value<double>();
        }

        public static explicit operator string(JsonData data)
        {
            return Of(data, JTokenType.String).Value<string>();
        }

        public static explicit operator bool(JsonData data)
        {
            return Of(data, JTokenType.Boolean).Value<bool>();
        }

        private static JToken Of(JsonData data, JTokenType type)
        {
            if (data == null || data.token.Type != type)
            {
                throw new InvalidCastException("The JSON value is a " + (data == null ? "null" : data.token.Type.ToString()) + ", not a " + type);
            }
            return data.token;
        }
    }
}
