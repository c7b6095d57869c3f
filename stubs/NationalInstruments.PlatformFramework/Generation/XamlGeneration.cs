// Stand-in for the host's XAML generation: a model's helper visits the model's set properties and
// its child models and fills a typeless XAML element tree, which prints as XAML text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.XamlGenerationExtensions;

namespace NationalInstruments.SourceModel
{
    /// <summary>A XAML name: a local name and its XML namespace (empty for a plain attribute).</summary>
    public sealed class NameWithNamespace : IEquatable<NameWithNamespace>
    {
        public NameWithNamespace(string name, string @namespace)
        {
            Name = name;
            Namespace = @namespace ?? string.Empty;
        }

        public string Name { get; }

        public string Namespace { get; set; }

        public static implicit operator NameWithNamespace(string name) => name == null ? null : new NameWithNamespace(name, string.Empty);

        public bool Equals(NameWithNamespace other) => other is not null && Name == other.Name && Namespace == other.Namespace;

        public override bool Equals(object obj) => Equals(obj as NameWithNamespace);

        public override int GetHashCode() => HashCode.Combine(Name, Namespace);

        public static bool operator ==(NameWithNamespace left, NameWithNamespace right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(NameWithNamespace left, NameWithNamespace right) => !(left == right);

        internal XName ToXName() => XName.Get(Name, Namespace);

        public override string ToString() => Namespace.Length == 0 ? Name : "{" + Namespace + "}" + Name;
    }

    /// <summary>The value of a property as the generators see it.</summary>
    public abstract class PropertyExpression
    {
        public abstract object CurrentValue { get; }

        public object ImmediateValue => CurrentValue;

        /// <summary>True when the expression is a plain value rather than, say, a binding.</summary>
        public virtual bool HasImmediateValue => true;

        public override string ToString() => Convert.ToString(CurrentValue, CultureInfo.InvariantCulture);
    }

    /// <summary>A property value that is written as a markup extension (a binding) instead of a constant.</summary>
    public class MarkupExtensionExpression : PropertyExpression
    {
        public MarkupExtensionExpression(object currentValue)
        {
            CurrentValue = currentValue;
        }

        public override object CurrentValue { get; }

        public override bool HasImmediateValue => false;

        public MarkupExtension CreateBindingExpression(PropertySymbol propertySymbol, XamlGeneratingHints hints)
        {
            var binding = new MarkupExtension { Name = new NameWithNamespace("Binding", XamlGenerationHelper.PresentationNamespace) };
            binding.Properties.Add(new NameWithNamespace(propertySymbol.Name, string.Empty), null);
            return binding;
        }
    }

    /// <summary>A markup extension written in an attribute: <c>{Name Property=Value ...}</c>.</summary>
    public class MarkupExtension
    {
        public NameWithNamespace Name { get; set; }

        public IDictionary<NameWithNamespace, object> Properties { get; } = new Dictionary<NameWithNamespace, object>();

        public override string ToString()
        {
            var parts = Properties.Select(pair => pair.Value == null
                ? pair.Key.Name
                : pair.Key.Name + "=" + TypelessXamlElement.FormatValue(pair.Value));
            return "{" + string.Join(" ", new[] { Name?.Name }.Concat(parts)) + "}";
        }
    }

    [Flags]
    public enum XamlGeneratingHints
    {
        None = 0,
        Runtime = 1 << 0,
        DesignTime = 1 << 1,
        Modify = 1 << 2,
        Template = 1 << 3,
        ForWeb = 1 << 4,
        ReplaceProxy = 1 << 5,
        IsLabVIEWGeneratingForWpf = 1 << 6,
        DefaultValuesAsMinimalAttributes = 1 << 7,
        NGPDialog = 1 << 8,
        PaletteRendering = 1 << 9,
        AsControlDesign = 1 << 10,
        BindingTargets = 1 << 11,
        Clean = 1 << 12,
        DesignerTimeLayout = 1 << 13,
        GenerateForDefinition = 1 << 14,
        Harness = 1 << 15,
        IsNativeProxy = 1 << 16,
        IsUsedForProjectedSourceGeneration = 1 << 17,
        ProxyElement = 1 << 18,
        RandomPreviewWithInvalidValue = 1 << 19,
        RetainBlankReactiveAttributes = 1 << 20,
        Save = 1 << 21,
        SkipDataItems = 1 << 22,
        TypelessMode = 1 << 23,
        Export = 1 << 24,
    }

