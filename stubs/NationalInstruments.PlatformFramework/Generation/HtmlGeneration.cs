// Stand-in for the host's HTML and JSON generation: a model's generator turns each set property
// into HTML attributes (and JSON properties) through property contexts that collect what is
// written; the result is a typeless HTML element (or JSON object) that prints as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Json;
using NationalInstruments.Core;
using System.Linq;
using System.Net;
using System.Text;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel
{
    [Flags]
    public enum HtmlGenerationHints
    {
        None = 0,
        ForWeb = 1 << 0,
        Modify = 1 << 1,
        InteractionValidation = 1 << 2,
        RuntimeHtmlGeneration = 1 << 3,
        AppearanceConventionFlag = 1 << 4,
        Components = 1 << 5,
        DefineTimeValueEpoch = 1 << 6,
        DesignTime = 1 << 7,
        EnforcedReadOnly = 1 << 8,
        ForPreview = 1 << 9,
        ForcePreview = 1 << 10,
        GenerateHtmlAttributes = 1 << 11,
        IsPartOfParentPropertyValue = 1 << 12,
        JsModel = 1 << 13,
        Json = 1 << 14,
        LowFiHtml = 1 << 15,
        NugetAsset = 1 << 16,
        SerializeAsIntended = 1 << 17,
        TransientPreview = 1 << 18,
        UsePropertyRules = 1 << 19,
        ViewOnPanel = 1 << 20,
        Xml = 1 << 21,
    }

    public static class HtmlGenerationHintsExtensions
    {
        /// <summary>Whether every flag of <paramref name="flags"/> is set in <paramref name="hints"/>.</summary>
        public static bool AreFlagsSet(this HtmlGenerationHints hints, HtmlGenerationHints flags) => (hints & flags) == flags;
    }

    /// <summary>What an HTML generation run was asked for.</summary>
    public interface IHtmlGenerationContext
    {
        HtmlGenerationHints Hints { get; }
    }

    /// <summary>An HTML element known by name only; its attribute values are JSON values.</summary>
    public class TypelessHtmlElement : IControlBuilderProvider
    {
        private readonly List<KeyValuePair<string, JsonValue>> _attributes = new List<KeyValuePair<string, JsonValue>>();

        public TypelessHtmlElement(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IReadOnlyList<KeyValuePair<string, JsonValue>> Attributes => _attributes;

        public ControlBuilder ControlBuilder => new ControlBuilder(this);

        private readonly List<KeyValuePair<string, JsonValue>> _jsonProperties = new List<KeyValuePair<string, JsonValue>>();

        /// <summary>The properties written to the element's JSON model (not to its HTML).</summary>
        public IReadOnlyList<KeyValuePair<string, JsonValue>> JsonProperties => _jsonProperties;

        private readonly List<(string Selector, string Property, string Value)> _cssStyles = new List<(string, string, string)>();

        /// <summary>The CSS rules written with the element (selector, property, value).</summary>
        public IReadOnlyList<(string Selector, string Property, string Value)> CssStyles => _cssStyles;

        public void AddCssStyleAttribute(string selector, string property, string value) => _cssStyles.Add((selector, property, value));

        /// <summary>Adds the JSON property, replacing a property of the same name.</summary>
        public void AddJsonProperty(string name, JsonValue value)
        {
            _jsonProperties.RemoveAll(property => property.Key == name);
            _jsonProperties.Add(new KeyValuePair<string, JsonValue>(name, value));
        }

        /// <summary>Adds the attribute, replacing an attribute of the same name.</summary>
        public void AddHtmlAttribute(string name, JsonValue value)
        {
            _attributes.RemoveAll(attribute => attribute.Key == name);
            _attributes.Add(new KeyValuePair<string, JsonValue>(name, value));
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append('<').Append(Name);
            foreach (var attribute in _attributes)
            {
                builder.Append(' ').Append(attribute.Key).Append("=\"")
                    .Append(WebUtility.HtmlEncode((string)attribute.Value ?? string.Empty)).Append('"');
            }
            builder.Append("></").Append(Name).Append('>');
            return builder.ToString();
        }
    }

    /// <summary>What the HTML and JSON property contexts have in common: one name and one value, and siblings.</summary>
    public interface IHtmlPropertyGenerationContext
    {
        string AttributeName { get; set; }

        JsonValue AttributeValue { get; set; }

        IHtmlPropertyGenerationContext CreatePropertyContext();

        bool GenerateBoolean(string attributeName, bool value);

        bool GenerateString(string attributeName, string value);

        /// <summary>Writes a length in pixels ("12px").</summary>
        bool GeneratePixelValue(string attributeName, object value);
    }

    /// <summary>
    /// Collects what is written for one property of a control: its own name and value, and those of
    /// the sibling contexts made with <see cref="CreatePropertyContext"/>.
    /// </summary>
    public abstract class PropertyGenerationContext<TSelf> : IHtmlPropertyGenerationContext, IHtmlGenerationContext
        where TSelf : PropertyGenerationContext<TSelf>
    {
        private readonly List<TSelf> _contexts;

        protected PropertyGenerationContext(UIModel controlModel, IHtmlGenerationContext generationContext, List<TSelf> contexts)
        {
            ControlModel = controlModel;
            GenerationContext = generationContext;
            _contexts = contexts ?? new List<TSelf>();
            _contexts.Add((TSelf)this);
        }

        public UIModel ControlModel { get; }

        public IHtmlGenerationContext GenerationContext { get; }

        public HtmlGenerationHints Hints => GenerationContext?.Hints ?? HtmlGenerationHints.None;

        public string AttributeName { get; set; }

        public JsonValue AttributeValue { get; set; }

        /// <summary>The property being generated.</summary>
        public PropertySymbol PropertySymbol { get; set; }

        /// <summary>The names and values written through this context and its siblings, in order.</summary>
        protected IEnumerable<KeyValuePair<string, JsonValue>> Generated =>
            _contexts.Where(context => context.AttributeName != null)
                .Select(context => new KeyValuePair<string, JsonValue>(context.AttributeName, context.AttributeValue));

        public TSelf CreatePropertyContext()
        {
            var context = CreateSibling(_contexts);
            context.PropertySymbol = PropertySymbol;
            return context;
        }

        protected abstract TSelf CreateSibling(List<TSelf> contexts);

        IHtmlPropertyGenerationContext IHtmlPropertyGenerationContext.CreatePropertyContext() => CreatePropertyContext();

        public bool GenerateBoolean(string attributeName, bool value) => PropertyGenerationValues.Set(this, attributeName, value);

        public bool GenerateString(string attributeName, string value) => PropertyGenerationValues.Set(this, attributeName, value);

        public bool GeneratePixelValue(string attributeName, object value) =>
            PropertyGenerationValues.Set(this, attributeName, HtmlPropertySerializers.PixelValueSerializer(value));

        /// <summary>Writes the brush as its text; nothing is written for no brush.</summary>
        public bool GenerateBrush(string attributeName, object brush) =>
            brush != null && PropertyGenerationValues.Set(this, attributeName, PropertySerializerValues.Text(brush));

        public bool GenerateNumeric(string attributeName, object value, NIType valueType) =>
            PropertyGenerationValues.Set(this, attributeName, PropertyGenerationValues.Numeric(value));

        /// <summary>Writes whether <paramref name="visibility"/> is Visible.</summary>
        public bool GenerateVisibility(string attributeName, Enum visibility) =>
            PropertyGenerationValues.Set(this, attributeName, PropertyGenerationValues.IsVisible(visibility));

        /// <summary>Writes a 1D array of clusters of <paramref name="arrayType"/> as a JSON array.</summary>
        public bool GenerateArray1DCluster(string attributeName, object value, NIType arrayType) =>
            PropertyGenerationValues.Set(this, attributeName, NationalInstruments.PanelCommon.SourceModel.JsonModelDataTypeSerializer.SerializeValue(value, arrayType));
    }

    /// <summary>Collects the HTML attributes written for one property of a control.</summary>
    public class HtmlPropertyGenerationContext : PropertyGenerationContext<HtmlPropertyGenerationContext>
    {
        public HtmlPropertyGenerationContext(UIModel controlModel, IHtmlGenerationContext generationContext)
            : base(controlModel, generationContext, null)
        {
        }

        private HtmlPropertyGenerationContext(UIModel controlModel, IHtmlGenerationContext generationContext, List<HtmlPropertyGenerationContext> contexts)
            : base(controlModel, generationContext, contexts)
        {
        }

        /// <summary>Where the attribute goes (on the element, in its style, ...).</summary>
        public HtmlAttributeLocation AttributeLocation { get; set; }

        /// <summary>The attributes written through this context and its siblings, in order.</summary>
        public IEnumerable<KeyValuePair<string, JsonValue>> GeneratedAttributes => Generated;

        protected override HtmlPropertyGenerationContext CreateSibling(List<HtmlPropertyGenerationContext> contexts) =>
            new HtmlPropertyGenerationContext(ControlModel, GenerationContext, contexts);
    }

    /// <summary>Collects the JSON properties written for one property of a control.</summary>
    public class JsonPropertyGenerationContext : PropertyGenerationContext<JsonPropertyGenerationContext>
    {
        public JsonPropertyGenerationContext(UIModel controlModel, IHtmlGenerationContext generationContext)
            : base(controlModel, generationContext, null)
        {
        }

        private JsonPropertyGenerationContext(UIModel controlModel, IHtmlGenerationContext generationContext, List<JsonPropertyGenerationContext> contexts)
            : base(controlModel, generationContext, contexts)
        {
        }

        /// <summary>The properties written through this context and its siblings, in order.</summary>
        public IEnumerable<KeyValuePair<string, JsonValue>> GeneratedProperties => Generated;

        protected override JsonPropertyGenerationContext CreateSibling(List<JsonPropertyGenerationContext> contexts) =>
            new JsonPropertyGenerationContext(ControlModel, GenerationContext, contexts);
    }

    internal static class PropertyGenerationValues
    {
        public static bool Set(IHtmlPropertyGenerationContext context, string attributeName, JsonValue value)
        {
            context.AttributeName = attributeName;
            context.AttributeValue = value;
            return true;
        }

        public static bool IsVisible(Enum visibility) => visibility != null && visibility.ToString() == "Visible";

        /// <summary>A number as a JSON number; a value that is no plain number is written as its invariant text.</summary>
        public static JsonValue Numeric(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case double number:
                    return number;
                case float number:
                    return number;
                case decimal number:
                    return (double)number;
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ulong number:
                    return (double)number;
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>A model that writes its own HTML through a generator.</summary>
    public interface IHtmlGeneratorProvider
    {
        HtmlGenerator HtmlGenerator { get; }
    }

    /// <summary>
    /// Writes the HTML (and JSON) of one kind of model. The base writes each set property through the
    /// <see cref="HtmlPropertyGenerator"/> / <see cref="JsonPropertyGenerator"/> services of its symbol.
    /// </summary>
    /// <summary>One property an HTML generator writes: a model property, or a name the generator fills itself.</summary>
    public sealed class HtmlPropertyToGenerate
    {
        public HtmlPropertyToGenerate(PropertySymbol propertySymbol, PropertyExpression propertyExpression)
        {
            PropertySymbol = propertySymbol;
            PropertyName = propertySymbol.Name;
            PropertyExpression = propertyExpression;
        }

        public HtmlPropertyToGenerate(string propertyName, PropertyExpression propertyExpression)
        {
            PropertyName = propertyName;
            PropertyExpression = propertyExpression;
        }

        /// <summary>The model property; null for a name the generator fills itself.</summary>
        public PropertySymbol PropertySymbol { get; }

        public string PropertyName { get; }

        public PropertyExpression PropertyExpression { get; }
    }

    public abstract class HtmlGenerator
    {
        /// <summary>The tag of the element; null uses the model's element name.</summary>
        public virtual string HtmlElementName => null;

        /// <summary>The kind written in the JSON model; null uses the model's element name.</summary>
        public virtual string JsonModelKind => null;

        /// <summary>The attribute names this generator writes itself.</summary>
        public virtual IEnumerable<string> GetReservedHtmlAttributeNames(UIModel model) => Enumerable.Empty<string>();

        protected virtual bool TryGenerateHtmlProperty(string propertyName, PropertyExpression propertyExpression, HtmlPropertyGenerationContext context)
        {
            var generators = ServicesOf<HtmlPropertyGenerator>(context.ControlModel, propertyName);
            var target = context;
            foreach (var generator in generators)
            {
                target.AttributeName = generator.AttributeName;
                target.AttributeValue = generator.Serializer(propertyExpression?.CurrentValue);
                target = target.CreatePropertyContext();
            }
            return generators.Count > 0;
        }

        protected virtual bool TryGenerateJsonProperty(string propertyName, PropertyExpression propertyExpression, JsonPropertyGenerationContext context)
        {
            var generators = ServicesOf<JsonPropertyGenerator>(context.ControlModel, propertyName);
            var target = context;
            foreach (var generator in generators)
            {
                target.AttributeName = generator.AttributeName;
                target.AttributeValue = generator.Serializer(propertyExpression?.CurrentValue);
                target = target.CreatePropertyContext();
            }
            return generators.Count > 0;
        }

        public virtual void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
        {
        }

        /// <summary>
        /// The properties written for <paramref name="model"/>: by default its set properties and those whose
        /// value follows from another (the model's default is not the property's own), by name.
        /// </summary>
        public virtual IEnumerable<HtmlPropertyToGenerate> GetPropertiesToGenerate(UIModel model) =>
            OrderedPropertiesToGenerate(model).Select(symbol => new HtmlPropertyToGenerate(symbol, new ValueExpression(model.ImmediateValueOrDefault<object>(symbol)))).ToList();

        /// <summary>Whether <paramref name="model"/> (a component of the generator's model) is written; all are by default.</summary>
        public virtual bool ShouldGenerateModel(UIModel model, IHtmlGenerationContext context) => true;

        public virtual void GenerateAdditionalNativeProxyData(VisualModel model, TypelessXamlElement proxyElement, XamlGenerationContext context)
        {
        }

        /// <summary>The HTML element of <paramref name="model"/>, written by its own generator; null when it has none.</summary>
        public static TypelessHtmlElement GenerateHtmlForModel(UIModel model, IHtmlGenerationContext context)
        {
            var generator = (model as IHtmlGeneratorProvider)?.HtmlGenerator;
            if (generator == null)
            {
                return null;
            }
            var element = new TypelessHtmlElement(generator.HtmlElementName ?? model.XmlElementName.LocalName);
            foreach (var property in generator.GetPropertiesToGenerate(model))
            {
                var propertyContext = new HtmlPropertyGenerationContext(model, context) { PropertySymbol = property.PropertySymbol };
                if (generator.TryGenerateHtmlProperty(property.PropertyName, property.PropertyExpression, propertyContext))
                {
                    foreach (var attribute in propertyContext.GeneratedAttributes)
                    {
                        element.AddHtmlAttribute(attribute.Key, attribute.Value);
                    }
                }
            }
            generator.GenerateAdditionalData(model, element, context);
            return element;
        }

        /// <summary>The JSON model of <paramref name="model"/>: its kind and the properties its generator writes.</summary>
        public static JsonObject GenerateJsonForModel(UIModel model, IHtmlGenerationContext context)
        {
            var generator = (model as IHtmlGeneratorProvider)?.HtmlGenerator;
            if (generator == null)
            {
                return null;
            }
            var json = new JsonObject();
            json["kind"] = generator.JsonModelKind ?? model.XmlElementName.LocalName;
            foreach (var property in generator.GetPropertiesToGenerate(model))
            {
                var propertyContext = new JsonPropertyGenerationContext(model, context) { PropertySymbol = property.PropertySymbol };
                if (generator.TryGenerateJsonProperty(property.PropertyName, property.PropertyExpression, propertyContext))
                {
                    json.AddRange(propertyContext.GeneratedProperties);
                }
            }
            return json;
        }

        /// <summary>The JSON that <paramref name="model"/>'s generator writes for the property <paramref name="symbol"/> (its current value).</summary>
        public static bool TryGeneratePropertyJson(UIModel model, PropertySymbol symbol, IHtmlGenerationContext context, out JsonObject json) =>
            TryGeneratePropertyJson(model, symbol.Name, new ValueExpression(model.ImmediateValueOrDefault<object>(symbol)), context, out json);

        /// <summary>The JSON that <paramref name="model"/>'s generator writes for the property named <paramref name="propertyName"/>; false (and an empty object) when it writes none.</summary>
        public static bool TryGeneratePropertyJson(UIModel model, string propertyName, PropertyExpression propertyExpression, IHtmlGenerationContext context, out JsonObject json)
        {
            json = new JsonObject();
            var generator = (model as IHtmlGeneratorProvider)?.HtmlGenerator;
            if (generator == null)
            {
                return false;
            }
            var propertyContext = new JsonPropertyGenerationContext(model, context);
            if (!generator.TryGenerateJsonProperty(propertyName, propertyExpression, propertyContext))
            {
                return false;
            }
            json.AddRange(propertyContext.GeneratedProperties);
            return true;
        }

        private static IEnumerable<PropertySymbol> OrderedPropertiesToGenerate(UIModel model) =>
            model.SetProperties.Select(pair => pair.Key)
                .Union(PropertySymbol.GetSymbols(model.GetType()).Where(symbol =>
                    !Equals(model.DefaultValue(symbol), symbol.GetMetadata(model.GetType(), model.IsOnHtmlPanel()).GetDefaultValue(model))))
                .OrderBy(symbol => symbol.Name, StringComparer.Ordinal).ToList();

        private static List<T> ServicesOf<T>(UIModel model, string propertyName) =>
            model == null
                ? new List<T>()
                : model.SetProperties.Select(pair => pair.Key).Where(symbol => symbol.Name == propertyName).SelectMany(symbol => symbol.GetServices<T>(model.GetType())).ToList();
    }

    /// <summary>The HTML generator of a component inside a control (a scale, an axis, ...).</summary>
    public abstract class UIComponentHtmlGenerator : HtmlGenerator
    {
    }

    /// <summary>Where an HTML property generator writes its value.</summary>
    public enum HtmlAttributeLocation
    {
        Attribute,
        Style,
        CSSProperty,
        CssVariable,
        InlineContainer,
        ParentElementStyle,
        PassAsCompiledCssVariable,
    }

    /// <summary>Turns a property value into the JSON value of an HTML attribute.</summary>
    public delegate JsonValue HtmlPropertySerializer(object value);

    /// <summary>Turns a property value into the value of a JSON property.</summary>
    public delegate JsonValue JsonPropertySerializer(object value);

    /// <summary>A symbol service: the property is written as the HTML attribute <see cref="AttributeName"/>.</summary>
    public class HtmlPropertyGenerator
    {
        public HtmlPropertyGenerator(string attributeName, HtmlPropertySerializer serializer)
            : this(attributeName, serializer, HtmlAttributeLocation.Attribute)
        {
        }

        public HtmlPropertyGenerator(string attributeName, HtmlPropertySerializer serializer, HtmlAttributeLocation location)
        {
            AttributeName = attributeName;
            Serializer = serializer;
            Location = location;
        }

        public string AttributeName { get; }

        public HtmlPropertySerializer Serializer { get; }

        public HtmlAttributeLocation Location { get; }
    }

    /// <summary>A symbol service: the property is written as the JSON property <see cref="AttributeName"/>.</summary>
    public class JsonPropertyGenerator
    {
        public JsonPropertyGenerator(string attributeName, JsonPropertySerializer serializer)
        {
            AttributeName = attributeName;
            Serializer = serializer;
        }

        public string AttributeName { get; }

        public JsonPropertySerializer Serializer { get; }
    }

    public static class HtmlPropertySerializers
    {
        public static readonly HtmlPropertySerializer StringSerializer = value => PropertySerializerValues.Text(value);

        public static readonly HtmlPropertySerializer StringEncodedAsHtmlSerializer = value => value == null ? null : WebUtility.HtmlEncode(PropertySerializerValues.Text(value));

        /// <summary>A data type as its text.</summary>
        public static readonly HtmlPropertySerializer DataTypeSerializer = value => PropertySerializerValues.Text(value);

        public static readonly HtmlPropertySerializer DoubleSerializer = value => value == null ? null : (JsonValue)Convert.ToDouble(value, CultureInfo.InvariantCulture);

        /// <summary>A length in pixels as CSS writes it ("12px"); nothing for no value or NaN.</summary>
        public static readonly HtmlPropertySerializer PixelValueSerializer = value =>
            value == null || double.IsNaN(Convert.ToDouble(value, CultureInfo.InvariantCulture))
                ? null
                : (JsonValue)(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "px");

        /// <summary>A stretch mode as its lowercase name.</summary>
        public static readonly HtmlPropertySerializer StretchSerializer = value => PropertySerializerValues.Text(value)?.ToLowerInvariant();

        public static readonly HtmlPropertySerializer Int32Serializer = value => value == null ? null : (JsonValue)Convert.ToInt32(value, CultureInfo.InvariantCulture);

        public static readonly HtmlPropertySerializer BooleanSerializer = value => value is bool flag ? (JsonValue)flag : null;

        public static readonly HtmlPropertySerializer LowercaseStringSerializer = value => PropertySerializerValues.Text(value)?.ToLowerInvariant();

        public static readonly HtmlPropertySerializer OrientationSerializer = value => PropertySerializerValues.Text(value)?.ToLowerInvariant();

        /// <summary>The brush as its text.</summary>
        public static readonly HtmlPropertySerializer BrushSerializer = value => PropertySerializerValues.Text(value);


        /// <summary>A color as rgba(r, g, b, a) with alpha from 0 to 1.</summary>
        public static readonly HtmlPropertySerializer ColorToRgbaSerializer = value => PropertySerializerValues.Rgba(value);

        /// <summary>Whether a visibility is Visible.</summary>
        public static readonly HtmlPropertySerializer VisibilitySerializer = value => value is Enum visibility ? (JsonValue)PropertyGenerationValues.IsVisible(visibility) : null;

        /// <summary>A colour packed as 0xAARRGGBB in a uint, written as a CSS colour.</summary>
        public static readonly HtmlPropertySerializer ColorUInt32ToRgbaSerializer = value => value is uint argb
            ? new SMColor((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb).ToCssColor()
            : ColorToRgbaSerializer(value);
    }

    public static class JsonPropertySerializers
    {
        public static readonly JsonPropertySerializer StringSerializer = value => PropertySerializerValues.Text(value);

        public static readonly JsonPropertySerializer StringEncodedAsHtmlSerializer = value => value == null ? null : WebUtility.HtmlEncode(PropertySerializerValues.Text(value));

        /// <summary>A data type as its text.</summary>
        public static readonly JsonPropertySerializer DataTypeSerializer = value => PropertySerializerValues.Text(value);

        public static readonly JsonPropertySerializer DoubleSerializer = value => value == null ? null : (JsonValue)Convert.ToDouble(value, CultureInfo.InvariantCulture);

        /// <summary>A stretch mode as its lowercase name.</summary>
        public static readonly JsonPropertySerializer StretchSerializer = value => PropertySerializerValues.Text(value)?.ToLowerInvariant();

        public static readonly JsonPropertySerializer Int32Serializer = value => value == null ? null : (JsonValue)Convert.ToInt32(value, CultureInfo.InvariantCulture);

        public static readonly JsonPropertySerializer BooleanSerializer = value => value is bool flag ? (JsonValue)flag : null;

        public static readonly JsonPropertySerializer LowercaseStringSerializer = value => PropertySerializerValues.Text(value)?.ToLowerInvariant();

        public static readonly JsonPropertySerializer OrientationSerializer = value => PropertySerializerValues.Text(value)?.ToLowerInvariant();

        /// <summary>The brush as its text.</summary>
        public static readonly JsonPropertySerializer BrushSerializer = value => PropertySerializerValues.Text(value);


        public static readonly JsonPropertySerializer ColorSerializer = value => PropertySerializerValues.Rgba(value);

        /// <summary>Whether a visibility is Visible.</summary>
        public static readonly JsonPropertySerializer VisibilitySerializer = value => value is Enum visibility ? (JsonValue)PropertyGenerationValues.IsVisible(visibility) : null;

        /// <summary>A sequence of strings as a JSON array of strings.</summary>
        public static readonly JsonPropertySerializer StringEnumerableSerializer = value =>
            value is IEnumerable<string> items ? new JsonArray(items.Select(item => (JsonValue)item)) : null;

        public static readonly JsonPropertySerializer UInt32Serializer = value => value == null ? null : (JsonValue)(long)Convert.ToUInt32(value, CultureInfo.InvariantCulture);
    }

    internal static class PropertySerializerValues
    {
        public static string Text(object value) => value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>A color as rgba(r, g, b, a) with alpha from 0 to 1; any other value as its text.</summary>
        public static string Rgba(object value) => value is SMColor color
            ? string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", color.Red, color.Green, color.Blue, Math.Round(color.Alpha / 255.0, 3))
            : Text(value);

        /// <summary>A text alignment (Left, Center, Right, ...) as a flexbox alignment.</summary>
        public static JsonValue FlexboxAlignment(object value)
        {
            switch (Text(value))
            {
                case null:
                    return null;
                case "Left":
                    return "flex-start";
                case "Right":
                    return "flex-end";
                case "Center":
                    return "center";
                default:
                    return Text(value).ToLowerInvariant();
            }
        }
    }

    /// <summary>Shared HTML property generators for properties many controls have.</summary>
    public static class HtmlPropertyGenerators
    {
        public static readonly HtmlPropertyGenerator TextAlignmentGenerator =
            new HtmlPropertyGenerator("text-align", HtmlPropertySerializers.LowercaseStringSerializer, HtmlAttributeLocation.Style);

        public static readonly HtmlPropertyGenerator TextAlignmentAsFlexboxAlignmentGenerator =
            new HtmlPropertyGenerator("justify-content", PropertySerializerValues.FlexboxAlignment, HtmlAttributeLocation.Style);
    }

    /// <summary>Shared JSON property generators for properties many controls have.</summary>
    public static class JsonPropertyGenerators
    {
        public static readonly JsonPropertyGenerator TextAlignmentGenerator =
            new JsonPropertyGenerator("textAlignment", JsonPropertySerializers.LowercaseStringSerializer);
    }

    /// <summary>Writes values of the data types as JSON values.</summary>
    public static class JsonDataTypeSerializer
    {
        public static JsonValue SerializeBoolean(bool value) => value;

        public static JsonValue SerializeInt(int value) => value;

        public static JsonValue SerializeNIType(NIType type) => type?.ToString();

        public static JsonValue SerializeDouble(double value) => value;

        public static JsonValue SerializeString(string value) => value;

        /// <summary>A colour as "rgba(r,g,b,a)" with the alpha from 0 to 1.</summary>
        public static JsonValue SerializeColorAsRgbaString(NationalInstruments.Core.SMColor color) =>
            string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", color.Red, color.Green, color.Blue, Math.Round(color.Alpha / 255.0, 3));

        /// <summary>A path as its text; an empty text for no path.</summary>
        public static JsonValue SerializePath(NationalInstruments.DataValues.NIPath path) => path?.ToString() ?? string.Empty;

        /// <summary>A time stamp as its invariant text.</summary>
        public static JsonValue SerializePrecisionDateTime(object value) => PropertySerializerValues.Text(value);

        /// <summary>The elements of an array of <paramref name="arrayType"/> as a JSON array.</summary>
        public static JsonValue SerializeArray(Array values, NIType arrayType) =>
            NationalInstruments.PanelCommon.SourceModel.JsonModelDataTypeSerializer.SerializeValue(values, arrayType);

        /// <summary>A data type as its text.</summary>
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.SourceModel;

    /// <summary>The HTML generator of a control placed on a panel.</summary>
    public abstract class PanelControlHtmlGenerator : HtmlGenerator
    {
        /// <summary>The attribute that marks the control read-only; null when it has none.</summary>
        public virtual string HtmlReadOnlyName => null;
    }

    /// <summary>Writes the values of the panel models as JSON values.</summary>
    public static class JsonModelDataTypeSerializer
    {
        public static JsonValue SerializeCoercionMode(this NationalInstruments.Controls.NumericPointerCoercionMode mode) => mode.ToString().ToLowerInvariant();

        public static JsonValue SerializeMechanicalAction(this NationalInstruments.Controls.MechanicalAction action) => action.ToString().ToLowerInvariant();

        public static JsonValue SerializeBoolean(bool value) => value;

        public static JsonValue SerializeDouble(double value) => value;

        public static JsonValue SerializeString(this string value) => value;

        /// <summary>The path format of a target (its formatter's name), as the web control reads it.</summary>
        public static JsonValue SerializePathFormat(NationalInstruments.Core.NIPathDisplayFormatter formatter) => formatter.Name;

        /// <summary>A value of <paramref name="valueType"/> as JSON: numbers, booleans and text as themselves, arrays element by element.</summary>
        public static JsonValue SerializeValue(object value, NIType valueType)
        {
            switch (value)
            {
                case null:
                    return null;
                case bool flag:
                    return flag;
                case string text:
                    return text;
                case System.Collections.IEnumerable items:
                    return new JsonArray(items.Cast<object>().Select(item => SerializeValue(item, valueType.GetElementType())));
                case IConvertible number:
                    return Convert.ToDouble(number, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        public static JsonValue SerializeNumericValue(object value, NIType valueType, NationalInstruments.SourceModel.JsonModelSerializerSettings settings) =>
            SerializeValue(value, valueType);

        /// <summary>A selection (an index or an array of indexes) as JSON.</summary>
        public static JsonValue SerializeSelectorValue(object value, NIType valueType) => SerializeValue(value, valueType);

        /// <summary>The items of a selector as the array of their display values.</summary>
        public static JsonValue SerializeSelectorInfos(IEnumerable<NationalInstruments.Controls.ISelectorInfoModel> infos) =>
            new JsonArray(infos.Select(info => (JsonValue)Convert.ToString(info.DisplayValue, CultureInfo.InvariantCulture)));

        /// <summary>Whether a visibility is Visible.</summary>
        public static JsonValue SerializeSMVisibility(this Enum visibility) => NationalInstruments.SourceModel.PropertyGenerationValues.IsVisible(visibility);

        /// <summary>An arc sweep as its invariant text.</summary>
        public static JsonValue SerializeArcSweep(object arcSweep) => arcSweep == null ? null : Convert.ToString(arcSweep, CultureInfo.InvariantCulture);

        /// <summary>A horizontal location as its lower-case name.</summary>
        public static JsonValue SerializeSpinButtonLocation(Enum location) => location?.ToString().ToLowerInvariant();

        public static JsonValue SerializeInt(int value) => value;

        /// <summary>A position or length in pixels, as CSS: "12px".</summary>
        public static JsonValue SerializePositionString(float value) => value.ToString(CultureInfo.InvariantCulture) + "px";

        /// <summary>A dock side (Left, Top, Right, Bottom) as its lower-case name.</summary>
        public static JsonValue SerializeDock(Enum dock) => dock?.ToString().ToLowerInvariant();
    }
}
