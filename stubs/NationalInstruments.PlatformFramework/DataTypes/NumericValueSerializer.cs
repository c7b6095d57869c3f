// Stand-in for the host: writes and reads the numeric property values of controls (value, limits,
// interval) as a type tag then the value, e.g. "[double]2.5", so a value reads back with its type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.SourceModel.Persistence
{
    public sealed class NumericValueSerializer : BasePropertySerializer
    {
        public static readonly NumericValueSerializer StaticSerializer = new NumericValueSerializer();

        private static readonly Dictionary<string, Type> _tags = new Dictionary<string, Type>
        {
            { "sbyte", typeof(sbyte) },
            { "byte", typeof(byte) },
            { "short", typeof(short) },
            { "ushort", typeof(ushort) },
            { "int", typeof(int) },
            { "uint", typeof(uint) },
            { "long", typeof(long) },
            { "ulong", typeof(ulong) },
            { "float", typeof(float) },
            { "double", typeof(double) },
        };

        private NumericValueSerializer()
        {
        }

        /// <summary>The tagged text of a numeric value (round-trip formatting, invariant culture).</summary>
        public string Serialize(object value)
        {
            var tag = _tags.FirstOrDefault(pair => pair.Value == value?.GetType()).Key
                ?? throw new NotSupportedException("Not a numeric value: " + value);
            var text = value is IFormattable formattable
                ? formattable.ToString(value is float || value is double ? "R" : null, CultureInfo.InvariantCulture)
                : value.ToString();
            return "[" + tag + "]" + text;
        }

        /// <summary>The value a tagged text stands for; an untagged text is read as a double.</summary>
        public object Deserialize(string text)
        {
            var type = typeof(double);
            if (text.StartsWith("[", StringComparison.Ordinal))
            {
                var end = text.IndexOf(']');
                if (end < 0 || !_tags.TryGetValue(text.Substring(1, end - 1), out type))
                {
                    throw new FormatException("Unknown numeric type tag in '" + text + "'.");
                }
                text = text.Substring(end + 1);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public override void Generate(DynamicProperties.SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            var current = (value as NationalInstruments.SourceModel.PropertyExpression)?.CurrentValue;
            if (current != null)
            {
                generator.WriteValue(Serialize(current));
            }
        }

        public override bool TryParse(DynamicProperties.SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            value = new NationalInstruments.SourceModel.ValueExpression(Deserialize(parser.PropertyValue));
            return true;
        }
    }
}