    /// <summary>What a XAML generation run was asked for.</summary>
    public class XamlGenerationContext
    {
        public XamlGenerationContext(XamlGeneratingHints hints)
        {
            Hints = hints;
        }

        /// <summary>A run with the hints and the runtime id generator of another run, and resources of its own.</summary>
        public XamlGenerationContext(XamlGeneratingHints hints, object idGeneratorForRuntime)
            : this(hints)
        {
            IdGeneratorForRuntime = idGeneratorForRuntime;
        }

        /// <summary>Gives runtime ids to generated elements; none unless the host sets one.</summary>
        public object IdGeneratorForRuntime { get; }

        /// <summary>The keyed resources of the run.</summary>
        public XamlResourceHelper ResourceHelper { get; } = new XamlResourceHelper();

        /// <summary>The helper adding resources to the element named by <see cref="CreateLocalResourceHelper"/>; null outside its scope.</summary>
        public XamlLocalResourceHelper LocalResourceHelper { get; private set; }

        /// <summary>Makes <see cref="LocalResourceHelper"/> add to <paramref name="owner"/>'s resources until the result is disposed.</summary>
        public IDisposable CreateLocalResourceHelper(TypelessXamlElement owner, bool inheritResources)
        {
            var previous = LocalResourceHelper;
            LocalResourceHelper = new XamlLocalResourceHelper(owner);
            return new LocalResourceScope(() => LocalResourceHelper = previous);
        }

        private sealed class LocalResourceScope : IDisposable
        {
            private Action _end;

            public LocalResourceScope(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                _end?.Invoke();
                _end = null;
            }
        }

        public XamlGeneratingHints Hints { get; }

        /// <summary>Writes data types for the runtime; none unless the host sets one.</summary>
        public object TypeSerializer { get; set; }

        private readonly List<object> _services = new List<object>();

        public void AddService(object service) => _services.Add(service);

        public IEnumerable<T> QueryService<T>() => _services.OfType<T>();

        /// <summary>The x:Name the element is given in the generated XAML.</summary>
        public string ComputeElementName(Element model) => model == null ? null : "element" + model.Identifier.IdToString();
    }

    /// <summary>A generated UI element: its content.</summary>
    public class TypelessUIElement
    {
        public IList<object> ContentObjects { get; } = new List<object>();
    }

    /// <summary>
    /// A XAML element known by name only: attributes, property elements (name to element, elements
    /// or text) and content. ToString prints it as XAML.
    /// </summary>
    public class TypelessXamlElement : TypelessUIElement
    {
        public TypelessXamlElement(NameWithNamespace parsedType)
        {
            ParsedType = parsedType;
        }

        public NameWithNamespace ParsedType { get; }

        public IDictionary<NameWithNamespace, object> AttributePropertyValues { get; } = new Dictionary<NameWithNamespace, object>();

        public IDictionary<NameWithNamespace, object> ElementPropertyValues { get; } = new Dictionary<NameWithNamespace, object>();

        public bool HasNamedAttribute(string name) => AttributePropertyValues.Keys.Any(key => key.Name == name);

        public bool TryGetNamedElementValue(string name, out TypelessXamlElement element)
        {
            element = ElementPropertyValues.Where(pair => pair.Key.Name == name).Select(pair => pair.Value).OfType<TypelessXamlElement>().FirstOrDefault();
            return element != null;
        }

