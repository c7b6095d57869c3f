// Stand-in for the host's persistence: parses a saved element through the factory registered for
// its name, reads its attributes into its property symbols (through the symbol's serializer where it
// names one) and its child elements into children; generates the XML back from the set properties.
// Values are written as a type tag, then the value: Left="[float]12", Visible="[bool]False".
// What the stand-in cannot read (attributes without a symbol, elements without a factory) is kept
// as it was and written back, so a load then save round-trips.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Persistence
{
    public static class XmlPersistence
    {
        private sealed class KeptXml
        {
            public List<XAttribute> Attributes { get; } = new List<XAttribute>();

            public List<XElement> Elements { get; } = new List<XElement>();
        }

        private static readonly ConditionalWeakTable<Element, KeptXml> _kept = new ConditionalWeakTable<Element, KeptXml>();

        /// <summary>The tag of a value that refers to another element by its id.</summary>
        private const string ModelReferenceTag = "UIModel";

        private static readonly Dictionary<Type, string> _tags = new Dictionary<Type, string>
        {
            { typeof(float), "float" }, { typeof(double), "double" }, { typeof(bool), "bool" }, { typeof(string), "string" },
            { typeof(sbyte), "sbyte" }, { typeof(short), "short" }, { typeof(int), "int" }, { typeof(long), "long" },
            { typeof(byte), "byte" }, { typeof(ushort), "ushort" }, { typeof(uint), "uint" }, { typeof(ulong), "ulong" },
            { typeof(NationalInstruments.DataValues.NIPath), "NIPath" },
        };

        /// <summary>Creates and fills the element saved as <paramref name="xml"/>; null when no factory is registered for its name.</summary>
        public static Element Parse(XElement xml, ParsedElementFactory factory)
        {
            var fixups = new FixupRegistrar();
            var element = Parse(xml, factory, fixups);
            fixups.RunFixups();
            return element;
        }

        private static Element Parse(XElement xml, ParsedElementFactory factory, FixupRegistrar fixups)
        {
            var element = factory.CreateElement(xml.Name, new ElementCreateInfo(true) { FixupRegistrar = fixups });
            if (element == null)
            {
                return null;
            }
            var kept = _kept.GetOrCreateValue(element);
            var symbols = PropertySymbol.GetSymbols(element.GetType()).OfType<SerializablePropertySymbol>()
                .GroupBy(symbol => symbol.Name).ToDictionary(group => group.Key, group => group.OrderBy(symbol => Depth(symbol.OwnerType)).Last());
            foreach (var attribute in xml.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                {
                    continue;
                }
                if (attribute.Name == "Id")
                {
                    element.Identifier = new ElementIdentifier(attribute.Value);
                }
                else if (attribute.Name.Namespace == XNamespace.None && symbols.TryGetValue(attribute.Name.LocalName, out var symbol))
                {
                    element.SetOrReplaceImmediateValue(symbol, ParseValue(element, symbol, attribute.Value));
                    element.RegisterParsedPropertyFixups(new PropertyText { PropertyValue = attribute.Value, FixupRegistrar = fixups }, symbol);
                }
                else
                {
                    kept.Attributes.Add(new XAttribute(attribute));
                }
            }
            foreach (var childXml in xml.Elements())
            {
                var child = Parse(childXml, factory, fixups);
                if (child != null)
                {
                    element.AddParsedComponent(child);
                }
                else
                {
                    kept.Elements.Add(new XElement(childXml));
                }
            }
            return element;
        }

        /// <summary>How many base types <paramref name="type"/> has: a symbol of a derived type hides a base type's symbol of the same name.</summary>
        private static int Depth(Type type)
        {
            int depth = 0;
            for (var current = type; current != null; current = current.BaseType)
            {
                depth++;
            }
            return depth;
        }

        /// <summary>Writes the element, its set properties and its children.</summary>
        public static XElement Generate(Element element)
        {
            var xml = new XElement(element.XmlElementName, new XAttribute("Id", element.Identifier.IdToString()));
            _kept.TryGetValue(element, out var kept);
            if (kept != null)
            {
                xml.Add(kept.Attributes.Select(attribute => new XAttribute(attribute)));
            }
            foreach (var (propertySymbol, value) in element.PropertiesForGenerate(ElementGenerationOptions.Default))
            {
                if (propertySymbol is SerializablePropertySymbol symbol && xml.Attribute(symbol.Name) == null)
                {
                    var text = FormatValue(element, symbol, value);
                    if (text != null)
                    {
                        xml.SetAttributeValue(symbol.Name, text);
                    }
                }
            }
            xml.Add(element.Children.Select(Generate));
            if (kept != null)
            {
                xml.Add(kept.Elements.Select(child => new XElement(child)));
            }
            return xml;
        }

        private sealed class PropertyText : IElementPropertyParser, IElementPropertyGenerator
        {
            public string PropertyValue { get; set; }

            public FixupRegistrar FixupRegistrar { get; set; }

            public void WriteValue(string value) => PropertyValue = value;
        }

        private static object ParseValue(Element element, SerializablePropertySymbol symbol, string text)
        {
            var serializer = (symbol.GetMetadata(element.GetType()) as SerializablePropertySymbolMetadata)?.Serializer;
            if (serializer != null && serializer.TryParse(symbol, new PropertyText { PropertyValue = text }, out var parsed))
            {
                return parsed is PropertyExpression expression ? expression.CurrentValue : parsed;
            }
            return ParseTaggedValue(text, element.GetPropertyType(symbol));
        }

        /// <summary>Reads "[tag]value" as a value of <paramref name="type"/>; for an object-typed property the tag names the type.</summary>
        public static object ParseTaggedValue(string text, Type type)
        {
            var match = Regex.Match(text, @"^\[([^\]]*)\](.*)$", RegexOptions.Singleline);
            string tag = match.Success ? match.Groups[1].Value : null;
            string value = match.Success ? match.Groups[2].Value : text;
            if (tag == ModelReferenceTag)
            {
                return new ModelReference(value);
            }
            if (type == typeof(object) && tag != null)
            {
                type = _tags.FirstOrDefault(pair => pair.Value == tag).Key ?? typeof(string);
            }
            return ConvertFromText(value, type);
        }

        private static string FormatValue(Element element, SerializablePropertySymbol symbol, object value)
        {
            var serializer = (symbol.GetMetadata(element.GetType()) as SerializablePropertySymbolMetadata)?.Serializer;
            if (serializer != null)
            {
                var text = new PropertyText();
                serializer.Generate(symbol, text, new ValueExpression(value));
                return text.PropertyValue;
            }
            return FormatTaggedValue(value);
        }

        /// <summary>Writes a value as "[tag]value"; null is not written.</summary>
        public static string FormatTaggedValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Element element)
            {
                return "[" + ModelReferenceTag + "]" + element.Identifier.IdToString();
            }
            if (value is ModelReference reference)
            {
                return "[" + ModelReferenceTag + "]" + reference.Id;
            }
            var type = value.GetType();
            string tag = _tags.TryGetValue(type, out var known) ? known : type.Name;
            return "[" + tag + "]" + Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a value of <paramref name="type"/> from its text.</summary>
        public static object ConvertFromText(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            var parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null)
            {
                return parse.Invoke(null, new object[] { text });
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
