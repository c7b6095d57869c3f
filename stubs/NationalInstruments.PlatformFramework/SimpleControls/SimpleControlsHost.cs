// Stand-in for the host: the enums, attributes, interfaces, constants and namespaces that the
// boolean, string, path and selector controls take from the editor and the runtime controls.
using System;

namespace JetBrains.Annotations
{
    /// <summary>Marks a member as used from outside (no behaviour).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class PublicAPIAttribute : Attribute
    {
    }
}

namespace NationalInstruments.SourceModel
{
    public enum BindingDirection
    {
        OneWay,
        TwoWay,
        OneWayToSource
    }

    /// <summary>Marks a model property as one a diagram can bind to, with the type it carries.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class BindableAttribute : Attribute
    {
        public BindableAttribute(Type type, BindingDirection direction)
        {
            Type = type;
            Direction = direction;
        }

        public Type Type { get; }

        public BindingDirection Direction { get; }

        public bool IsDefault { get; set; }

        public string DefaultMemberName { get; set; }
    }
}

namespace NationalInstruments.Controls
{
    public enum LEDShape
    {
        Square,
        Round,
        Circle
    }

    public enum SwitchShape
    {
        Rectangle,
        Round,
        Circle,
        Power,
        PowerButton,
        RoundSwitch,
        SlideSwitch,
        Slider
    }

    public enum ButtonShape
    {
        RoundedRectangle,
        Round,
        Circular,
        Arrow,
        DirectionalArrow
    }

    public enum ArrowDirection
    {
        Left,
        Up,
        Right,
        Down
    }

    [Flags]
    public enum SelectorInteractionModes
    {
        None = 0,
        Off = 0,
        CursorVisible = 1,
        SelectionMouse = 2,
        Keyboard = 4,
        RunTime = 8,
        FrontPanel = 16,
        ReadOnly = CursorVisible,
        ReadWrite = CursorVisible | SelectionMouse | Keyboard | RunTime | FrontPanel
    }

    public enum SelectorVisualMode
    {
        Combobox,
        Normal,
        PuckedSplit
    }

    public enum SMScrollBarVisibility
    {
        Disabled,
        Auto,
        Hidden,
        Visible,
        Collapsed
    }

    public enum SMListBoxSelectionMode
    {
        ZeroOrOne,
        One,
        ZeroOrMore,
        OneOrMore
    }

    [Flags]
    public enum PathSelectorInteractionModes
    {
        None = 0,
        EditPath = 1,
        BrowseButton = 2,
        ReadOnly = None,
        ButtonBrowseOnly = BrowseButton,
        NotAPathButton = 4
    }

    public enum BrowseOption
    {
        ExistingFile,
        OpenFile,
        SaveAs,
        SelectFolder
    }

    /// <summary>A model whose value is a boolean.</summary>
    public interface IBooleanModel
    {
    }

    /// <summary>One item of a selector: its value, the value's type and the text shown for it.</summary>
    public interface ISelectorInfoModel
    {
        NationalInstruments.DataTypes.NIType ValueType { get; set; }

        object Value { get; set; }

        /// <summary>The text shown for the item.</summary>
        string DisplayValue { get; set; }

        /// <summary>A text shown instead of DisplayValue (a radio button's caption); null when none.</summary>
        object DisplayValueOverride { get; set; }
    }

    public interface IRingSelectorInfoModel : ISelectorInfoModel
    {
    }

    public interface IEnumSelectorInfoModel : ISelectorInfoModel
    {
    }

    public interface IComboBoxSelectorInfoModel : ISelectorInfoModel
    {
    }
}

namespace NationalInstruments.Controls.Primitives
{
    public static class SimpleControlsNamespaceMarker
    {
    }
}

namespace NationalInstruments.Controls
{
    public enum ListBoxSelectionMode
    {
        ZeroOrOne,
        One,
        ZeroOrMore,
        OneOrMore
    }
}

namespace NationalInstruments.Core
{
    public enum SMTextDisplayMode
    {
        Default,
        NormalDisplay,
        EscapedSequenceDisplay,
        Escaped,
        Unescaped
    }
}

namespace NationalInstruments.PanelCommon.DataTypes
{
}

namespace NationalInstruments.MocCommon.SourceModel
{
    public static class Mocxml
    {
        public const string LVLanguageDesignNamespaceName = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

namespace NationalInstruments.SourceModel.Persistence
{
    public static class SourceModelExtensions
    {
        public const string LVDesignNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }

