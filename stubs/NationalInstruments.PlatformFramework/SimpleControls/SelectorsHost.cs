// Stand-in for the host: the selector items (SelectorInfoModel), the selector interfaces and helpers,
// and the runtime names the selector controls use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.ComponentModel
{
    /// <summary>The name the editor shows for a property, given as a resource id.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; }
    }

    /// <summary>The description the editor shows for a property, given as a resource id.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; }
    }

    /// <summary>The category the editor files a property under, given as a resource id.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NIDisplayCategoryAttribute : Attribute
    {
        public NIDisplayCategoryAttribute(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; }
    }
}

namespace NationalInstruments.ComponentModel.Design
{
    /// <summary>The resource ids of the editor's property names, descriptions and categories (each id is its own name).</summary>
    public static class DesignResourceId
    {
        public const string BreakPointOnValueChangedDisplayName = nameof(BreakPointOnValueChangedDisplayName);
        public const string BreakPointOnValueChangedDescription = nameof(BreakPointOnValueChangedDescription);
        public const string BreakpointsCategory = nameof(BreakpointsCategory);
        public const string SelectorInteractionModeDisplayName = nameof(SelectorInteractionModeDisplayName);
        public const string SelectorInteractionModeDescription = nameof(SelectorInteractionModeDescription);
        public const string BehaviorCategory = nameof(BehaviorCategory);
        public const string SelectorVisualStyleDisplayName = nameof(SelectorVisualStyleDisplayName);
        public const string SelectorVisualStyleDescription = nameof(SelectorVisualStyleDescription);
        public const string AppearanceCategory = nameof(AppearanceCategory);
        public const string AllowUndefinedValueEntryDisplayName = nameof(AllowUndefinedValueEntryDisplayName);
        public const string AllowUndefinedValueEntryDescription = nameof(AllowUndefinedValueEntryDescription);
        public const string KeyboardShortcuts = nameof(KeyboardShortcuts);
        public const string KeyboardShortcutsDescription = nameof(KeyboardShortcutsDescription);
        public const string TextAlignmentDisplayName = nameof(TextAlignmentDisplayName);
        public const string ListBoxTextAlignmentDescription = nameof(ListBoxTextAlignmentDescription);
        public const string TextCategory = nameof(TextCategory);
    }
}

namespace NationalInstruments.DataTypes
{
    public static class DataTypeSerializer
    {
        /// <summary>The name of the fixup that settles parsed data types.</summary>
        public const string DataTypeSerializerPostParseFixupName = "DataTypeSerializerPostParseFixup";
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>A model that can be the content of a replaced control.</summary>
    public abstract class Content : UIModel
    {
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>A control whose value is picked from a list of items.</summary>
    public interface ISelectorModel
    {
        IEnumerable<ISelectorInfoModel> SelectorInfos { get; }

        NIType ValueType { get; set; }

        void ClearSelectorInfos();

        void AddSelectorInfo(ISelectorInfoModel info);

        void RemoveSelectorInfos(IEnumerable<ISelectorInfoModel> infosToRemove);
    }

    public interface IRingSelectorModel : ISelectorModel, NationalInstruments.PanelCommon.SourceModel.INumericModel
    {
    }

    public interface IListBoxSelectorModel : ISelectorModel
    {
    }

    public interface IComboBoxSelectorModel : ISelectorModel
    {
    }

    public interface IDropDownSelectorModel : ISelectorModel
    {
    }

    public interface IEnumSelectorModel : ISelectorModel
    {
    }

    public interface IRadioButtonSelectorModel : ISelectorModel
    {
    }

    /// <summary>A control that takes part in replacing itself with another control.</summary>
    public interface IUIModelReplacementService
    {
    }

    /// <summary>The options of a control replacement.</summary>
    public interface IUIModelReplacementOptions
    {
    }

    // Runtime selector types the generated XAML names (only their types are used).
    public partial class SelectorInfo { }
    public partial class LVSelector { }

    public class ComboBoxSelectorProxy : NationalInstruments.PanelRuntime.ControlReferenceProxy
    {
        public object Value { get; set; }
    }

    public class EnumSelectorProxy : NationalInstruments.PanelRuntime.ControlReferenceProxy
    {
        public object Value { get; set; }

        public int[] DisabledIndexes { get; set; }
    }

