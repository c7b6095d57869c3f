// Stand-in for the host: what the selectors' editor side (the ring, enum and radio button group view
// models) uses from the host: the runtime selector's members, the ring runtime controls, the selector
// item view model base, the data type picker options, the items editor with its check of the items,
// the selector commands, and small helpers. Members store what they are given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.CommonModel;

namespace NationalInstruments
{
    /// <summary>An observable collection that can take many items with one change notification.</summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            var added = items.ToList();
            if (added.Count == 0)
            {
                return;
            }

            foreach (var item in added)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>Runs an action when disposed.</summary>
    public sealed class DisposeAction : IDisposable
    {
        private Action _action;

        public DisposeAction(Action action)
        {
            _action = action;
        }

        public void Dispose()
        {
            var action = _action;
            _action = null;
            action?.Invoke();
        }
    }

    public static class SafeEnumerableExtensions
    {
        /// <summary>The items of <paramref name="items"/> that are of type <typeparamref name="T"/>; none for null.</summary>
        public static IEnumerable<T> ToSafeEnumerable<T>(this IEnumerable items) =>
            items == null ? Enumerable.Empty<T>() : items.OfType<T>();
    }
}

namespace NationalInstruments.DataTypes
{
    public static class NITypeDefaultDataExtensions
    {
        /// <summary>The default value of the type's runtime type (empty text for a string, null for none).</summary>
        public static object CreateDefaultValue(this NIType type)
        {
            var runtimeType = PFTypes.NITypeToRuntimeType(type);
            if (runtimeType == null || runtimeType == typeof(object))
            {
                return null;
            }
            if (runtimeType == typeof(string))
            {
                return string.Empty;
            }
            return runtimeType.IsValueType ? Activator.CreateInstance(runtimeType) : null;
        }
    }
}