        /// <summary>Sets the attribute named after <paramref name="propertySymbol"/>, replacing its value if it is there.</summary>
        public void SetPropertyValue(PropertySymbol propertySymbol, object value)
        {
            var name = AttributePropertyValues.Keys.FirstOrDefault(key => key.Name == propertySymbol.Name)
                ?? new NameWithNamespace(propertySymbol.Name, string.Empty);
            AttributePropertyValues[name] = value;
        }

        internal XElement ToXElement()
        {
            var element = new XElement(ParsedType.ToXName());
            foreach (var pair in AttributePropertyValues)
            {
                element.SetAttributeValue(pair.Key.ToXName(), FormatValue(pair.Value));
            }
            foreach (var pair in ElementPropertyValues)
            {
                var propertyElement = new XElement(XName.Get(pair.Key.Name, pair.Key.Namespace.Length == 0 ? ParsedType.Namespace : pair.Key.Namespace));
                AddContent(propertyElement, pair.Value);
                element.Add(propertyElement);
            }
            foreach (var content in ContentObjects)
            {
                AddContent(element, content);
            }
            return element;
        }

        public override string ToString() => ToXElement().ToString();

        private static void AddContent(XElement parent, object value)
        {
            switch (value)
            {
                case null:
                    break;
                case TypelessXamlElement child:
                    parent.Add(child.ToXElement());
                    break;
                case string text:
                    parent.Add(text);
                    break;
                case IEnumerable items:
                    foreach (var item in items)
                    {
                        AddContent(parent, item);
                    }
                    break;
                default:
                    parent.Add(FormatValue(value));
                    break;
            }
        }

        internal static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                    return "{x:Null}";
                case PropertyExpression expression:
                    return FormatValue(expression.CurrentValue);
                case bool flag:
                    return flag ? "True" : "False";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>A model that writes its own XAML through a helper.</summary>
    public interface IXamlGeneratorProvider
    {
        XamlGenerationHelper XamlGenerationHelper { get; }
    }

    /// <summary>
    /// Writes the XAML of one kind of model. The base writes one attribute per set property (named by
    /// <see cref="AttributeName"/>) and each child model as content.
    /// </summary>
    public abstract class XamlGenerationHelper
    {
        internal const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>Writes the font as FontFamily, FontSize and FontStyle attributes; nothing for no font.</summary>
        public static void AddFontAttributesToXaml(TypelessXamlElement element, NationalInstruments.Core.SMFont font)
        {
            if (font == null)
            {
                return;
            }
            element.AttributePropertyValues[new NameWithNamespace("FontFamily", string.Empty)] = font.Family;
            element.AttributePropertyValues[new NameWithNamespace("FontSize", string.Empty)] = font.Size;
            element.AttributePropertyValues[new NameWithNamespace("FontStyle", string.Empty)] = font.Style.ToString();
        }

        /// <summary>Writes the font's underline and strikeout as a TextDecorations attribute; nothing for no font or neither.</summary>
        public static void GenerateTextDecorationsToXaml(TypelessXamlElement element, NationalInstruments.Core.SMFont font)
        {
            if (font == null)
            {
                return;
            }
            var decorations = new System.Collections.Generic.List<string>();
            if ((font.Style & NationalInstruments.Core.SMFontStyles.Underline) != 0)
            {
                decorations.Add("Underline");
            }
            if ((font.Style & NationalInstruments.Core.SMFontStyles.Strikeout) != 0)
            {
                decorations.Add("Strikethrough");
            }
            if (decorations.Count > 0)
            {
                element.AttributePropertyValues[new NameWithNamespace("TextDecorations", string.Empty)] = string.Join(",", decorations);
            }
        }

        /// <summary>The control type written for the model.</summary>
        public virtual Type ControlType => null;

        public virtual bool HasSkins => true;

        /// <summary>The attribute a property is written to; null leaves the property out.</summary>
        public virtual NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName) => DefaultAttributeName(propertyName);

