// Stand-in for the host's property serializers: each writes one property as an attribute's text
// and reads it back.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    /// <summary>Writes a value as "[tag]value" and reads it back as the type of the symbol's default value.</summary>
    public class PropertyExpressionSerializer : BasePropertySerializer
    {
        public static readonly PropertyExpressionSerializer StaticInstance = new PropertyExpressionSerializer();

        /// <summary>The name of the fixup that resolves references to other elements once a document is parsed.</summary>
        public const string ResolveModelExpressionFixupName = "ResolveModelExpression";

        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            var text = XmlPersistence.FormatTaggedValue((value as PropertyExpression)?.CurrentValue);
            if (text != null)
            {
                generator.WriteValue(text);
            }
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            value = new ValueExpression(XmlPersistence.ParseTaggedValue(parser.PropertyValue, GetValueType(symbol)));
            return true;
        }

        protected virtual Type GetValueType(SerializablePropertySymbol symbol) =>
            symbol.GetMetadata(symbol.OwnerType).GetDefaultValue(null)?.GetType() ?? typeof(object);
    }

    /// <summary>A value that is not a plain number or text (such as a path): written tagged with its type, read back as the type the tag names.</summary>
    public sealed class NonValueExpressionSerializer : PropertyExpressionSerializer
    {
        public static new readonly NonValueExpressionSerializer StaticInstance = new NonValueExpressionSerializer();
    }

    /// <summary>An enumeration value, read back as the enumeration of the symbol's default value.</summary>
    public sealed class EnumObjectPropertySerializer : PropertyExpressionSerializer
    {
        public static new readonly EnumObjectPropertySerializer StaticInstance = new EnumObjectPropertySerializer();
    }

    /// <summary>A brush, written in its text form and read back as a brush.</summary>
    public sealed class SMBrushPropertyExpressionSerializer : PropertyExpressionSerializer
    {
        public static new readonly SMBrushPropertyExpressionSerializer StaticInstance = new SMBrushPropertyExpressionSerializer();

        protected override Type GetValueType(SerializablePropertySymbol symbol) => typeof(SMBrush);
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.SourceModel;

    /// <summary>
    /// Writes a value formatter as its kind, format and short format, plus what a derived
    /// serializer adds, as "Name=Value" pairs; reads them back in the same order.
    /// </summary>
    public class ValueFormatterPropertySerializer : BasePropertySerializer
    {
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            if (!((value as PropertyExpression)?.CurrentValue is SMValueFormatter formatter))
            {
                return;
            }
            var pairs = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Kind", formatter.Kind),
                new KeyValuePair<string, string>("Format", formatter.Format),
                new KeyValuePair<string, string>("ShortFormat", formatter.ShortFormat),
            };
            // An attribute that the derived serializer writes itself replaces the shared one.
            var own = GetAttributesForGenerate(formatter).ToList();
            pairs.RemoveAll(pair => own.Any(attribute => attribute.Key == pair.Key));
            pairs.AddRange(own);
            generator.WriteValue(string.Join(";", pairs.Where(pair => pair.Value != null)
                .Select(pair => pair.Key + "=" + Uri.EscapeDataString(pair.Value))));
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            var pairs = parser.PropertyValue.Split(';').Select(pair => pair.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2).ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
            string Take(string name) => pairs.TryGetValue(name, out var text) ? text : null;
            var formatter = CreateFormatter(Take("Kind"), Take("Format"), Take("ShortFormat"));
            foreach (var pair in pairs.Where(pair => pair.Key != "Kind" && pair.Key != "Format" && pair.Key != "ShortFormat"))
            {
                VisitAttributeForParse(pair.Key, pair.Value, ref formatter);
            }
            value = new ValueExpression(formatter);
            return true;
        }

        protected virtual IEnumerable<KeyValuePair<string, string>> GetAttributesForGenerate(SMValueFormatter value) =>
            Enumerable.Empty<KeyValuePair<string, string>>();

        protected virtual SMValueFormatter CreateFormatter(string kind, string format, string shortFormat) =>
            new SMValueFormatter(kind, format, shortFormat);

        protected virtual void VisitAttributeForParse(string attributeName, string attributeValue, ref SMValueFormatter formatter)
        {
        }
    }
}
