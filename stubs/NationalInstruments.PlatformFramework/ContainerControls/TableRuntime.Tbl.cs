// Stands in for the host: the runtime controls the table, variant and refnum view models drive.
// The runtime table and its base are WPF controls here (nothing that runs without WPF loads them:
// the table's model needs WPF itself); the tabular interface and view, the table's property change
// arguments, its context menu switches and the converter of its items; the grid line choices; the
// variant value and control; the refnum control's icon. Plain: values are stored, nothing more.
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
    public partial class TabularView : System.Windows.Controls.Control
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

        public static double GetScaleFactor(System.Windows.DependencyObject element) => (double)element.GetValue(ScaleFactorProperty);

        public static void SetScaleFactor(System.Windows.DependencyObject element, double value) => element.SetValue(ScaleFactorProperty, value);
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