        /// <summary>The plain attribute named after the property.</summary>
        /// <summary>The attribute name of a property of an element that may not be a panel model: the model's own name when it is one.</summary>
        public NameWithNamespace AttributeName(VisualModel model, PropertySymbol propertySymbol) =>
            model is UIModel uiModel ? AttributeName(uiModel, propertySymbol) : DefaultAttributeName(propertySymbol);

        public NameWithNamespace DefaultAttributeName(PropertySymbol propertySymbol) => new NameWithNamespace(propertySymbol.Name, string.Empty);

        /// <summary>The attribute a property is written to in this generation run; by default as without a context.</summary>
        public virtual NameWithNamespace AttributeName(UIModel model, PropertySymbol propertySymbol, XamlGenerationContext context) => AttributeName(model, propertySymbol);

        /// <summary>Whether a model (the control or one of its components) is written at all.</summary>
        public virtual bool ShouldGenerateModel(UIModel model, XamlGenerationContext context) => true;

        public virtual void VisitProperty(UIModel model, PropertySymbol propertySymbol, PropertyExpression propertyValue, TypelessXamlElement uiElement, XamlGenerationContext context)
        {
            var name = AttributeName(model, propertySymbol, context);
            if (name != null)
            {
                uiElement.AttributePropertyValues[name] = propertyValue.CurrentValue;
            }
        }

        /// <summary>Writes a property the model holds no value of its own for, with the value given.</summary>
        public void VisitUnsetProperty(UIModel model, PropertySymbol propertySymbol, object value, TypelessXamlElement uiElement, XamlGenerationContext context)
        {
            if (!model.IsPropertySet(propertySymbol))
            {
                VisitProperty(model, propertySymbol, new ValueExpression(value), uiElement, context);
            }
        }

        public virtual void VisitComponent(UIModel model, UIModel component, TypelessXamlElement uiElement, XamlGenerationContext context)
        {
            if (!ShouldGenerateModel(component, context))
            {
                return;
            }
            var componentElement = GenerateXamlForModel(component, context);
            if (componentElement != null)
            {
                uiElement.ContentObjects.Add(componentElement);
            }
        }

        public virtual void GenerateAdditionalData(UIModel model, TypelessXamlElement uiElement, XamlGenerationContext context)
        {
        }

        public virtual void OnAddingToDataTemplate(UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
        {
        }

        /// <summary>A Binding markup extension; a non-empty <paramref name="path"/> is its first (path) argument.</summary>
        public static MarkupExtension CreateDataBindingExtension(string path)
        {
            var binding = new MarkupExtension { Name = new NameWithNamespace("Binding", PresentationNamespace) };
            if (!string.IsNullOrEmpty(path))
            {
                binding.Properties.Add(new NameWithNamespace(path, string.Empty), null);
            }
            return binding;
        }

        /// <summary>An empty element for <paramref name="type"/>, in its CLR XML namespace.</summary>
        public static TypelessXamlElement CreateTypelessElementForType(Type type) =>
            new TypelessXamlElement(new NameWithNamespace(type.Name, "clr-namespace:" + type.Namespace + ";assembly=" + type.Assembly.GetName().Name));

        /// <summary>The XAML of <paramref name="model"/>, written by its own helper; null when it has none.</summary>
        public static TypelessXamlElement GenerateXamlForModel(UIModel model, XamlGenerationContext context)
        {
            var helper = (model as IXamlGeneratorProvider)?.XamlGenerationHelper;
            if (helper == null)
            {
                return null;
            }
            var element = helper.ControlType != null
                ? CreateTypelessElementForType(helper.ControlType)
                : new TypelessXamlElement(new NameWithNamespace(model.XmlElementName.LocalName, model.XmlElementName.NamespaceName));
            foreach (var symbol in model.SetProperties.Select(pair => pair.Key).OrderBy(symbol => symbol.Name, StringComparer.Ordinal).ToList())
            {
                // A reference to another model is handed over as that model (null when it is not in this tree).
                var value = model.ImmediateValueOrDefault<object>(symbol);
                helper.VisitProperty(model, symbol, new ValueExpression(value is ModelReference ? model.ModelValueOrDefault<Element>(symbol) : value), element, context);
            }
            foreach (var component in model.Children.OfType<UIModel>().ToList())
            {
                helper.VisitComponent(model, component, element, context);
            }
            helper.GenerateAdditionalData(model, element, context);
            return element;
        }

        /// <summary>A data template holding one text block, for the labels of a scale.</summary>
        public static TypelessXamlElement CreateLabelDataTemplate(UIModel model)
        {
            var template = new TypelessXamlElement(new NameWithNamespace("DataTemplate", PresentationNamespace));
            var text = new TypelessXamlElement(new NameWithNamespace("TextBlock", PresentationNamespace));
            text.AttributePropertyValues.Add(new NameWithNamespace("Text", string.Empty), "{Binding}");
            template.ContentObjects.Add(text);
            return template;
        }

        /// <summary>The attribute name of an attached property: <c>Owner.Property</c> in <paramref name="xmlNamespace"/>.</summary>
        public static NameWithNamespace GetAttachedPropertyNameWithNamespace(DependencyProperty property, string xmlNamespace) =>
            new NameWithNamespace(property.OwnerType.Name + "." + property.Name, xmlNamespace);
    }
}

namespace NationalInstruments.SourceModel.XamlGenerationExtensions
{
    public enum XamlGeneratorOption
    {
        FullGeneration,
        PartialGeneration,
    }