namespace NationalInstruments.RuntimeSerialization
{
    /// <summary>Turns the model's text alignment into the platform's.</summary>
    public static class SMTextAlignmentConverter
    {
        public static System.Windows.TextAlignment ToTextAlignment(NationalInstruments.Core.SMTextAlignment alignment) =>
            (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), alignment.ToString());
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The value of a runtime control changed.</summary>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }

        /// <summary>Where the change came from.</summary>
        public PropertyChangeSource Source { get; set; }
    }

    /// <summary>One item of a runtime selector: its value and the text shown for it.</summary>
    public partial class SelectorInfo
    {
        public object Value { get; set; }

        public object DisplayValue { get; set; }

        /// <summary>The text shown instead of the display value (a radio button's caption); null when none.</summary>
        public object DisplayValueOverride { get; set; }

        public bool IsEnabled { get; set; } = true;
    }

    /// <summary>
    /// The runtime selector: its items, value and behaviour. It is a WPF control, as the editor's
    /// selector view models show it; a model that names it by type in its XAML needs WPF there.
    /// </summary>
    public partial class LVSelector : System.Windows.Controls.Control
    {
        /// <summary>The property holding the indexes of the disabled items.</summary>
        public static readonly RuntimeAttachedProperty DisabledIndexesProperty = new RuntimeAttachedProperty("DisabledIndexes");

        private readonly Dictionary<RuntimeAttachedProperty, object> _values = new Dictionary<RuntimeAttachedProperty, object>();
        private object _value;

        public IEnumerable<SelectorInfo> SelectorInfoItemsSource { get; set; }

        public bool AllowUndefinedValueEntry { get; set; }

        public bool IsTypeAheadEnabled { get; set; }

        public SelectorVisualMode VisualMode { get; set; }

        public SelectorInteractionModes InteractionMode { get; set; }

        public object Value
        {
            get => _value;
            set
            {
                var oldValue = _value;
                _value = value;
                if (!Equals(oldValue, value))
                {
                    ValueChanged?.Invoke(this, new ValueChangedEventArgs<object>(oldValue, value));
                }
            }
        }

        public event EventHandler<ValueChangedEventArgs<object>> ValueChanged;

        public void SetValue(RuntimeAttachedProperty property, object value) => _values[property] = value;

        public object GetValue(RuntimeAttachedProperty property) => _values.TryGetValue(property, out var value) ? value : null;

        /// <summary>Drops the local value of <paramref name="property"/>.</summary>
        public void ClearValue(RuntimeAttachedProperty property) => _values.Remove(property);
    }

    /// <summary>The runtime ring: a selector of numbers, with unlabeled values shown through a numeric template.</summary>
    public class RingSelector<T> : LVSelector
        where T : struct, IComparable<T>, IConvertible, IFormattable
    {
        public Range<T> Range { get; set; } = NationalInstruments.Range.Create(default(T), default(T));

        public string ValueFormatter { get; set; }

        public double NumericValueWidth { get; set; }

        /// <summary>The data template (a WPF DataTemplate) that shows unlabeled numeric values.</summary>
        public object NumericValueTemplate { get; set; }
    }

    public class RingSelectorUInt8 : RingSelector<byte> { }
    public class RingSelectorInt8 : RingSelector<sbyte> { }
    public class RingSelectorInt16 : RingSelector<short> { }
    public class RingSelectorUInt16 : RingSelector<ushort> { }
    public class RingSelectorInt32 : RingSelector<int> { }
    public class RingSelectorUInt32 : RingSelector<uint> { }
    public class RingSelectorInt64 : RingSelector<long> { }
    public class RingSelectorUInt64 : RingSelector<ulong> { }
    public class RingSelectorSingle : RingSelector<float> { }
    public class RingSelectorDouble : RingSelector<double> { }

    /// <summary>Resolves the colours of the runtime controls' look (its namespace qualifies ViewAppearance).</summary>
    public class ColorTableColorResolver
    {
    }

    /// <summary>Scales a selector's font size for the numeric text shown inside it.</summary>
    public class NumericValueFontSizeConverter
    {
    }

    public static partial class ViewAppearance
    {
        private static readonly ConditionalWeakTable<object, object> _renderIndicator = new ConditionalWeakTable<object, object>();

        /// <summary>Whether <paramref name="element"/> renders its indicator whatever its interaction mode.</summary>
        public static void SetRenderIndicator(object element, bool value)
        {
            _renderIndicator.AddOrUpdate(element, value);
        }

        public static bool GetRenderIndicator(object element) =>
            _renderIndicator.TryGetValue(element, out var value) && (bool)value;
    }

    /// <summary>The base view model of a selector item: its view is a runtime <see cref="SelectorInfo"/> showing the item's value and text.</summary>
    public abstract class SelectorInfoViewModel : NationalInstruments.Design.ElementViewModel
    {
        protected SelectorInfoViewModel(Element model)
            : base(model)
        {
        }

        public override object CreateView() => new SelectorInfo();

        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            if (ProxiedElement is SelectorInfo info)
            {
                switch (identifier.Name)
                {
                    case "Value":
                        info.Value = value;
                        break;
                    case "DisplayValue":
                        info.DisplayValue = value?.ToString();
                        break;
                }
            }
        }
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public static partial class RuntimeAttachedProperties
    {
        private static readonly ConditionalWeakTable<object, object> _itemsAndValuesRefresh = new ConditionalWeakTable<object, object>();

        /// <summary>Whether the running selector's items and values changed, so that the editor takes them over.</summary>
        public static bool GetLVSelectorsItemsAndValuesRefresh(object selector) =>
            _itemsAndValuesRefresh.TryGetValue(selector, out var value) && (bool)value;

        public static void SetLVSelectorsItemsAndValuesRefresh(object selector, bool value) =>
            _itemsAndValuesRefresh.AddOrUpdate(selector, value);
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>Tags a transaction that reorders selector items.</summary>
    public sealed class SelectorInfoReorderTag
    {
    }
}

