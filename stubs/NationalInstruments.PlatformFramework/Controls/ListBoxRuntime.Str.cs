// Stand-in for the host: the runtime list box as the list box view model uses it (its view): a WPF
// items control holding its selection, selection mode and look, and what a run left on it.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Primitives.Tables;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>A control whose rows can be selected.</summary>
    public interface IRowControl
    {
        /// <summary>The indices of the selected rows.</summary>
        IList<int> SelectedIndices { get; }
    }
}

namespace NationalInstruments.Controls.Primitives.Tables
{
    /// <summary>The place of a cell: its row and its column.</summary>
    public struct TableIndex
    {
        public TableIndex(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }
    }

    public partial class TabularView
    {
        /// <summary>The cell shown at the top left of the view.</summary>
        public TableIndex ViewportIndex { get; private set; }

        /// <summary>Scrolls the view so that the cell is at its top left.</summary>
        public void SetViewportIndex(TableIndex index) => ViewportIndex = index;
    }
}

namespace NationalInstruments.Controls
{
    public partial class NIListBox : IRowControl
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(NIListBox), new PropertyMetadata(-1));

        public static readonly DependencyProperty SelectedIndicesProperty =
            DependencyProperty.Register("SelectedIndices", typeof(IList<int>), typeof(NIListBox), new PropertyMetadata(System.Array.Empty<int>()));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(DataViewerSelectionMode), typeof(NIListBox));

        public static readonly DependencyProperty AllowEmptySelectionProperty =
            DependencyProperty.Register("AllowEmptySelection", typeof(bool), typeof(NIListBox));

        public static readonly DependencyProperty AlternatingRowBackgroundsProperty =
            DependencyProperty.Register("AlternatingRowBackgrounds", typeof(IList<System.Windows.Media.Brush>), typeof(NIListBox));

        public static readonly DependencyProperty DisabledIndexesProperty =
            DependencyProperty.Register("DisabledIndexes", typeof(IList<int>), typeof(NIListBox));

        public static readonly DependencyProperty HorizontalGridLineVisibilityProperty =
            DependencyProperty.Register("HorizontalGridLineVisibility", typeof(Visibility), typeof(NIListBox));

        public static readonly DependencyProperty InteractionModeProperty =
            DependencyProperty.Register("InteractionMode", typeof(ListSelectorInteractionMode), typeof(NIListBox));

        public IList<int> SelectedIndices
        {
            get => (IList<int>)GetValue(SelectedIndicesProperty);
            set => SetValue(SelectedIndicesProperty, value);
        }

        public DataViewerSelectionMode SelectionMode
        {
            get => (DataViewerSelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public bool AllowEmptySelection
        {
            get => (bool)GetValue(AllowEmptySelectionProperty);
            set => SetValue(AllowEmptySelectionProperty, value);
        }

        /// <summary>The brushes the rows take in turn; null shows every row in the control's background.</summary>
        public IList<System.Windows.Media.Brush> AlternatingRowBackgrounds
        {
            get => (IList<System.Windows.Media.Brush>)GetValue(AlternatingRowBackgroundsProperty);
            set => SetValue(AlternatingRowBackgroundsProperty, value);
        }

        public Visibility HorizontalGridLineVisibility
        {
            get => (Visibility)GetValue(HorizontalGridLineVisibilityProperty);
            set => SetValue(HorizontalGridLineVisibilityProperty, value);
        }

        public ListSelectorInteractionMode InteractionMode
        {
            get => (ListSelectorInteractionMode)GetValue(InteractionModeProperty);
            set => SetValue(InteractionModeProperty, value);
        }
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public static partial class RuntimeAttachedProperties
    {
        private static readonly ConditionalWeakTable<object, object> _listBoxItemsRefresh = new ConditionalWeakTable<object, object>();

        /// <summary>Whether a run changed the items of the list box (false when not recorded).</summary>
        public static bool GetNIListBoxItemsRefresh(object listBox) =>
            listBox != null && _listBoxItemsRefresh.TryGetValue(listBox, out var value) && (bool)value;

        public static void SetNIListBoxItemsRefresh(object listBox, bool value) =>
            _listBoxItemsRefresh.AddOrUpdate(listBox, value);
    }
}