    public class ListboxProxy : NationalInstruments.PanelRuntime.ControlReferenceProxy
    {
        public object Value { get; set; }

        public int[] DisabledIndexes { get; set; }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>
    /// One item of a selector, kept as a component of the selector: its value, the value's type
    /// and the text shown for it.
    /// </summary>
    public abstract class SelectorInfoModel : UIModel, ISelectorInfoModel, IXamlGeneratorProvider, IHtmlGeneratorProvider
    {
        public const string ValueName = "Value";
        public const string ValueTypeName = "ValueType";
        public const string DisplayValueName = "DisplayValue";
        public const string DisplayValueOverrideName = "DisplayValueOverride";

        public static readonly PropertySymbol ValueTypeSymbol = ExposePropertySymbol<SelectorInfoModel>(ValueTypeName, NITypes.String);
        public static readonly PropertySymbol ValueSymbol = ExposePropertySymbol<SelectorInfoModel>(ValueName, string.Empty);
        public static readonly PropertySymbol DisplayValueSymbol = ExposePropertySymbol<SelectorInfoModel>(DisplayValueName, string.Empty);
        public static readonly PropertySymbol DisplayValueOverrideSymbol = ExposePropertySymbol<SelectorInfoModel>(DisplayValueOverrideName, null);
        public static readonly PropertySymbol IsEnabledSymbol = ExposePropertySymbol<SelectorInfoModel>("IsEnabled", true);

        /// <summary>Whether the item can be picked.</summary>
        public bool IsEnabled
        {
            get => ImmediateValueOrDefault<bool>(IsEnabledSymbol);
            set => SetOrReplaceImmediateValue(IsEnabledSymbol, value);
        }

        public NIType ValueType
        {
            get => ImmediateValueOrDefault<NIType>(ValueTypeSymbol);
            set => SetOrReplaceImmediateValue(ValueTypeSymbol, value);
        }

        public object Value
        {
            get => ImmediateValueOrDefault<object>(ValueSymbol);
            set => SetOrReplaceImmediateValue(ValueSymbol, value);
        }

        public object DisplayValue
        {
            get => ImmediateValueOrDefault<object>(DisplayValueSymbol);
            set => SetOrReplaceImmediateValue(DisplayValueSymbol, value);
        }

        public object DisplayValueOverride
        {
            get => ImmediateValueOrDefault<object>(DisplayValueOverrideSymbol);
            set => SetOrReplaceImmediateValue(DisplayValueOverrideSymbol, value);
        }

        /// <summary>The item's display value as text (the interface's view of it).</summary>
        string ISelectorInfoModel.DisplayValue
        {
            get => DisplayValue?.ToString();
            set => DisplayValue = value;
        }

        public override XamlGenerationHelper XamlGenerationHelper => new SelectorInfoXamlHelper();

        HtmlGenerator IHtmlGeneratorProvider.HtmlGenerator => new SelectorInfoHtmlGenerator();
    }

    /// <summary>Writes a selector item as a runtime SelectorInfo.</summary>
    public class SelectorInfoXamlHelper : XamlGenerationHelper
    {
        public override Type ControlType => typeof(SelectorInfo);
    }

    /// <summary>Writes a selector item's properties for the web.</summary>
    public class SelectorInfoHtmlGenerator : HtmlGenerator
    {
        /// <summary>An item goes into its selector's JS model as its display value and its value.</summary>
        public override void GenerateAdditionalData(UIModel model, TypelessHtmlElement uiElement, IHtmlGenerationContext context)
        {
            var info = (SelectorInfoModel)model;
            uiElement.AddJsonProperty("displayValue", PropertySerializerValues.Text(info.DisplayValue));
            uiElement.AddJsonProperty("value", info.Value is string text ? text : PropertyGenerationValues.Numeric(info.Value));
        }
    }

    /// <summary>The rules the selectors share for their items.</summary>
    public static partial class SelectorHelpers
    {
        public const string InteractionModeName = "InteractionMode";

        /// <summary>The types an enumeration's values may be stored as.</summary>
        public static readonly IList<NIType> ValidEnumTypes = new[] { NITypes.UInt8, NITypes.UInt16, NITypes.UInt32 };

