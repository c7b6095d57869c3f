/*
 * Edits a GridLength through a GridLengthData object that serves as the data context of the XAML
 * layout root. Edits in the data raise PropertyChanged, which rebuilds the GridLength and writes
 * it to the dependency property. An outside change to that property reloads the data with the
 * change handler detached, so the reload does not echo back.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/GridLengthEditor.xaml.cs.xml' path='GridLengthEditor/Class/Member[@name="Class"]/docs/*'/>
    [ExcludeFromCodeCoverage]
    public partial class GridLengthEditor : UserControl
    {
        /// <summary>
        /// Created once in the constructor and shared by both sync directions for the control's
        /// lifetime.
        /// </summary>
        private readonly GridLengthData _gridLengthData;

        /// <include file='XMLDoc/GridLengthEditor.xaml.cs.xml' path='GridLengthEditor/Class/Member[@name="Constructor"]/docs/*'/>
        public GridLengthEditor()
        {
            InitializeComponent();
            _gridLengthData = new GridLengthData();
            _gridLengthData.PropertyChanged += OnGridLengthDataPropertyChanged;
            // These three unit types are the only choices offered in the selector.
            _unitSelector.ItemsSource = new List<GridUnitType>
            {
                GridUnitType.Pixel,
                GridUnitType.Star,
                GridUnitType.Auto
            };
            // The XAML bindings under LayoutRoot edit the data object rather than the dependency
            // property.
            LayoutRoot.DataContext = _gridLengthData;
        }

        void OnGridLengthDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each single-field edit writes a complete GridLength, which in turn runs
            // OnGridLengthChanged with the same values.
            GridLength = _gridLengthData.CreateGridLength();
        }

        /// <include file='XMLDoc/GridLengthEditor.xaml.cs.xml' path='GridLengthEditor/Class/Member[@name="GridLength"]/docs/*'/>
        public GridLength GridLength
        {
            get { return (GridLength)GetValue(GridLengthProperty); }
            set { SetValue(GridLengthProperty, value); }
        }

        /// <include file='XMLDoc/GridLengthEditor.xaml.cs.xml' path='GridLengthEditor/Class/Member[@name="GridLengthProperty"]/docs/*'/>
        public static readonly DependencyProperty GridLengthProperty =
            DependencyProperty.Register("GridLength", typeof(GridLength), typeof(GridLengthEditor), new PropertyMetadata((sender,e) => (sender as GridLengthEditor)?.OnGridLengthChanged()));

        private void OnGridLengthChanged()
        {
            // Without detaching, loading 2 Star over 100 Pixel would raise GridUnitType first and
            // write the mixed value 100 Star back into GridLength.
            _gridLengthData.PropertyChanged -= OnGridLengthDataPropertyChanged;
            _gridLengthData.InitializeFromGridLength(GridLength);
            _gridLengthData.PropertyChanged += OnGridLengthDataPropertyChanged;
        }
    }
}