namespace NationalInstruments.Design
{
    /// <summary>One entry of the data type picker: a data type, or "follow the diagram".</summary>
    public abstract class DataTypeOption
    {
        protected DataTypeOption(NIType dataType)
        {
            DataType = dataType;
        }

        public NIType DataType { get; }

        /// <summary>Whether <paramref name="type"/> is the option's type.</summary>
        public virtual bool IsCompatibleType(NIType type) => DataType == type;
    }

    /// <summary>A picker entry for one NI type.</summary>
    public class NITypeDataTypeOption : DataTypeOption
    {
        public NITypeDataTypeOption(NIType dataType)
            : base(dataType)
        {
        }
    }

    /// <summary>The picker entry "adapt to the type on the diagram".</summary>
    public class AutoDataTypeOption : DataTypeOption
    {
        public AutoDataTypeOption()
            : base(NIType.Unset)
        {
        }

        public override bool IsCompatibleType(NIType type) => false;
    }

    /// <summary>An editor of a control's data type through the type picker.</summary>
    public interface IDataTypeComboEditor
    {
        NIType SelectedDataType { get; }

        IEnumerable<DataTypeOption> RegisteredOptions { get; set; }

        DataTypeOption SelectedDataOption { get; }

        void SetDataType(DataTypeOption dataTypeOption);

        PropertyTypeCompatibility IsCompatibleOption(DataTypeOption dataTypeOption);

        Terminal TerminalToConfigure { get; }

        IViewModel ViewModel { get; }
    }

    /// <summary>An editor of a control's data type through the type gallery.</summary>
    public interface IDataTypeGalleryEditor
    {
        NIType SelectedDataType { get; }

        IEnumerable<DataTypeOption> RegisteredOptions { get; set; }

        DataTypeOption SelectedDataOption { get; }

        void SetDataType(DataTypeOption dataTypeOption);

        PropertyTypeCompatibility IsCompatibleOption(DataTypeOption dataTypeOption);

        Terminal TerminalToConfigure { get; }

        IViewModel ViewModel { get; }
    }

    /// <summary>Helps context menus show the control's configuration commands.</summary>
    public static class ContextMenuCommandsHelper
    {
        /// <summary>Configuration commands show for a view model in an editor.</summary>
        public static bool CanShowControlConfigurationCommands(IViewModel viewModel, CreateContextMenuRoutedEventArgs args) =>
            viewModel != null && args != null;

        /// <summary>Adds a type picker for <paramref name="command"/> to the context menu.</summary>
        public static void AddContextMenuTypePicker(this CreateContextMenuRoutedEventArgs args, NationalInstruments.Controls.Shell.ICommandEx command, IEditSite site)
        {
            args.Commands.Add(command);
        }
    }

}

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>A view model whose items the selector items editor edits.</summary>
    public interface ISelectorEditItemsViewModel
    {
    }
}

namespace NationalInstruments
{
    public static class CountExtensions
    {
        /// <summary>Whether <paramref name="items"/> holds exactly <paramref name="count"/> items.</summary>
        public static bool HasExactly<T>(this IEnumerable<T> items, int count) => items.Take(count + 1).Count() == count;
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>How a component moved between owners.</summary>
    public enum OwnerComponentChangeType
    {
        Add,
        Remove,
        Reorder,
        Insert = Add
    }

    /// <summary>A change of a component's owner or of its place among its owner's components.</summary>
    public class OwnerComponentTransactionItem : TransactionItem
    {
        public OwnerComponentTransactionItem(Element component, OwnerComponentChangeType changeType, Element oldOwner, Element newOwner, int oldComponentIndex, int newComponentIndex)
            : base(component, "Owner", oldOwner, newOwner, null)
        {
            ChangeType = changeType;
            OldOwner = oldOwner;
            NewOwner = newOwner;
            OldComponentIndex = oldComponentIndex;
            NewComponentIndex = newComponentIndex;
        }

        public OwnerComponentChangeType ChangeType { get; }

        public Element OldOwner { get; }

        public Element NewOwner { get; }