        /// <summary>The enumeration the selector's items describe: over its value type, one member per item, named by the item's display value, in item order.</summary>
        public static NIType RegenerateEnumType(this ISelectorModel selector)
        {
            var builder = selector.ValueType.GetDataType().DefineEnumeration();
            foreach (var info in selector.SelectorInfos)
            {
                builder.AddMember(info.DisplayValue ?? string.Empty);
            }
            return builder.CreateType();
        }

        /// <summary>The enumeration <paramref name="enumType"/> with its members kept and its values stored as <paramref name="newType"/> (or as its underlying type when it is an enumeration).</summary>
        public static NIType ConvertEnumType(ISelectorModel selector, NIType enumType, NIType newType)
        {
            var builder = newType.GetDataType().DefineEnumeration();
            foreach (var member in enumType.GetMembers())
            {
                builder.AddMember(member.GetName());
            }
            return builder.CreateType();
        }

        /// <summary>Removes from <paramref name="selector"/> the items of <paramref name="infos"/> whose value is above <paramref name="largestValue"/>.</summary>
        public static void RemoveExtraInfoItems(IEnumerable<ISelectorInfoModel> infos, ISelectorModel selector, ulong largestValue)
        {
            var extra = infos.Where(info => Convert.ToUInt64(info.Value, CultureInfo.InvariantCulture) > largestValue).ToList();
            selector.RemoveSelectorInfos(extra);
        }

        /// <summary>
        /// <paramref name="displayValue"/> when no item shows it yet, else it followed by the first
        /// number (1, 2 ...) that makes it unique. Items are compared by their override text when
        /// <paramref name="compareOverrides"/>, else by their display value.
        /// </summary>
        public static string GetNextUniqueDisplayValue(IEnumerable<ISelectorInfoModel> infos, string displayValue, bool compareOverrides)
        {
            var taken = new HashSet<string>(infos.Select(info => compareOverrides ? info.DisplayValueOverride as string : info.DisplayValue).Where(text => text != null));
            string candidate = displayValue;
            for (int suffix = 1; taken.Contains(candidate); suffix++)
            {
                candidate = displayValue + suffix.ToString(CultureInfo.InvariantCulture);
            }
            return candidate;
        }

        /// <summary>
        /// Gives every item of <paramref name="selector"/> the value type <paramref name="valueType"/>,
        /// converting its value; a value that does not convert becomes the type's default.
        /// </summary>
        public static void UpdateSelectorInfosDataType(ISelectorModel selector, NIType valueType)
        {
            var runtimeType = PFTypes.NITypeToRuntimeType(valueType);
            foreach (var info in selector.SelectorInfos.ToList())
            {
                info.ValueType = valueType;
                info.Value = ConvertValue(info.Value, runtimeType);
            }
        }

        /// <summary>Moves the items of <paramref name="source"/> to <paramref name="destination"/>, replacing its own.</summary>
        public static void TransferSelectorInfoComponents(ISelectorModel source, ISelectorModel destination)
        {
            if (destination == null)
            {
                return;
            }
            var infos = source.SelectorInfos.ToList();
            source.RemoveSelectorInfos(infos);
            destination.ClearSelectorInfos();
            foreach (var info in infos)
            {
                destination.AddSelectorInfo(info);
            }
        }

        private static object ConvertValue(object value, Type runtimeType)
        {
            if (runtimeType == null || runtimeType == typeof(object))
            {
                return value;
            }
            try
            {
                return Convert.ChangeType(value, runtimeType, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return runtimeType == typeof(string) ? string.Empty : Activator.CreateInstance(runtimeType);
            }
        }
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The render properties of the selectors' drop-down parts.</summary>
    public static class LVSelectorRenderProperties
    {
        public static readonly RenderProperty DropDownButtonBackgroundImageProperty = new RenderProperty("DropDownButtonBackgroundImage", typeof(LVSelectorRenderProperties));
        public static readonly RenderProperty DropDownPopupBackgroundImageProperty = new RenderProperty("DropDownPopupBackgroundImage", typeof(LVSelectorRenderProperties));
    }

    public enum ListSelectorInteractionMode
    {
        Native,
        Web,
        Typedef,
        RunTime
    }

    public enum DataViewerSelectionMode
    {
        SingleSelection,
        MultipleSelection,
        Single = SingleSelection,
        Multiple = MultipleSelection
    }

