// Stand-in for the host's System.Json: JSON values (primitives, objects, arrays) that print as JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace System.Json
{
    public enum JsonType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
    }

    /// <summary>A JSON value; ToString prints it as JSON text.</summary>
    public abstract class JsonValue
    {
        public abstract JsonType JsonType { get; }

        internal abstract void Write(StringBuilder builder);

        public override string ToString()
        {
            var builder = new StringBuilder();
            Write(builder);
            return builder.ToString();
        }

        public static implicit operator JsonValue(string value) => value == null ? null : new JsonPrimitive(value);

        public static implicit operator JsonValue(bool value) => new JsonPrimitive(value);

        public static implicit operator JsonValue(int value) => new JsonPrimitive(value);

        public static implicit operator JsonValue(long value) => new JsonPrimitive(value);

        public static implicit operator JsonValue(float value) => new JsonPrimitive(value);

        public static implicit operator JsonValue(double value) => new JsonPrimitive(value);

        /// <summary>The text of a string primitive, or the JSON text of any other value.</summary>
        public static implicit operator string(JsonValue value) =>
            value == null ? null : value is JsonPrimitive primitive && primitive.Value is string text ? text : value.ToString();

        public static explicit operator int(JsonValue value) => Convert.ToInt32(((JsonPrimitive)value).Value, CultureInfo.InvariantCulture);

        internal static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (var c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }
    }

    /// <summary>A string, number or boolean.</summary>
    public class JsonPrimitive : JsonValue
    {
        public JsonPrimitive(string value) { Value = value; }

        public JsonPrimitive(bool value) { Value = value; }

        public JsonPrimitive(int value) { Value = value; }

        public JsonPrimitive(long value) { Value = value; }

        public JsonPrimitive(float value) { Value = value; }

        public JsonPrimitive(double value) { Value = value; }

        public object Value { get; }

        public override JsonType JsonType =>
            Value is string ? JsonType.String : Value is bool ? JsonType.Boolean : JsonType.Number;

        internal override void Write(StringBuilder builder)
        {
            switch (Value)
            {
                case string text:
                    WriteString(builder, text);
                    break;
                case bool flag:
                    builder.Append(flag ? "true" : "false");
                    break;
                case double number:
                    builder.Append(number.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case float number:
                    builder.Append(number.ToString("R", CultureInfo.InvariantCulture));
                    break;
                default:
                    builder.Append(Convert.ToString(Value, CultureInfo.InvariantCulture));
                    break;
            }
        }
    }

    /// <summary>Named values, kept in the order they were first set.</summary>
    public class JsonObject : JsonValue, IEnumerable<KeyValuePair<string, JsonValue>>
    {
        private readonly List<KeyValuePair<string, JsonValue>> _items = new List<KeyValuePair<string, JsonValue>>();

        public override JsonType JsonType => JsonType.Object;

        public JsonValue this[string key]
        {
            // A key that is not present throws InvalidOperationException from First in this stub,
            // unlike System.Json, whose dictionary-backed JsonObject throws KeyNotFoundException.
            get => _items.First(item => item.Key == key).Value;
            set
            {
                var index = _items.FindIndex(item => item.Key == key);
                if (index >= 0)
                {
                    _items[index] = new KeyValuePair<string, JsonValue>(key, value);
                }
                else
                {
                    _items.Add(new KeyValuePair<string, JsonValue>(key, value));
                }
            }
        }

        public void AddRange(IEnumerable<KeyValuePair<string, JsonValue>> items)
        {
            foreach (var item in items)
            {
                this[item.Key] = item.Value;
            }
        }

        public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override void Write(StringBuilder builder)
        {
            builder.Append('{');
            for (var i = 0; i < _items.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                WriteString(builder, _items[i].Key);
                builder.Append(':');
                WriteValue(builder, _items[i].Value);
            }
            builder.Append('}');
        }

        internal static void WriteValue(StringBuilder builder, JsonValue value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else
            {
                value.Write(builder);
            }
        }
    }

    /// <summary>A list of values.</summary>
    public class JsonArray : JsonValue
    {
        /// <summary>
        /// This stub's JsonArray keeps its items only for printing: it offers no Add, Count or
        /// indexer, unlike System.Json, where JsonArray is an IList&lt;JsonValue&gt;.
        /// </summary>
        private readonly List<JsonValue> _items;

        public JsonArray(params JsonValue[] items)
        {
            _items = new List<JsonValue>(items);
        }

        public JsonArray(IEnumerable<JsonValue> items)
        {
            _items = new List<JsonValue>(items);
        }

        public override JsonType JsonType => JsonType.Array;

        internal override void Write(StringBuilder builder)
        {
            builder.Append('[');
            for (var i = 0; i < _items.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                JsonObject.WriteValue(builder, _items[i]);
            }
            builder.Append(']');
        }
    }
}