        public int OldComponentIndex { get; }

        public int NewComponentIndex { get; }
    }

    public static class SelectorBindingExtensions
    {
        private static readonly ConditionalWeakTable<Element, HashSet<PropertySymbol>> _adaptToDiagramType = new ConditionalWeakTable<Element, HashSet<PropertySymbol>>();
        private static readonly ConditionalWeakTable<Element, object> _adaptToDiagramTypeOnRoot = new ConditionalWeakTable<Element, object>();

        /// <summary>Whether the element's <paramref name="property"/> takes its type from the diagram.</summary>
        public static bool GetAdaptToDiagramType(this BindableElement bindable, PropertySymbol property) =>
            _adaptToDiagramTypeOnRoot.TryGetValue(bindable.Element, out var onRoot) && (bool)onRoot;

        /// <summary>Sets whether the element's bound property takes its type from the diagram.</summary>
        public static void SetAdaptToDiagramTypeOnRoot(this BindableElement bindable, bool adapt) =>
            _adaptToDiagramTypeOnRoot.AddOrUpdate(bindable.Element, adapt);

        /// <summary>Whether the element's default property is bound on a diagram; there is no diagram here.</summary>
        public static bool HasDefaultPropertyBinding(this BindableElement bindable) => false;

        /// <summary>Whether the element depends on a type definition; there are none here.</summary>
        public static bool HasTypeDefinitionDependency(this UIModel model) => false;
    }
}

namespace NationalInstruments.Design
{
    public static class SelectorCommandPresentationExtensions
    {
        /// <summary>Adds the type picker of <paramref name="command"/>.</summary>
        public static void AddTypePicker(this ICommandPresentationContext context, NationalInstruments.Controls.Shell.ICommandEx command) => context.Add(command);

        /// <summary>Adds the type picker of <paramref name="command"/> to the drop-down header.</summary>
        public static void AddDropDownHeaderTypePicker(this ICommandPresentationContext context, NationalInstruments.Controls.Shell.ICommandEx command) => context.Add(command);

        /// <summary>Adds the display digits command of numeric content.</summary>
        public static void AddDisplayDigitsContent(this ICommandPresentationContext context) => context.Add(NationalInstruments.PanelCommon.Design.LVSelectorCommands.DisplayDigitsCommand);

        /// <summary>The command with <paramref name="weight"/> as its weight (its place among its neighbours).</summary>
        public static NationalInstruments.Controls.Shell.ICommandEx SetWeight(this NationalInstruments.Controls.Shell.ICommandEx command, double weight)
        {
            if (command is NationalInstruments.Controls.Shell.ShellRelayCommand relayCommand)
            {
                relayCommand.Weight = weight;
            }
            return command;
        }
    }
}

namespace NationalInstruments.PanelCommon.Design
{
    using NationalInstruments.Controls.Shell;

    /// <summary>The selectors' commands.</summary>
    public static partial class LVSelectorCommands
    {
        public static readonly ICommandEx RingSelectorDataTypeCommand = new ShellRelayCommand { UniqueId = "LVSelector:RingSelectorDataType", LabelTitle = "DataType" };
        public static readonly ISelectionCommand AllowUndefinedValuesCommand = new ShellRelayCommand { UniqueId = "LVSelector:AllowUndefinedValues", LabelTitle = "AllowUndefinedValues" };
        public static readonly ICommandEx UnlabeledValuesSubgroupCommand = new ShellRelayCommand { UniqueId = "LVSelector:UnlabeledValuesSubgroup", LabelTitle = "UnlabeledValues" };
        public static readonly ICommandEx NumericValueWidthCommand = new ShellRelayCommand { UniqueId = "LVSelector:NumericValueWidth", LabelTitle = "NumericValueWidth" };
        public static readonly ICommandEx DisplayDigitsCommand = new ShellRelayCommand { UniqueId = "LVSelector:DisplayDigits", LabelTitle = "DisplayDigits" };
        public static readonly ICommandEx SelectedRadioButtonBackgroundCommand = new ShellRelayCommand { UniqueId = "LVSelector:SelectedRadioButtonBackground", LabelTitle = "SelectedRadioButtonBackground" };
        public static readonly ICommandEx UnselectedRadioButtonBackgroundCommand = new ShellRelayCommand { UniqueId = "LVSelector:UnselectedRadioButtonBackground", LabelTitle = "UnselectedRadioButtonBackground" };
        public static readonly ICommandEx ShowBackgroundCommand = new ShellRelayCommand { UniqueId = "LVSelector:ShowBackground", LabelTitle = "ShowBackground" };
        public static readonly ICommandEx WrapRadioButtonTextCommand = new ShellRelayCommand { UniqueId = "LVSelector:WrapRadioButtonText", LabelTitle = "WrapRadioButtonText" };
        public static readonly ICommandEx SetRadioButtonOrientationCommand = new ShellRelayCommand { UniqueId = "LVSelector:SetRadioButtonOrientation", LabelTitle = "Orientation" };
    }