    /// <summary>The runtime list box (its members: Controls/ListBoxRuntime.Str.cs).</summary>
    public partial class NIListBox : System.Windows.Controls.ItemsControl
    {
    }

    /// <summary>The runtime combo box: a selector of strings (a WPF control, as LVSelector is).</summary>
    public class ComboBoxSelector : LVSelector { }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A XAML value that names a type through the prefix its namespace gets when the XAML is written;
    /// printed here with each namespace standing for its own prefix.
    /// </summary>
    public sealed class NamespaceQualifiedValue
    {
        private readonly Func<IDictionary<string, string>, string> _format;
        private readonly string[] _namespaces;

        private NamespaceQualifiedValue(Func<IDictionary<string, string>, string> format, string[] namespaces)
        {
            _format = format;
            _namespaces = namespaces;
        }

        public static NamespaceQualifiedValue Create(Func<IDictionary<string, string>, string> format, params string[] namespaces) =>
            new NamespaceQualifiedValue(format, namespaces);

        public string Format(IDictionary<string, string> prefixes) => _format(prefixes);

        public override string ToString() => _format(_namespaces.Distinct().ToDictionary(ns => ns, ns => ns));
    }

    /// <summary>The default value a diagram keeps for a control; none without a diagram.</summary>
    public interface IDefaultValueProvider
    {
        object DefaultValue { get; set; }

        void ResetToDefault();
    }

    public static class SelectorBindableElementExtensions
    {
        /// <summary>Tells the bound data items that the selector's value type changed; there are none without a diagram.</summary>
        public static void UpdateSelectorType(this BindableElement element, PropertySymbol symbol, NIType type)
        {
        }

        public static IDefaultValueProvider GetDefaultValueProvider(this BindableElement element) => null;

        /// <summary>Copies the properties the replacement takes over (those it accepts) from the replaced control.</summary>
        public static void TransferPropertiesForReplace(this UIModel replaced, UIModel replacement, NationalInstruments.Controls.IUIModelReplacementOptions options)
        {
            foreach (var symbol in replaced.SetProperties.Select(pair => pair.Key).ToList())
            {
                var value = replaced.ImmediateValueOrDefault<object>(symbol);
                if (PropertySymbol.GetSymbols(replacement.GetType()).Contains(symbol) &&
                    replacement.ShouldTransferProperty(symbol, new ValueExpression(value), replaced))
                {
                    replacement.SetOrReplaceImmediateValue(symbol, value);
                }
            }
        }

        public static void OnComponentsTransferredForReplace(this UIModel replaced, UIModel replacement)
        {
        }

        /// <summary>Attaches a service to the symbol for elements of <paramref name="ownerType"/>.</summary>
        public static void AttachService(this PropertySymbol symbol, object service, Type ownerType) => symbol.WithService(service, ownerType);
    }

    /// <summary>How JSON values are written (for HTML or for the JS model).</summary>
    public sealed class JsonModelSerializerSettings
    {
        public static readonly JsonModelSerializerSettings HtmlSettings = new JsonModelSerializerSettings();
    }
}

namespace NationalInstruments.SourceModel
{
    public static class PropertySymbolAttributeExtensions
    {
        private static readonly Dictionary<(PropertySymbol, Type), PropertySymbolAttributes> _attributes =
            new Dictionary<(PropertySymbol, Type), PropertySymbolAttributes>();

        /// <summary>On <paramref name="forType"/> and the types derived from it, the symbol loses <paramref name="remove"/> and gains <paramref name="add"/>.</summary>
        public static void OverrideMetadataAttributes(this PropertySymbol symbol, PropertySymbolAttributes remove, PropertySymbolAttributes add, Type forType)
        {
            lock (_attributes)
            {
                _attributes[(symbol, forType)] = (GetAttributes(symbol, forType.BaseType) & ~remove) | add;
            }
        }

        /// <summary>The attributes the symbol has on <paramref name="elementType"/>: those of the nearest type that overrides them.</summary>
        public static PropertySymbolAttributes GetAttributes(this PropertySymbol symbol, Type elementType)
        {
            lock (_attributes)
            {
                for (var type = elementType; type != null; type = type.BaseType)
                {
                    if (_attributes.TryGetValue((symbol, type), out var attributes))
                    {
                        return attributes;
                    }
                }
                return PropertySymbolAttributes.None;
            }
        }
    }
}
