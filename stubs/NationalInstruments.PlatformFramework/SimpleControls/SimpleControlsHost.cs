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

    /// <summary>The items (value and display value) of a selector.</summary>
    public interface ISelectorInfoModel
    {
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
    public static class PropertyCategories
    {
        public const string LabVIEWNamespace = "http://www.ni.com/Controls.LabVIEW.Design";
    }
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
namespace NationalInstruments.Controls.Design.Runtime.SourceModel.ContentControls { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.PanelCommon.SourceModel.ControlProxy { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.CompilerServices { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Common.Internal.RunTimeResource { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.DataTypes.Display { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Compatibility { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Core.AnalysisModel { public static class SimpleControlsNamespaceMarker { } }
namespace NationalInstruments.Core.ManagedMefHostingFramework { public static class SimpleControlsNamespaceMarker { } }

namespace NationalInstruments.SourceModel
{
    /// <summary>The services handed to a parse fixup.</summary>
    public interface IElementServices
    {
    }
}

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
        /// <summary>Without a diagram a boolean does not latch.</summary>
        public static BooleanMechanicalActionProvider GetBooleanMechanicalActionProvider(this BindableElement element) =>
            new BooleanMechanicalActionProvider();
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime's attached properties (Text of a boolean).</summary>
    public static class RuntimeAttachedProperties
    {
    }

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
    }

    // The runtime boolean controls the generated XAML names (only their types are used).
    public class RoundLED { }
    public class SquareLED { }
    public class SliderSwitch { }
    public class RoundSwitch { }
    public class PowerButton { }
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
