// Stand-in for the host: small services of the source model the controls ask for: an element's
// identity, its data binding (none in the stand-in), its directionality behaviour, the XML namespace
// of a runtime type, and the diagram event of a value change.
using System;
using System.Linq;
using System.Threading;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel
{
    /// <summary>The identity of an element in its document.</summary>
    public sealed class ElementIdentifier
    {
        private static int _lastId;

        public ElementIdentifier(string id)
        {
            Id = id;
        }

        public string Id { get; }

        /// <summary>A new identifier, unique in this run.</summary>
        public static ElementIdentifier CreateNew() => new ElementIdentifier(Interlocked.Increment(ref _lastId).ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>Keeps new identifiers above a document's own numeric id, so that none is given twice in it.</summary>
        public static void Reserve(string id)
        {
            if (int.TryParse(id, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int value))
            {
                int last;
                while ((last = Volatile.Read(ref _lastId)) < value && Interlocked.CompareExchange(ref _lastId, value, last) != last)
                {
                }
            }
        }

        public string IdToString() => Id;

        public override string ToString() => Id;
    }

    /// <summary>An element as the diagram sees it: data items bound to its properties. The stand-in has no diagram.</summary>
    public class BindableElement : IPanelBindable
    {
        private readonly Element _element;

        internal BindableElement(Element element)
        {
            _element = element;
        }

        public string Name => _element.Identifier.IdToString();

        /// <summary>The element this is the bindable view of.</summary>
        internal Element Element => _element;

        /// <summary>The property the element is bound by as a whole: the one the exported model property info of its type (or nearest base type) names; null when none is exported.</summary>
        public PropertySymbol DefaultBindableProperty
        {
            get
            {
                for (var type = _element.GetType(); type != null; type = type.BaseType)
                {
                    var infoType = NationalInstruments.Composition.CompositionHost.LoadableTypes(type.Assembly).FirstOrDefault(candidate =>
                        candidate.GetCustomAttributes(typeof(NationalInstruments.PanelCommon.SourceModel.ExportModelPropertyInfoAttribute), false)
                            .Cast<NationalInstruments.PanelCommon.SourceModel.ExportModelPropertyInfoAttribute>()
                            .Any(attribute => attribute.ModelType == type));
                    if (infoType != null)
                    {
                        return ((NationalInstruments.PanelCommon.SourceModel.IModelPropertyInfo)System.Activator.CreateInstance(infoType)).DefaultBindableProperty;
                    }
                }
                return null;
            }
        }

        /// <summary>Whether the diagram type of the property adapts to what is wired to it; without a diagram nothing is wired, so false.</summary>
        public bool GetAdaptToDiagramType(PropertySymbol symbol) => false;

        /// <summary>Sets whether the diagram type of the element's root property adapts to what is wired to it; there is no diagram to tell.</summary>
        public void SetAdaptToDiagramTypeOnRoot(bool adaptToDiagramType)
        {
        }

        /// <summary>The diagram item bound to the default property; none without a diagram.</summary>
        public MocCommon.SourceModel.DataItem GetDefaultPropertyDataItem() => null;

        /// <summary>The buffer size of a bound chart's history; the stand-in's elements are not bound, so none.</summary>
        public BufferSizeProvider GetBufferSizeProvider() => null;

        /// <summary>Tells the bound data items that the property's data type changed; there are none without a diagram.</summary>
        public void UpdateDataTypeOfProperty(PropertySymbol symbol, NIType dataType)
        {
        }

        /// <summary>Sets the data type the element owns for the property on the bound data items; there are none without a diagram.</summary>
        public void SetOwnedDataType(PropertySymbol symbol, NIType dataType)
        {
        }

        /// <summary>Tells the bound data items that the property's enumeration changed; there are none without a diagram.</summary>
        public void UpdateEnumSelectorType(PropertySymbol symbol, NIType oldEnumType, NIType newEnumType)
        {
        }
    }

    /// <summary>A panel element as the diagram sees it, by its default bindable property.</summary>
    public interface IPanelBindable
    {
        PropertySymbol DefaultBindableProperty { get; }
    }

    public static class PanelBindableExtensions
    {
        /// <summary>See the same method on a bindable element.</summary>
        public static bool GetAdaptToDiagramType(this IPanelBindable bindable, PropertySymbol property) =>
            ((BindableElement)bindable).GetAdaptToDiagramType(property);

        /// <summary>See the same method on a bindable element.</summary>
        public static void SetAdaptToDiagramTypeOnRoot(this IPanelBindable bindable, bool adapt) =>
            ((BindableElement)bindable).SetAdaptToDiagramTypeOnRoot(adapt);
    }

    /// <summary>A panel element as the diagram sees it.</summary>
    public sealed class PanelBindable : BindableElement
    {
        internal PanelBindable(Element element)
            : base(element)
        {
        }
    }

    /// <summary>Gives the buffer size a bound control keeps.</summary>
    public sealed partial class BufferSizeProvider
    {
    }

    public static class BindableElementExtensions
    {
        /// <summary>The element as the diagram sees it; every stand-in element sits on a panel.</summary>
        public static BindableElement ToBindable(this Element element) => new PanelBindable(element);
    }

    /// <summary>Whether a control may be used as an input, an output, or both.</summary>
    public interface IDirectionalityBehavior
    {
        bool CanBeControl { get; }

        bool CanBeIndicator { get; }
    }

    public sealed class DirectionalityBehavior : IDirectionalityBehavior
    {
        public static readonly DirectionalityBehavior IndicatorOnly = new DirectionalityBehavior(false, true);
        public static readonly DirectionalityBehavior None = new DirectionalityBehavior(false, false);
        public static readonly DirectionalityBehavior ControlOnly = new DirectionalityBehavior(true, false);

        private DirectionalityBehavior(bool canBeControl, bool canBeIndicator)
        {
            CanBeControl = canBeControl;
            CanBeIndicator = canBeIndicator;
        }

        public bool CanBeControl { get; }

        public bool CanBeIndicator { get; }
    }


    public static class XamlConstants
    {
        public const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
    }

    /// <summary>A serializer for the arc of a radial scale.</summary>
    public sealed class ScaleArcPropertyExpressionSerializer : PropertyExpressionSerializer
    {
        public static new readonly ScaleArcPropertyExpressionSerializer StaticInstance = new ScaleArcPropertyExpressionSerializer();

        protected override Type GetValueType(SerializablePropertySymbol symbol) => typeof(Controls.ArcSweep);
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    using NationalInstruments.SourceModel;

    /// <summary>An item of the diagram bound to a control's property.</summary>
    public sealed class DataItem
    {
        public string CompiledName { get; set; }

        /// <summary>The data type of the diagram item.</summary>
        public NationalInstruments.DataTypes.NIType DataType { get; set; }
    }

    public static class DataItemHelpers
    {
        /// <summary>True when the model can be bound to a diagram item; the stand-in has no diagram.</summary>
        public static bool ShouldGetDataItem(UIModel model) => false;
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    using NationalInstruments.SourceModel;

    /// <summary>The event a control raises on the diagram when its value changes.</summary>
    public sealed class ValueChangedDiagramEvent : IDiagramEvent
    {
        public ValueChangedDiagramEvent(Element source)
        {
            Source = source;
        }

        public Element Source { get; }
    }

    /// <summary>A model that groups other controls as one cluster of data.</summary>
    public interface IClusterModel
    {
    }

    /// <summary>Describes, in a control's runtime XAML, the data types of its proxy properties.</summary>
    public static class ProxyPropertyTypeDescriptorHelper
    {
        /// <summary>Describes the data type of the attached property <paramref name="propertyName"/> of <paramref name="ownerType"/>.</summary>
        public static void GenerateProxyPropertyTypeDescriptors(TypelessXamlElement element, XamlGenerationContext context, NIType type, Type ownerType, string propertyName, string descriptorName)
        {
            var descriptor = new TypelessXamlElement(new NameWithNamespace(descriptorName, string.Empty));
            descriptor.AttributePropertyValues.Add(new NameWithNamespace("PropertyName", string.Empty), ownerType.Name + "." + propertyName);
            descriptor.AttributePropertyValues.Add(new NameWithNamespace("DataType", string.Empty), type.ToString());
            element.ContentObjects.Add(descriptor);
        }

        /// <summary>Describes the data type of an attached property whose type <typeparamref name="TResolver"/> resolves from <paramref name="typeId"/>.</summary>
        public static void GenerateProxyPropertyTypeDescriptors<TResolver>(this TypelessXamlElement element, XamlGenerationContext context, string typeId, Type ownerType, string propertyName, string descriptorName)
            where TResolver : IDiagramTypeIdResolver, new() =>
            GenerateProxyPropertyTypeDescriptors(element, context, new TResolver().ResolveType(typeId), ownerType, propertyName, descriptorName);

        public static void GenerateProxyPropertyTypeDescriptorsOfValueProperty(TypelessXamlElement element, XamlGenerationContext context, NIType type)
        {
            var descriptor = new TypelessXamlElement(new NameWithNamespace("ProxyPropertyTypeDescriptor", string.Empty));
            descriptor.AttributePropertyValues.Add(new NameWithNamespace("PropertyName", string.Empty), "Value");
            descriptor.AttributePropertyValues.Add(new NameWithNamespace("DataType", string.Empty), type.ToString());
            element.ContentObjects.Add(descriptor);
        }
    }

    /// <summary>Keeps a numeric's value formatter right for its data type when the type changes.</summary>
    public static class NumericValueFormatterBatchRule
    {
        /// <summary>The stand-in's formatters suit every numeric type, so a type change leaves the formatter as it is.</summary>
        public static void OnNumericTypeChanged(INumericModel model, NumericValueFormatterModel formatter, NIType oldType, NIType newType)
        {
        }
    }
}