    /// <summary>The command that opens the selector items editor.</summary>
    public static class EditItemsCommands
    {
        public static readonly ICommandEx EditSelectorItemsCommand = new ShellRelayCommand { UniqueId = "EditItems:EditSelectorItems", LabelTitle = "EditItems" };
    }

    /// <summary>Makes the selector items editor (a grid of the items) for the configuration pane.</summary>
    public partial class SelectorItemsEditorVisualFactory : VisualFactory
    {
        public bool ShowDeleteColumn { get; set; }

        public bool ShowReorderColumn { get; set; }

        /// <summary>Whether the editor shows the items' override texts (a radio button's caption).</summary>
        public bool ShowDisplayValueOverrideColumns { get; set; }

        /// <summary>Whether the editor shows the items' display texts.</summary>
        public bool ShowDisplayColumns { get; set; } = true;

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.DataGrid();
    }

    /// <summary>An item of a selector as the items editor holds it.</summary>
    public class SelectorInfoDataModel
    {
        public SelectorInfoDataModel(object displayValue, object displayValueOverride, object value, bool isEnabled)
        {
            DisplayValue = displayValue;
            DisplayValueOverride = displayValueOverride;
            Value = value;
            IsEnabled = isEnabled;
        }

        public object DisplayValue { get; }

        public object DisplayValueOverride { get; }

        public object Value { get; }

        public bool IsEnabled { get; }
    }

    /// <summary>What is wrong with a selector's items.</summary>
    [Flags]
    public enum SelectorInfoError
    {
        NoError = 0,

        /// <summary>An item's override text is empty or another item's.</summary>
        IllegalOverride = 1,

        /// <summary>The items don't fit the selector's data type.</summary>
        InvalidFiniteDataType = 2
    }

    /// <summary>The result of a check of a selector's items.</summary>
    public class DataModelErrorInfo
    {
        public DataModelErrorInfo(SelectorInfoError error)
        {
            Error = error;
        }

        public SelectorInfoError Error { get; }
    }

    /// <summary>Checks the items of a selector as the items editor holds them.</summary>
    public static class SelectorInfoValidator
    {
        public static readonly DataModelErrorInfo NoError = new DataModelErrorInfo(SelectorInfoError.NoError);

        /// <summary>An illegal override when an item's override text is empty or another item's; no error otherwise.</summary>
        public static DataModelErrorInfo ValidateDataCore(NationalInstruments.Controls.ISelectorModel selector, NationalInstruments.FuseControls.ISelectorNumericOperations operations, IList<SelectorInfoDataModel> items)
        {
            var overrides = items.Select(item => item.DisplayValueOverride as string).ToList();
            return overrides.Any(string.IsNullOrEmpty) || overrides.Distinct().Count() != overrides.Count
                ? new DataModelErrorInfo(SelectorInfoError.IllegalOverride)
                : NoError;
        }
    }
}

namespace NationalInstruments.Design
{
}
