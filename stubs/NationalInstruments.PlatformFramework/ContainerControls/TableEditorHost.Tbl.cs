// Stands in for the host: what the editor side of the tables, the variant control and the refnum
// controls uses from the host. The runtime table (a WPF control here, as nothing that runs without
// WPF loads it), its tabular interface and view; the data type picker's command and parameter; the
// grid line choices; the type assets (glyphs and colours of data types); the literal (number format)
// commands; layout and text factories of the configuration pane; and a few editor helpers. Plain:
// values are stored and passed on, nothing more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel.Controllers
{
    public static class TblNamespaceMarker0
    {
    }
}

namespace NationalInstruments.Controls.ViewModelProperties
{
    public static class TblNamespaceMarker1
    {
    }
}

namespace NationalInstruments.Restricted.CommandStatusPointOfView
{
    public static class TblNamespaceMarker2
    {
    }
}

namespace NationalInstruments.Panel.Immutables
{
    public static class TblNamespaceMarker3
    {
    }
}

namespace NationalInstruments.Design.Internal
{
    public static class TblNamespaceMarker4
    {
    }
}

namespace NationalInstruments.ExecutionFramework.Design
{
    public static class TblNamespaceMarker5
    {
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    /// <summary>What the editor drives on a runtime table (or list box) view.</summary>
    public interface ITabularControl
    {
        bool CanUserSortColumns { get; set; }

        System.Windows.Visibility ColumnHeaderVisibility { get; set; }

        System.Windows.Visibility RowHeaderVisibility { get; set; }

        System.Windows.Visibility HorizontalGridLineVisibility { get; set; }

        System.Windows.Visibility VerticalGridLineVisibility { get; set; }

        double RowHeaderWidth { get; set; }

        double RowHeight { get; set; }

        /// <summary>The first row and column in view.</summary>
        object ViewportIndex { get; set; }

        /// <summary>Raised after each render of the view.</summary>
        event EventHandler RenderCompleted;

        /// <summary>Drops the cells kept for reuse, so that they are made again.</summary>
        void ClearVirtualizationCache();
    }

    /// <summary>The view that lays out a table's cells: it measures the rows.</summary>
    public class TabularView : System.Windows.Controls.Control
    {
        public RowHeightManager RowHeightManager { get; } = new RowHeightManager();
    }

    /// <summary>Keeps the height of a table's rows.</summary>
    public class RowHeightManager
    {
        /// <summary>The height of a row whose height is not set; none until the view measures one.</summary>
        public CellLength DefaultCellLength { get; set; }
    }

    /// <summary>What changed on the table's view: the property and its new value.</summary>
    public class TablePropertyChangedEventArgs : EventArgs
    {
        public TablePropertyChangedEventArgs(System.Windows.DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public System.Windows.DependencyProperty Property { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    /// <summary>The grid that virtualizes a table's cells; its scale follows the editor's zoom.</summary>
    public static class VirtualizedGrid
    {
        public static readonly System.Windows.DependencyProperty ScaleFactorProperty =
            System.Windows.DependencyProperty.RegisterAttached("ScaleFactor", typeof(double), typeof(VirtualizedGrid), new System.Windows.PropertyMetadata(1.0));
    }

    public static partial class TableContextMenuManager
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, object> _attach = new System.Runtime.CompilerServices.ConditionalWeakTable<object, object>();
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, object> _forceShow = new System.Runtime.CompilerServices.ConditionalWeakTable<object, object>();

        /// <summary>Whether the table shows its own context menu.</summary>
        public static void SetAttachContextMenu(object table, bool value) => _attach.AddOrUpdate(table, value);

        public static bool GetAttachContextMenu(object table) => _attach.TryGetValue(table, out var value) && (bool)value;

        /// <summary>Whether the table's context menu options show even where they normally would not (on the editor's canvas).</summary>
        public static void SetForceShowContextMenuOptions(object table, bool value) => _forceShow.AddOrUpdate(table, value);

        public static bool GetForceShowContextMenuOptions(object table) => _forceShow.TryGetValue(table, out var value) && (bool)value;
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>Which grid lines of a table show.</summary>
    [Flags]
    public enum GridLinesVisibilityModes
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        All = Horizontal | Vertical
    }
}

namespace NationalInstruments.DataValues
{
    /// <summary>A value of any data type, with its type.</summary>
    public class NIVariant
    {
        public NIVariant(NIType type, object value)
        {
            Type = type;
            Value = value;
        }