    public static class LVDesignSchema
    {
        public const string LVControlDesignUri = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

// Namespaces these controls import but take no type from here. One marker each, named for this
// family so that it does not clash with another family's marker in the same namespace.
namespace MoccommonLib { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.PlatformFramework { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Controls.SourceModel.Persistence { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Controls.Design.Html { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Controls.Design.Xaml { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.PanelRuntime.SourceModel { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.ComponentModel { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.ComponentModel.Design { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Variant { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.VI.SourceModel { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Collections { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.DynamicProperties.Serialization { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.SourceModel.Html { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.PanelCommon.SourceModel.ControlProxy { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.CompilerServices { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Common.Internal.RunTimeResource { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.DataTypes.Display { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Compatibility { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Core.AnalysisModel { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Core.ManagedMefHostingFramework { public static class SimpleControlsNamespaceMarker { } }


namespace NationalInstruments.Controls
{
    /// <summary>The proxy through which a diagram reaches a boolean control by reference.</summary>
    public class BooleanControlBaseProxy : NationalInstruments.PanelRuntime.ControlReferenceProxy
    {
        public bool Value { get; set; }

        public string[] Text { get; set; }
    }

    public class CheckBoxProxy : BooleanControlBaseProxy
    {
        public object CheckMarkColor { get; set; }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>A property expression that holds a model (an element kept as a property value).</summary>
    public class ModelExpression : PropertyExpression
    {
        public ModelExpression(Element model)
        {
            Model = model;
        }

        public Element Model { get; }

        public override object CurrentValue => Model;
    }

    /// <summary>Marks properties whose text is localized; the stand-in keeps the symbol as it is.</summary>
    public static class ElementLocalizationHelpers
    {
        public static NationalInstruments.DynamicProperties.PropertySymbol AsLocalizablePropertyExpression(
            this NationalInstruments.DynamicProperties.PropertySymbol symbol, Type ownerType) => symbol;
    }

    /// <summary>The mechanical action the diagram gives a boolean (latching or switching).</summary>
    public sealed class BooleanMechanicalActionProvider
    {
        public bool Latch { get; set; }
    }

    public static class BooleanMechanicalActionExtensions
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Element, BooleanMechanicalActionProvider> _providers =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Element, BooleanMechanicalActionProvider>();

        /// <summary>The element's mechanical action provider (one per element); a new one does not latch.</summary>
        public static BooleanMechanicalActionProvider GetBooleanMechanicalActionProvider(this BindableElement element) =>
            _providers.GetValue(element.Element, _ => new BooleanMechanicalActionProvider());
    }
}

namespace NationalInstruments.Controls
{

