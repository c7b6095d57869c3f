// Stands in for the host's runtime data grid as the editor's view of a data grid model: a WPF
// control showing its rows (the items source), with or without row headers, its rows drawn with
// alternating backgrounds unless told otherwise. Only the editor's view model makes one.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    public partial class LVDataGrid : Control
    {
        /// <summary>The backgrounds the rows alternate through; null draws every row alike.</summary>
        public static readonly DependencyProperty AlternatingRowBackgroundsProperty =
            DependencyProperty.Register(nameof(AlternatingRowBackgrounds), typeof(IList<Brush>), typeof(LVDataGrid));

        public IList<Brush> AlternatingRowBackgrounds
        {
            get => (IList<Brush>)GetValue(AlternatingRowBackgroundsProperty);
            set => SetValue(AlternatingRowBackgroundsProperty, value);
        }

        /// <summary>The rows shown.</summary>
        public IEnumerable ItemsSource { get; set; }

        public Visibility RowHeaderVisibility { get; set; } = Visibility.Visible;
    }
}