        public NIType Type { get; }

        public object Value { get; }

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime variant control: shows a variant's data and type. Nothing that runs without WPF loads it.</summary>
    public class VariantControl : System.Windows.Controls.TextBox
    {
        public NationalInstruments.DataValues.NIVariant VariantValue { get; set; }

        public bool IsIndicator { get; set; }

        public bool ShowData { get; set; }

        public bool ShowInnerType { get; set; }
    }
}

namespace NationalInstruments.Controls.Shell
{
    /// <summary>A command that acts on the selection, which can be redirected to other view models.</summary>
    public interface ISelectionCommand : ICommandEx
    {
        /// <summary>The same command acting on what <paramref name="transform"/> makes of the selection.</summary>
        ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform);
    }

    /// <summary>A selection command that runs another command on a transformed selection.</summary>
    public sealed class TransformedSelectionCommand : ISelectionCommand
    {
        private readonly ICommandEx _command;
        private readonly Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> _transform;

        public TransformedSelectionCommand(ICommandEx command, Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform)
        {
            _command = command;
            _transform = transform;
        }

        public string UniqueId => _command.UniqueId;

        public string LabelTitle => _command.LabelTitle;

        public bool CanExecute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            _command.CanExecute(parameter, _transform(selection), host, site);

        public void Execute(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site) =>
            _command.Execute(parameter, _transform(selection), host, site);

        public ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform) =>
            new TransformedSelectionCommand(this, transform);
    }

    public partial class ShellRelayCommand : ISelectionCommand
    {
        public ISelectionCommand TransformSelection(Func<IEnumerable<IViewModel>, IEnumerable<IViewModel>> transform) =>
            new TransformedSelectionCommand(this, transform);
    }

    /// <summary>The data type picker's command: a selection command whose parameter says which types it offers.</summary>
    public class DataTypeCommand : ShellSelectionRelayCommand
    {
        public DataTypeCommand(CanExecuteSelectionCommandHandler canExecute)
            : base(null, canExecute)
        {
        }
    }

    /// <summary>The data types a type picker offers.</summary>
    public class DataTypeCommandParameter : CommandParameter
    {
        /// <summary>Which view models of the selection the picker acts on.</summary>
        public Func<IViewModel, bool> SelectionFilter { get; set; }

        public bool ShowAuto { get; set; }

        public bool ShowFixedPoint { get; set; }

        public bool ShowNumericTypes { get; set; }

        public bool ShowOtherTypes { get; set; }

        /// <summary>The types offered besides the numeric ones.</summary>
        public IEnumerable<NIType> CustomOtherTypes { get; set; } = Enumerable.Empty<NIType>();