    /// <summary>The render properties (replaceable images) of the boolean controls.</summary>
    public static class BooleanRenderProperties
    {
        public static readonly RenderProperty TrueImageProperty = new RenderProperty("TrueImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty FalseImageProperty = new RenderProperty("FalseImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty IndeterminateImageProperty = new RenderProperty("IndeterminateImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty VerticalTrueTrackImageProperty = new RenderProperty("VerticalTrueTrackImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty VerticalFalseTrackImageProperty = new RenderProperty("VerticalFalseTrackImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty VerticalTrueThumbImageProperty = new RenderProperty("VerticalTrueThumbImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty VerticalFalseThumbImageProperty = new RenderProperty("VerticalFalseThumbImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty VerticalTrueContentPlaceholderImageProperty = new RenderProperty("VerticalTrueContentPlaceholderImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty VerticalFalseContentPlaceholderImageProperty = new RenderProperty("VerticalFalseContentPlaceholderImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty HorizontalTrueTrackImageProperty = new RenderProperty("HorizontalTrueTrackImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty HorizontalFalseTrackImageProperty = new RenderProperty("HorizontalFalseTrackImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty HorizontalTrueThumbImageProperty = new RenderProperty("HorizontalTrueThumbImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty HorizontalFalseThumbImageProperty = new RenderProperty("HorizontalFalseThumbImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty HorizontalTrueContentPlaceholderImageProperty = new RenderProperty("HorizontalTrueContentPlaceholderImage", typeof(BooleanRenderProperties));
        public static readonly RenderProperty HorizontalFalseContentPlaceholderImageProperty = new RenderProperty("HorizontalFalseContentPlaceholderImage", typeof(BooleanRenderProperties));

        public static void SetIndeterminateImage(object visual, RenderDataCollection images) =>
            RenderPropertyValues.Set(visual, IndeterminateImageProperty, images);
    }

    // The runtime boolean controls (LEDs, switches) are in Controls/BooleanRuntime.Bool.cs.
}

namespace NationalInstruments.SourceModel
{
    public static class TextAlignmentXamlExtensions
    {
        /// <summary>Writes the model's text alignment as the attached TextBlock.TextAlignment property.</summary>
        public static void SetAttachedTextAlignmentPropertyOnXaml(this NationalInstruments.Controls.ITextAlignmentModel model, TypelessXamlElement uiElement)
        {
            uiElement.AttributePropertyValues[new NameWithNamespace("TextBlock.TextAlignment", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")] = model.TextAlignment;
        }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Marks an element type as the holder of attached properties saved in <see cref="NamespaceName"/>.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExposeAttachedPropertiesAttribute : Attribute
    {
        public ExposeAttachedPropertiesAttribute(Type ownerType, string namespaceName)
        {
            OwnerType = ownerType;
            NamespaceName = namespaceName;
        }

        public Type OwnerType { get; }

        public string NamespaceName { get; }
    }

    public static class AttachedPropertyExtensions
    {
        /// <summary>The value an element holds for the property (its default when unset); null for anything that is not an element.</summary>
        public static object GetPropertyValue(this object item, NationalInstruments.DynamicProperties.PropertySymbol symbol) =>
            (item as Element)?.ImmediateValueOrDefault<object>(symbol);
    }

    public static class PropertySerializers
    {
        public static readonly PropertyExpressionSerializer BooleanSerializer = PropertyExpressionSerializer.StaticInstance;

        /// <summary>Saves nothing and reads nothing: for a property that is not kept in the document.</summary>
        public static readonly NationalInstruments.SourceModel.Persistence.BasePropertySerializer NullSerializer = new NationalInstruments.SourceModel.Persistence.NullPropertySerializer();
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>A set of images (a nine-grid) for a render property.</summary>
    public class RenderDataCollection
    {
        public RenderDataCollection()
        {
        }

        /// <summary>A collection of the given images, in order.</summary>
        public RenderDataCollection(System.Collections.Generic.IEnumerable<NationalInstruments.Design.RenderData> items)
        {
            Items = new System.Collections.Generic.List<NationalInstruments.Design.RenderData>(items ?? System.Linq.Enumerable.Empty<NationalInstruments.Design.RenderData>());
        }

        public System.Collections.Generic.IList<NationalInstruments.Design.RenderData> Items { get; } = new System.Collections.Generic.List<NationalInstruments.Design.RenderData>();
    }

    /// <summary>Parses the path of a nine-grid description.</summary>
    public static partial class NineGridParsing
    {
        public static Uri ParseUri(string path) => new Uri(path, UriKind.RelativeOrAbsolute);
    }

    /// <summary>A control's design (its replaceable images), loaded from a description.</summary>
    public class ControlDesign
    {
        private ControlDesign(Uri source)
        {
            Source = source;
        }

        public Uri Source { get; }

        public static ControlDesign LoadFrom(Uri source) => new ControlDesign(source);
    }

    /// <summary>The render properties set on visuals (held per visual, since the runtime's visuals are not here).</summary>
    internal static class RenderPropertyValues
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, System.Collections.Generic.Dictionary<string, object>> _values =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, System.Collections.Generic.Dictionary<string, object>>();

        public static void Set(object visual, RenderProperty property, object value) => _values.GetOrCreateValue(visual)[property.ToString()] = value;
    }
}

namespace NationalInstruments.SourceModel
{
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    public static class PropertySymbolExtensions
    {
        /// <summary>Gives <paramref name="symbol"/> another default on <typeparamref name="TOwner"/> and the types derived from it.</summary>
        public static void OverrideDefaultValue<TOwner>(NationalInstruments.DynamicProperties.PropertySymbol symbol, object defaultValue) =>
            symbol.OverrideDefaultValue<TOwner>(defaultValue);

        /// <summary>Gives <paramref name="symbol"/> another default on <typeparamref name="TOwner"/> on an HTML panel.</summary>
        public static void OverrideHtmlDefaultValue<TOwner>(NationalInstruments.DynamicProperties.PropertySymbol symbol, object defaultValue) =>
            symbol.OverrideHtmlDefaultValue<TOwner>(defaultValue);
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>How the editor's search sees an element.</summary>
    public interface ISearchable
    {
        string SearchType { get; set; }

        string ElementType { get; set; }

        System.Collections.Generic.IEnumerable<NationalInstruments.SourceModel.Element> ChildElements { get; set; }

        /// <summary>Whether the search looks into the element at all.</summary>
        bool Searchable { get; set; }
    }

    /// <summary>The search service an element has unless it brings its own: its children are searched too.</summary>
    public class DefaultSearchableService : ISearchable
    {
        public DefaultSearchableService(NationalInstruments.SourceModel.Element element)
        {
            Element = element;
            ChildElements = element.Children;
        }

        public NationalInstruments.SourceModel.Element Element { get; }

        public string SearchType { get; set; }

        public string ElementType { get; set; }

        public System.Collections.Generic.IEnumerable<NationalInstruments.SourceModel.Element> ChildElements { get; set; }

        public bool Searchable { get; set; } = true;
    }

    /// <summary>The theme brush keys a property takes its value from when it holds none.</summary>
    public static class BrushKeyMetadataExtensions
    {
        private static readonly System.Collections.Generic.Dictionary<(NationalInstruments.DynamicProperties.PropertySymbol, Type), string[]> _keys =
            new System.Collections.Generic.Dictionary<(NationalInstruments.DynamicProperties.PropertySymbol, Type), string[]>();

        public static void OverrideBrushKeyMetadata<TOwner>(NationalInstruments.DynamicProperties.PropertySymbol symbol, string key, string[] stateKeys)
        {
            var keys = new string[stateKeys.Length + 1];
            keys[0] = key;
            stateKeys.CopyTo(keys, 1);
            lock (_keys)
            {
                _keys[(symbol, typeof(TOwner))] = keys;
            }
        }
    }

    /// <summary>The name of one attached property of the runtime.</summary>
    public sealed class RuntimeAttachedProperty
    {
        public RuntimeAttachedProperty(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    // More runtime controls the generated XAML names (only their types are used).
    public partial class StringControl : System.Windows.Controls.TextBox { }
    public class LVLinearProgressBar { }
    public class LVRadialProgressBar { }
    public partial class LVPasswordBox { }
    public partial class PictureControl { }
    public partial class OpaqueRefnum { }
    public class LVHyperlinkControl { }
}


namespace NationalInstruments.Controls
{
    /// <summary>The types a boolean image button can bind its images to (2D and 3D colour pictures).</summary>
    public sealed class Color2D
    {
    }

    public sealed class Color3D
    {
    }


    /// <summary>A model that shows an image stretched as <see cref="Stretch"/> says.</summary>
    public interface IStretchableImage
    {
        NationalInstruments.Core.SMStretch Stretch { get; set; }
    }

    /// <summary>The XML namespaces of the LabVIEW controls.</summary>
    public static class ControlsLabViewNamespaces
    {
        public const string DesignLangFrag = "http://www.ni.com/Controls.LabVIEW.Design";
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Describes a model property to the editor (here: whether it may be null).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ModelPropertyAttribute : Attribute
    {
        public bool CanBeNull { get; set; }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>A moderator for a control with one bindable property whose behaviour is fixed.</summary>
    public class SimpleControlPropertyTypeModerator : PropertyTypeModerator
    {
        private readonly string _defaultProperty;
        private readonly NationalInstruments.CommonModel.PropertyBindingBehavior _defaultBehavior;

        public SimpleControlPropertyTypeModerator(NationalInstruments.SourceModel.UIModel model, string defaultProperty, NationalInstruments.CommonModel.PropertyBindingBehavior defaultBehavior = null)
            : base(model)
        {
            _defaultProperty = defaultProperty;
            _defaultBehavior = defaultBehavior;
        }

        public override string DefaultProperty => _defaultProperty;

        protected override NationalInstruments.CommonModel.PropertyBindingBehavior DefaultPropertyBindingBehavior => _defaultBehavior;
    }
}

namespace NationalInstruments.MocCommon
{
    /// <summary>Types the diagram's standard library defines.</summary>
    public static class StandardLibraryExports
    {
        /// <summary>A picture: its drawing data as a byte array, under the name Picture.</summary>
        public static readonly NationalInstruments.DataTypes.NIType PictureType =
            NationalInstruments.DataTypes.NITypes.UInt8.MakeArray().MakeTypedef("Picture");
    }
}

namespace NationalInstruments.Controls
{
    public static class PictureControlRenderProperties
    {
        public static readonly RenderProperty TransparentCenterImageProperty = new RenderProperty("TransparentCenterImage", typeof(PictureControlRenderProperties));
    }
}

namespace NationalInstruments.Core
{
    /// <summary>How an image fills its area.</summary>
    public enum SMStretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill,
        Scale
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>What a save is for; its services say so (for instance a checksum of a typed control definition).</summary>
    public class ElementGenerationOptions
    {
        /// <summary>An ordinary save: no services.</summary>
        public static readonly ElementGenerationOptions Default = new ElementGenerationOptions();

        private readonly object[] _services;

        public ElementGenerationOptions(params object[] services)
        {
            _services = services;
        }

        public NationalInstruments.Core.QueryResult<T> QueryService<T>() where T : class =>
            new NationalInstruments.Core.QueryResult<T>(System.Linq.Enumerable.OfType<T>(_services));
    }

    /// <summary>The service that marks a save made to compute a typed control definition's checksum.</summary>
    public sealed class TypedControlDefinitionChecksumGenerationOptions
    {
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>Whether a control may be used in a control definition (a typed control).</summary>
    public interface IControlDefinitionBehavior
    {
        bool SupportedInHtmlControlDefinitions { get; }
    }

    public sealed class ControlDefinitionBehavior : IControlDefinitionBehavior
    {
        public static readonly ControlDefinitionBehavior SupportedInHtmlControlDefinitions = new ControlDefinitionBehavior(true);

        private ControlDefinitionBehavior(bool supportedInHtml)
        {
            _supportedInHtml = supportedInHtml;
        }

        private readonly bool _supportedInHtml;

        bool IControlDefinitionBehavior.SupportedInHtmlControlDefinitions => _supportedInHtml;
    }

    public static class CssSelectorExtensions
    {
        /// <summary>The CSS selector of a model's element: an attribute selector on its id.</summary>
        public static string GetDefaultCssSelector(this IHtmlGenerationContext context, UIModel model) =>
            "[ni-control-id='" + model.Identifier.IdToString() + "']";
    }
}

namespace Microsoft.Diagnostics.CodeAnalysis
{
    /// <summary>Silences a code-analysis rule for a member (no behaviour).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SuppressMessageAttribute : Attribute
    {
        public SuppressMessageAttribute(string category, string checkId)
        {
            Category = category;
            CheckId = checkId;
        }

        public string Category { get; }

        public string CheckId { get; }

        public string Justification { get; set; }
    }
}

namespace NationalInstruments.PanelCommon.ControlDesign { public static class SimpleControlsNamespaceMarker { } }

namespace NationalInstruments.Controls.Runtime
{
    /// <summary>The attached properties the runtime reads from generated XAML, by name.</summary>
    public static partial class RuntimeAttachedProperties
    {
        public static readonly RuntimeAttachedProperty ActiveTabProperty = new RuntimeAttachedProperty("ActiveTab");
        public static readonly RuntimeAttachedProperty Text = new RuntimeAttachedProperty(nameof(Text));
        public static readonly RuntimeAttachedProperty DisabledIndexes = new RuntimeAttachedProperty(nameof(DisabledIndexes));
        public static readonly RuntimeAttachedProperty DisabledIndexesProxyTypeDescriptor = new RuntimeAttachedProperty(nameof(DisabledIndexesProxyTypeDescriptor));
        public static readonly RuntimeAttachedProperty IsArrayListValue = new RuntimeAttachedProperty(nameof(IsArrayListValue));

        /// <summary>The name of this class as generated XAML writes it (the owner of the attached properties).</summary>
        public const string RuntimeAttachedPropertiesDesignTimeName = "RuntimeAttachedProperties";

        /// <summary>The attached property that tells a runtime selector the type of its values.</summary>
        public const string SelectorSubTypeName = "SelectorSubType";

        /// <summary>The selector subtype for values of <paramref name="valueType"/>: the name of its kind (UInt16, Int32 ...).</summary>
        public static string GetSelectorSubTypeKind(NationalInstruments.DataTypes.NIType valueType) => NationalInstruments.DataTypes.NITypeExtensions.GetKind(valueType).ToString();
    }
}