    public static class XamlGeneratingHintsHelpers
    {
        /// <summary>Modifying a template generates part of a control; everything else generates all of it.</summary>
        public static XamlGeneratorOption OptionFromHints(XamlGeneratingHints hints) =>
            hints.HasFlag(XamlGeneratingHints.Modify) ? XamlGeneratorOption.PartialGeneration : XamlGeneratorOption.FullGeneration;
    }
}

namespace NationalInstruments.SourceModel
{

    /// <summary>A property expression that is just a value.</summary>
    public class ValueExpression : PropertyExpression
    {
        public ValueExpression()
        {
        }

        public ValueExpression(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public override object CurrentValue => Value;

        /// <summary>A label presenter element that formats values with <paramref name="valueFormatter"/>.</summary>
        /// <summary>A gradient brush as a XAML element with its stops.</summary>
        public static TypelessXamlElement GenerateISMGradientBrush(NationalInstruments.Core.ISMGradientBrush brush)
        {
            var element = new TypelessXamlElement(new NameWithNamespace(brush is NationalInstruments.Core.SMLinearGradientBrush ? "LinearGradientBrush" : "RadialGradientBrush", XamlGenerationHelper.PresentationNamespace));
            foreach (var stop in brush.GradientStops)
            {
                var stopElement = new TypelessXamlElement(new NameWithNamespace("GradientStop", XamlGenerationHelper.PresentationNamespace));
                stopElement.AttributePropertyValues.Add(new NameWithNamespace("Color", string.Empty), stop.Color.ToString());
                stopElement.AttributePropertyValues.Add(new NameWithNamespace("Offset", string.Empty), stop.Offset);
                element.ContentObjects.Add(stopElement);
            }
            return element;
        }

        public static TypelessXamlElement GenerateValueFormatter(UIModel model, NationalInstruments.Controls.ValueFormatter valueFormatter) =>
            GenerateValueFormatter(model, valueFormatter?.ToString());

        public static TypelessXamlElement GenerateValueFormatter(UIModel model, string valueFormatter)
        {
            var element = new TypelessXamlElement(new NameWithNamespace("LabelPresenter", string.Empty));
            element.AttributePropertyValues.Add(new NameWithNamespace("ValueFormatter", string.Empty), valueFormatter);
            return element;
        }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.SourceModel;

    /// <summary>The XAML helper of a control placed on a panel.</summary>
    public abstract class PanelControlXamlGenerationHelper : XamlGenerationHelper
    {
    }
}