        public bool AllowBrowseForTypeDefinition { get; set; }
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    public partial class DataViewer
    {
        /// <summary>The brushes the rows take in turn; none = rows are not alternated.</summary>
        public static readonly System.Windows.DependencyProperty AlternatingRowBackgroundsProperty =
            System.Windows.DependencyProperty.Register("AlternatingRowBackgrounds", typeof(IList<System.Windows.Media.Brush>), typeof(DataViewer));

        public IList<System.Windows.Media.Brush> AlternatingRowBackgrounds
        {
            get => (IList<System.Windows.Media.Brush>)GetValue(AlternatingRowBackgroundsProperty);
            set => SetValue(AlternatingRowBackgroundsProperty, value);
        }

        public System.Collections.IList ItemsSource
        {
            get => (System.Collections.IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
    }
}

namespace NationalInstruments.Controls
{
    using NationalInstruments.Controls.Primitives.Tables;

    /// <summary>The runtime table, a WPF control here: its headers, sizes, sort order and cell template, as set.</summary>
    public partial class Table : DataViewer, ITabularControl
    {
        /// <summary>Raised when the user changes a visual property on the table (a header, a size, the sort order).</summary>
        public event EventHandler<TablePropertyChangedEventArgs> VisualPropertyChanged;

        public event EventHandler RenderCompleted;

        public bool IsHeaderEditable { get; set; }

        public IDictionary<int, string> ColumnHeaders { get; set; }

        public IDictionary<int, string> RowHeaders { get; set; }

        public IDictionary<int, DataViewerLength> ColumnWidths { get; set; }

        public IDictionary<int, CellLength> RowHeights { get; set; }

        public IDictionary<int, System.ComponentModel.ListSortDirection> SortedColumns { get; set; }

        public System.Windows.DataTemplate CellTemplate { get; set; }

        public bool CanUserSortColumns { get; set; }

        public System.Windows.Visibility ColumnHeaderVisibility { get; set; }

        public System.Windows.Visibility RowHeaderVisibility { get; set; }

        public System.Windows.Visibility HorizontalGridLineVisibility { get; set; }

        public System.Windows.Visibility VerticalGridLineVisibility { get; set; }

        public double RowHeaderWidth { get; set; }

        public double RowHeight { get; set; }

        public object ViewportIndex { get; set; }

        /// <summary>The table keeps no cells for reuse here, so there is nothing to drop.</summary>
        public void ClearVirtualizationCache()
        {
        }

        protected void OnVisualPropertyChanged(TablePropertyChangedEventArgs args) => VisualPropertyChanged?.Invoke(this, args);

        protected void OnRenderCompleted() => RenderCompleted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The runtime control of a reference (refnum): shows the icon of its reference type.</summary>
    public partial class OpaqueRefnum
    {
        /// <summary>The icon of the reference type; none until set.</summary>
        public object RefnumIcon { get; set; }
    }
}

namespace NationalInstruments.Core
{
    /// <summary>A colour of the platform (ARGB).</summary>
    public struct PlatformColor : IEquatable<PlatformColor>
    {
        public PlatformColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static PlatformColor FromArgb(byte a, byte r, byte g, byte b) => new PlatformColor(a, r, g, b);

        public bool Equals(PlatformColor other) => A == other.A && R == other.R && G == other.G && B == other.B;

        public override bool Equals(object obj) => obj is PlatformColor other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(A, R, G, B);
    }

    /// <summary>A nine-grid image: its description is loaded from a resource.</summary>
    public class NineGridData
    {
        /// <summary>Where the image was loaded from; null before loading.</summary>
        public Uri Source { get; private set; }

        public void LoadImage(Uri source)
        {
            Source = source;
        }
    }

    /// <summary>Finds the parent or child visuals of a visual.</summary>
    public static class VisualTreeWalker
    {
        /// <summary>The first visual below <paramref name="parent"/> (depth first) that is a T; null when none.</summary>
        public static T FindVisualChild<T>(PlatformVisual parent)
            where T : class
        {
            var start = parent?.Visual as System.Windows.DependencyObject;
            if (start == null)
            {
                return null;
            }
            var pending = new Stack<System.Windows.DependencyObject>();
            pending.Push(start);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(current);
                for (int i = count - 1; i >= 0; i--)
                {
                    var child = System.Windows.Media.VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                    {
                        return found;
                    }
                    pending.Push(child);
                }
            }
            return null;
        }
    }

    /// <summary>The state of the keyboard's modifier keys.</summary>
    public static class KeyboardHelpers
    {
        public static bool IsCtrlKeyDown() =>
            (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0;
    }

    public static class QueryResultExtensions
    {
        /// <summary>The services of <paramref name="result"/> followed by those of <paramref name="other"/>.</summary>
        public static QueryResult<T> AppendedWith<T>(this QueryResult<T> result, QueryResult<T> other) =>
            new QueryResult<T>(result.Concat(other));
    }
}

namespace NationalInstruments.Controls
{
    public static partial class NineGridParsing
    {
        /// <summary>The image described at <paramref name="source"/>: a nine-grid loaded from it.</summary>
        public static NationalInstruments.Core.NineGridData LoadToImage(Uri source)
        {
            var image = new NationalInstruments.Core.NineGridData();
            image.LoadImage(source);
            return image;
        }
    }
}

namespace NationalInstruments
{
    public static partial class ResourceHelpers
    {
        /// <summary>The (relative) pack URI of the resource at <paramref name="path"/> in <paramref name="assemblyType"/>'s assembly; null for no type or path.</summary>
        public static Uri MakeResourceUri(Type assemblyType, string path)
        {
            if (assemblyType == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            return new Uri("/" + assemblyType.Assembly.GetName().Name + ";component/" + path.TrimStart('/'), UriKind.Relative);
        }
    }

    /// <summary>Finds localized strings among an assembly's resources.</summary>
    public static class LocalizationHelpers
    {
        /// <summary>The name of the assembly's LocalizedStrings resources ("{assembly}.Resources.LocalizedStrings"); null when the assembly has none.</summary>
        public static string GetValidatedLocalizedStringsResourcesName(Assembly assembly)
        {
            if (assembly == null)
            {
                return null;
            }
            return assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".LocalizedStrings.resources", StringComparison.Ordinal))
                .Select(name => name.Substring(0, name.Length - ".resources".Length))
                .FirstOrDefault();
        }

        /// <summary>The string of <paramref name="key"/> in the named resources; null when there is none.</summary>
        public static string GetLocalizedString(Assembly assembly, string key, string resourcesName)
        {
            if (assembly == null || string.IsNullOrEmpty(resourcesName) || string.IsNullOrEmpty(key))
            {
                return null;
            }
            return new System.Resources.ResourceManager(resourcesName, assembly).GetString(key, System.Globalization.CultureInfo.CurrentUICulture);
        }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>How the names of a data type's fields are written.</summary>
    public enum FieldNameFormat
    {
        Name,
        DisplayName,
        FullPath
    }

    /// <summary>The documentation of a field of a data type: its own, the names along its path, and whether it was inherited.</summary>
    public class FieldDocumentation
    {
        public FieldDocumentation(IDocumentation documentation, IEnumerable<string> fieldNames, bool isInherited)
        {
            Documentation = documentation;
            FieldNames = fieldNames?.ToList() ?? new List<string>();
            IsInherited = isInherited;
        }

        public IDocumentation Documentation { get; }

        public IReadOnlyList<string> FieldNames { get; }

        public bool IsInherited { get; }
    }

    /// <summary>What the editor shows of a data type: its name, glyph and the documentation of its fields.</summary>
    public interface ITypeAssetProvider
    {
        string Name { get; }

        NineGridData GetDiagramGlyph(int dimensionality, double zoomLevel);

        FieldDocumentation GetFieldDocumentation(IEnumerable<string> fieldPath, FieldNameFormat fieldNameFormat);
    }

    /// <summary>
    /// The assets of a data type the editor shows: its glyph (a nine-grid from the resources of
    /// <see cref="ResourceKey"/>'s assembly), its colour, its name, its help and the documentation of its fields.
    /// </summary>
    public class TypeAssetProvider : ITypeAssetProvider
    {
        public TypeAssetProvider(Type resourceKey, string baseResourceName, PlatformColor baseColor, string name)
            : this(resourceKey, null, baseResourceName, baseColor, name)
        {
        }

        public TypeAssetProvider(Type resourceKey, string helpId, string baseResourceName, PlatformColor baseColor, string name)
        {
            ResourceKey = resourceKey;
            HelpId = helpId;
            BaseResourceName = baseResourceName;
            BaseColor = baseColor;
            Name = name;
        }

        public Type ResourceKey { get; }

        public string HelpId { get; }

        public string BaseResourceName { get; }

        public PlatformColor BaseColor { get; }

        public string Name { get; }

        /// <summary>The glyph of the type: the base resource (its name followed by the dimensionality for arrays).</summary>
        public virtual NineGridData GetDiagramGlyph(int dimensionality, double zoomLevel)
        {
            var glyph = new NineGridData();
            var resource = dimensionality > 0 ? BaseResourceName + "_" + dimensionality + "D" : BaseResourceName;
            glyph.LoadImage(NationalInstruments.ResourceHelpers.MakeResourceUri(ResourceKey, resource + ".xml"));
            return glyph;
        }

        /// <summary>The documentation of the field at the end of <paramref name="fieldPath"/>: its name.</summary>
        public virtual FieldDocumentation GetFieldDocumentation(IEnumerable<string> fieldPath, FieldNameFormat fieldNameFormat)
        {
            var names = fieldPath?.ToList() ?? new List<string>();
            return new FieldDocumentation(new Documentation { Name = names.LastOrDefault() }, names, false);
        }
    }

    /// <summary>The stock type assets: the colours of the type families.</summary>
    public static class StockTypeAssets
    {
        public static readonly PlatformColor ReferenceAndPathTypeColor = PlatformColor.FromArgb(0xFF, 0x00, 0x80, 0x80);
    }

    /// <summary>The editor's registry of type assets: the provider registered for each data type, and the glyphs they give.</summary>
    public class StockDiagramUIResources
    {
        private readonly Dictionary<NIType, TypeAssetProvider> _providers = new Dictionary<NIType, TypeAssetProvider>();

        /// <summary>Registers the assets of <paramref name="type"/>.</summary>
        public void RegisterTypeAssets(NIType type, TypeAssetProvider provider) => _providers[type] = provider;

        /// <summary>The assets registered for <paramref name="type"/> (the element type's for arrays); null when none is.</summary>
        public TypeAssetProvider GetTypeAssets(object viewModel, NIType type)
        {
            if (type == null)
            {
                return null;
            }
            if (_providers.TryGetValue(type, out var provider))
            {
                return provider;
            }
            return type.IsArray() ? GetTypeAssets(viewModel, type.GetElementType()) : null;
        }

        /// <summary>The glyph of <paramref name="type"/> at <paramref name="zoomLevel"/>; null when no assets are registered for it.</summary>
        public NineGridData GetDataTypeGlyph(object viewModel, NIType type, double zoomLevel) =>
            GetTypeAssets(viewModel, type)?.GetDiagramGlyph(type.IsArray() ? type.Rank : 0, zoomLevel);
    }
}

namespace NationalInstruments.DataTypes
{
    public static class NITypeClassPropertyExtensions
    {
        /// <summary>The properties of a class type (its fields); none for other types.</summary>
        public static IEnumerable<NIType> GetProperties(this NIType type) =>
            type?.Fields ?? (IEnumerable<NIType>)Enumerable.Empty<NIType>();

        /// <summary>The .NET property a class property stands for; the stand-in's types carry none, so null.</summary>
        public static string GetDotNetClassPropertyAttribute(this NIType type) => null;
    }
}

namespace NationalInstruments.Design
{
    public abstract partial class VisualViewModel
    {
        private readonly List<IUIViewModel> _components = new List<IUIViewModel>();

        /// <summary>Whether the user may resize the control; yes by default.</summary>
        public virtual bool Resizable => true;

        /// <summary>The view models of the components (plots, cells, ...) shown in this view model's view, in the order added.</summary>
        public IReadOnlyList<IUIViewModel> ComponentViewModels => _components;

        /// <summary>A component's view model joins this one.</summary>
        public virtual void AddComponent(IUIViewModel componentViewModel)
        {
            if (componentViewModel != null && !_components.Contains(componentViewModel))
            {
                _components.Add(componentViewModel);
            }
        }

        /// <summary>A component's view model leaves this one.</summary>
        public virtual void RemoveComponent(IUIViewModel componentViewModel)
        {
            _components.Remove(componentViewModel);
        }

        /// <summary>The services of type T attached to this view model.</summary>
        public virtual QueryResult<T> QueryService<T>()
            where T : class => new QueryResult<T>(Services.OfType<T>());
    }
}

namespace NationalInstruments.Controls.Shell
{
    public partial class ShellRelayCommand
    {
        private readonly SelectionCommandHandler _handler;

        /// <summary>A command that runs <paramref name="handler"/> on the selection.</summary>
        public ShellRelayCommand(SelectionCommandHandler handler)
        {
            _handler = handler;
        }
    }
}

namespace NationalInstruments.Shell
{
    using NationalInstruments.Controls.Shell;

    /// <summary>Handlers shared by the document commands.</summary>
    public static class ShellDocumentCommandHelpers
    {
        /// <summary>Does nothing (the handler of a command that only shows something).</summary>
        public static void HandleNoop(ICommandParameter parameter, IEnumerable<IViewModel> selection, ICompositionHost host, DocumentEditSite site)
        {
        }
    }

    /// <summary>Shows a static text (a label) for a command.</summary>
    public class StaticTextFactory : VisualFactory
    {
        public string Text { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.TextBlock { Text = Text };
    }

    /// <summary>What the document's editor shows and what it edits.</summary>
    public class DocumentEditControl
    {
        public DocumentEditControlViewModel ViewModel { get; set; }
    }

    /// <summary>The view model of a document's editor: the information on what it edits.</summary>
    public class DocumentEditControlViewModel
    {
        public object Info { get; set; }
    }

    public partial class DocumentEditSite
    {
        /// <summary>The editor of the document; null when none shows it.</summary>
        public DocumentEditControl EditControl { get; set; }
    }

    /// <summary>Helpers of the shell's commands.</summary>
    public static class ShellCommands
    {
        /// <summary>The edit site the commands of <paramref name="context"/> are shown for.</summary>
        public static DocumentEditSite GetEditSite(ICommandPresentationContext context) => context?.EditSite;
    }
}

namespace NationalInstruments.Design
{
    using NationalInstruments.Controls.Shell;
    using NationalInstruments.Shell;

    /// <summary>The information of an editor that shows a type definition of a control (its static view).</summary>
    public class GTypeControlDefinitionDocumentEditControlInfo
    {
    }

    /// <summary>A view model of a view element (a control) of a panel.</summary>
    public abstract class ViewElementViewModel : VisualViewModel
    {
        protected ViewElementViewModel(Element model)
            : base(model)
        {
        }
    }

    public abstract partial class ElementViewModel : IModelObserver
    {
        /// <summary>The composition host of the editor the view model lives in; null outside an editor.</summary>
        public ICompositionHost Host { get; set; }

        /// <summary>Where the view model registers as an observer of models.</summary>
        public ModelNotificationManager NotificationManager => ModelNotificationManager.Instance;

        /// <summary>An observed model left its document; the view model goes on observing (false).</summary>
        public virtual bool ModelDetached(Element modelElement) => false;
    }

    public abstract partial class VisualViewModel
    {
        /// <summary>The element the view model shows.</summary>
        public VisualModel ViewElement => Model;

        /// <summary>The editor of the document (what the view's bindings to the editor's zoom read).</summary>
        public IEditControl DocumentEditor => EditControl;
    }

    /// <summary>Lays out the visuals of a group in columns.</summary>
    public class NColumnLayoutFactory : VisualFactory
    {
        public IList<System.Windows.Controls.ColumnDefinition> ColumnDefinitions { get; set; } = new List<System.Windows.Controls.ColumnDefinition>();

        protected override PlatformVisual CreateVisual()
        {
            var grid = new System.Windows.Controls.Grid();
            foreach (var column in ColumnDefinitions)
            {
                grid.ColumnDefinitions.Add(column);
            }
            return grid;
        }
    }

    /// <summary>Lays out the two visuals of a group side by side, in proportion.</summary>
    public class TwoProportionalWidthControlsLayoutFactory : VisualFactory
    {
        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.Grid();
    }

    /// <summary>Shows a choice command as a combo box.</summary>
    public class ChoiceComboBoxFactory : VisualFactory
    {
        public SMThickness Margin { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.ComboBox();
    }

    /// <summary>Shows a choice command as toggle buttons, one a choice.</summary>
    public class ChoiceToggleButtonFactory : VisualFactory
    {
        /// <summary>Whether several choices may be on at once.</summary>
        public bool MultipleChoice { get; set; }

        protected override PlatformVisual CreateVisual() => new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
    }

    public static class CommandPresentationContextExtensions
    {
        /// <summary>A group laid out by <paramref name="layoutFactory"/>: its commands are added until the result is disposed.</summary>
        public static IDisposable AddGroup(this ICommandPresentationContext context, ICommandEx groupCommand, ICommandVisualFactory layoutFactory) =>
            context.AddGroup(groupCommand);

        /// <summary>Adds the commands that show or hide a value's data and its type.</summary>
        public static void AddShowDataAndTypeContent(this ICommandPresentationContext context)
        {
            context.Add(ShowDataAndTypeCommands.ShowDataCommand);
            context.Add(ShowDataAndTypeCommands.ShowTypeCommand);
        }
    }

    /// <summary>The commands that show or hide a value's data and its type.</summary>
    public static class ShowDataAndTypeCommands
    {
        public static readonly ICommandEx ShowDataCommand = new ShellRelayCommand { UniqueId = "ShowDataAndType:ShowData", LabelTitle = "ShowData", UIType = "checkBox" };

        public static readonly ICommandEx ShowTypeCommand = new ShellRelayCommand { UniqueId = "ShowDataAndType:ShowType", LabelTitle = "ShowType", UIType = "checkBox" };
    }
}

namespace NationalInstruments.Core
{
    using NationalInstruments.Controls.Shell;

    public static class ObjectValueExtensions
    {
        /// <summary>What <paramref name="selector"/> gives for <paramref name="source"/>; the default when the source is null.</summary>
        public static TResult GetValueOrDefault<T, TResult>(this T source, Func<T, TResult> selector)
            where T : class => source == null ? default(TResult) : selector(source);
    }

    public static class CommandParameterExtensions
    {
        /// <summary>The command presented with <paramref name="parameter"/>.</summary>
        public static ShellCommandInstance SetParameter(this ICommandEx command, ICommandParameter parameter) =>
            new ShellCommandInstance(command, parameter);
    }

    public static partial class CommandHelpers
    {
        /// <summary>A separator shown next to <paramref name="command"/> (before it, or before the short commands).</summary>
        public static ICommandEx CreateAdjacentSeparator(this ICommandEx command, bool showBeforeShortCommands) =>
            new ShellRelayCommand { UniqueId = command.UniqueId + (showBeforeShortCommands ? ":SeparatorBeforeShortCommands" : ":Separator"), UIType = "separator" };
    }

    /// <summary>The type of the elements of lists and arrays.</summary>
    public static class ListHelper
    {
        /// <summary>The element type of an array or typed list; null when it has none.</summary>
        public static Type GetElementType(System.Collections.IEnumerable list)
        {
            if (list == null)
            {
                return null;
            }
            var type = list.GetType();
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.GetInterfaces().Concat(new[] { type })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0])
                .FirstOrDefault();
        }
    }
}

namespace NationalInstruments.MocCommon.Design
{
    using NationalInstruments.Controls.Shell;

    /// <summary>The commands of a numeric literal's format (display format, digits, field width, sign, separators).</summary>
    public static class LiteralCommands
    {
        public static readonly ISelectionCommand SetDisplayFormatCommand = Command("SetDisplayFormat");
        public static readonly ISelectionCommand MinimumFieldWidthCommand = Command("MinimumFieldWidth");
        public static readonly ISelectionCommand AlwaysShowSignCommand = Command("AlwaysShowSign");
        public static readonly ISelectionCommand ThousandsSeparatorCommand = Command("ThousandsSeparator");
        public static readonly ISelectionCommand SetDisplayDigitsCommand = Command("SetDisplayDigits");
        public static readonly ISelectionCommand SetDigitCountCommand = Command("SetDigitCount");
        public static readonly ISelectionCommand SetDigitTypeCommand = Command("SetDigitType");

        private static ISelectionCommand Command(string name) =>
            new ShellSelectionRelayCommand { UniqueId = "NI.LiteralCommands:" + name, LabelTitle = name };
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>A change of one property of an element.</summary>
    public class PropertyTransactionItem : TransactionItem
    {
        public PropertyTransactionItem(Element targetElement, string propertyName, object oldValue, object newValue)
            : base(targetElement, propertyName, oldValue, newValue, null)
        {
        }
    }

    /// <summary>Type definitions of controls; the stand-in's documents have none.</summary>
    public static class TypeDefinitionSupport
    {
        public static bool HasTypeDefinitionDependency(Element element) => false;
    }

    public static partial class ThemeColorOverrideHelper
    {
        /// <summary>Overrides the named theme brushes on <paramref name="element"/> only (a null brush removes the override).</summary>
        public static void UpdateLocalThemeColors(System.Windows.UIElement element, IEnumerable<string> brushNames, System.Windows.Media.SolidColorBrush brush)
        {
            if (!(element is System.Windows.FrameworkElement frameworkElement))
            {
                return;
            }
            foreach (var name in brushNames)
            {
                if (brush == null)
                {
                    frameworkElement.Resources.Remove(name);
                }
                else
                {
                    frameworkElement.Resources[name] = brush;
                }
            }
        }
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    using System.Collections;
    using System.Globalization;

    public sealed partial class DataViewerItemsSourceConverter
    {
        /// <summary>The rows of a table (one list of cells a row) from its value, a one- or two-dimensional array; none for no value.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rows = new List<IList>();
            if (value is Array array)
            {
                if (array.Rank == 2)
                {
                    for (int row = 0; row < array.GetLength(0); row++)
                    {
                        var cells = new List<object>();
                        for (int column = 0; column < array.GetLength(1); column++)
                        {
                            cells.Add(array.GetValue(row, column));
                        }
                        rows.Add(cells);
                    }
                }
                else
                {
                    foreach (var item in array)
                    {
                        rows.Add(new List<object> { item });
                    }
                }
            }
            return rows;
        }

        /// <summary>The value of a table (a two-dimensional array of the cells' type) from its rows; null for no rows.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IList rows) || rows.Count == 0)
            {
                return null;
            }
            var rowLists = rows.Cast<object>().Select(row => (row as IList) ?? new[] { row }).ToList();
            int columns = rowLists.Max(row => row.Count);
            var elementType = parameter as Type
                ?? rowLists.SelectMany(row => row.Cast<object>()).FirstOrDefault(cell => cell != null)?.GetType()
                ?? typeof(object);
            var result = Array.CreateInstance(elementType, rowLists.Count, columns);
            for (int row = 0; row < rowLists.Count; row++)
            {
                for (int column = 0; column < rowLists[row].Count; column++)
                {
                    result.SetValue(rowLists[row][column], row, column);
                }
            }
            return result;
        }
    }
}
