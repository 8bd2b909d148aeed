// Stands in for System.Json (JsonValue, JsonObject, JsonPrimitive) of the plug-in SDK, over JavaScriptSerializer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web.Script.Serialization;

namespace System.Json
{
    public class JsonValue
    {
        internal readonly object Value;

        internal JsonValue(object value)
        {
            Value = value;
        }

        public static JsonValue Load(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                return Parse(reader.ReadToEnd());
            }
        }

        public static JsonValue Parse(string json)
        {
            return From(new JavaScriptSerializer().DeserializeObject(json));
        }

        internal static JsonValue From(object value)
        {
            var map = value as Dictionary<string, object>;
            // A JSON array comes through as a plain JsonValue over an object array, unlike
            // System.Json, where Parse gives a JsonArray that can be indexed by position.
            return map != null ? new JsonObject(map) : value == null ? null : new JsonValue(value);
        }

        public virtual JsonValue this[string key]
        {
            get { throw new InvalidOperationException("Not a JSON object."); }
        }

        public static explicit operator string(JsonValue value)
        {
            return value == null ? null : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
        }

        public static explicit operator double(JsonValue value)
        {
            return Convert.ToDouble(value.Value, CultureInfo.InvariantCulture);
        }

        public static explicit operator int(JsonValue value)
        {
            return Convert.ToInt32(value.Value, CultureInfo.InvariantCulture);
        }

        public static explicit operator bool(JsonValue value)
        {
            return Convert.ToBoolean(value.Value, CultureInfo.InvariantCulture);
        }
    }

    public class JsonObject : JsonValue
    {
        private readonly Dictionary<string, object> _map;

        internal JsonObject(Dictionary<string, object> map) : base(map)
        {
            _map = map;
        }

        public bool ContainsKey(string key)
        {
            return _map.ContainsKey(key);
        }

        public override JsonValue this[string key]
        {
            get { return From(_map[key]); }
        }
    }
}
