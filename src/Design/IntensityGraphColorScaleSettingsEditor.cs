/*
 * Implements a dialog that edits an intensity graph's color scale: its range, its end colors, its
 * visibility flags, its auto-scale mode and its interior color markers. The constructor builds a
 * ColorScaleViewModel from the model and works on its proxied ColorScaleDouble. One Slider per
 * marker sits in MarkerPanel, and each Slider is bound to a ColorScaleMarkerDataModel that reads
 * and writes the marker at its index. Changes to the marker collection or the range resync the
 * sliders and the gradient brush. Markers reach the model only when OK writes them back, whereas
 * colors, visibility and auto-scale are written to the model at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Controls.Data;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using SMLinearGradientBrush = NationalInstruments.Core.SMLinearGradientBrush;
using Image = NationalInstruments.Controls.Runtime.Image;
using Color = System.Windows.Media.Color;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Interaction logic for IntensityGraphColorScaleSettingsEditor.xaml
    /// </summary>
    public partial class IntensityGraphColorScaleSettingsEditor : BaseWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Mapper of the proxied scale. It holds the range and the inversion flag, and it converts
        /// marker values to gradient offsets.
        /// </summary>
        private readonly IRangeDataMapper<double> _colorScaleDataMapper;
        private readonly ColorScaleModel _scaleModel;
        private readonly ColorScaleDouble _colorScale;
        private readonly ColorScaleViewModel _colorScaleViewModel;
        /// <summary>
        /// Last marker view known to be selected. GetSelectedMarkerView refreshes it, and the
        /// delete handler reads it.
        /// </summary>
        private Slider _selectedMarkerView;

        public IntensityGraphColorScaleSettingsEditor(ColorScaleModel model)
        {
            // This is a static event, so OnClosed must unsubscribe or the closed window stays
            // referenced.
            ColorScaleMarkerPointer.MaximumHeightChanged += OnColorScaleMarkerPointerMaximumHeightChanged;
            _scaleModel = model;
            _colorScaleViewModel = new ColorScaleViewModel(_scaleModel);
            _colorScaleViewModel.EnsureViewCreated();
            _colorScaleViewModel.Detach();
            _colorScale = (ColorScaleDouble)_colorScaleViewModel.ProxiedElement;
            _colorScaleDataMapper = _colorScale.GetDataMapper().UnwrapTo<IRangeDataMapper<double>>();
            DataContext = this;

            // The brush must exist before InitializeComponent so the XAML binding to
            // ColorScaleBrush finds it. ColorScaleBrush raises no change notice, so later updates
            // mutate this same instance.
            UpdateColorScaleBrush();
            InitializeComponent();

            _highColorPickerButton.Loaded += ColorPickerButtonOnLoaded;
            _lowColorPickerButton.Loaded += ColorPickerButtonOnLoaded;
            _colorPickerButton.Loaded += ColorPickerButtonOnLoaded;
            _addMarkerButton.Click += AddMarker;
            _deleteMarkerButton.Click += OnDeleteMarkerClicked;
            // MarkerPanel exists only after InitializeComponent, so the sliders can be built only
            // from here on.
            ResetMarkers();

            if (model.CanInvert)
            {
                _isInvertedCheckBox.Click += OnIsInvertedCheckBoxClicked;
            }
            else
            {
                _isInvertedCheckBox.Visibility = Visibility.Collapsed;
            }

            // Subscribed after the initial ResetMarkers, so from now on marker and range changes
            // keep the views in sync.
            _colorScale.Markers.CollectionChanged += OnMarkersCollectionChanged;
            _colorScale.RangeChanged += OnColorScaleRangeChanged;
        }

        private void OnIsInvertedCheckBoxClicked(object sender, RoutedEventArgs e)
        {
            // Inversion is applied to the mapper, not to _scaleModel.IsInverted.
            _colorScaleDataMapper.IsInverted = _isInvertedCheckBox.IsChecked.Value;
            //reversing direction toggles thumb visibility so must reset thumb visibility
            var markerPointerChildren = MarkerPanel.Children;
            var colorMapMarkers = _colorScale.Markers;
            // The views are rebuilt as new Sliders rather than reused, so each fresh data model
            // sets IsDirectionReversed from the updated mapper.
            markerPointerChildren.Clear();
            for (int markerIndex = 0; markerIndex < colorMapMarkers.Count; markerIndex++)
            {
                var marker = new Slider();
                markerPointerChildren.Add(marker);
                UpdateMarkerView(marker, markerIndex);
            }

            // Offsets come from the mapper, so the gradient must be redrawn after inversion.
            UpdateColorScaleBrush();
        }

        /// <summary>
        /// Shared by the high, low and selected-marker color pickers.
        /// </summary>
        private void ColorPickerButtonOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var colorPickerButton = (ShellColorBox)sender;
            if (colorPickerButton != null)
            {
                if (colorPickerButton == _colorPickerButton)
                {
                    colorPickerButton.BrushChanged += OnSelectedMarkerColorChanged;
                }
                else
                {
                    // High and low pickers are seeded with the scale's current colors before their
                    // change handler is attached, so this seeding does not write back to the
                    // model.
                    colorPickerButton.Brush = colorPickerButton == _highColorPickerButton
                        ? new SolidColorBrush(_colorScale.HighColor)
                        : new SolidColorBrush(_colorScale.LowColor);
                    // Anything that is not the high picker is treated as the low picker.
                    colorPickerButton.BrushChanged += ColorPickerOnSelectedColorChanged;
                }

                //Overcome the issue with the CommandButtons in the Shell layout by making the label vertically ysnced.
                if (colorPickerButton.Template.FindName("PART_Label", colorPickerButton) is TextBlock label)
                {
                    label.VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }

        private void ColorPickerOnSelectedColorChanged(object sender, EventArgs eventArgs)
        {
            var colorPickerButton = (ShellColorBox)sender;

            if (colorPickerButton == _highColorPickerButton)
            {
                // Writes to the model immediately; this does not wait for OK.
                _scaleModel.HighColor = (SMColor)colorPickerButton.Color;
            }
            else
            {
                _scaleModel.LowColor = (SMColor)colorPickerButton.Color;
            }
        }

        #region Properties

        /// <summary>
        /// Insets the bar by half the largest marker pointer at each end. For example, a
        /// MaximumHeight of 12 gives margins of 6 at the top and the bottom.
        /// </summary>
        public Thickness ColorScaleMargin
        {
            get
            {
                var markerHeight = ColorScaleMarkerPointer.MaximumHeight/2.0;
                return new Thickness(0.0, markerHeight, 0.0, markerHeight);
            }
        }

        public LinearGradientBrush ColorScaleBrush { get; private set; }

        /// <summary>
        /// The getters read the scale's range, and the setters replace the mapper's range while
        /// keeping the other end unchanged.
        /// </summary>
        public double Minimum
        {
            get
            {
                return _colorScale.Range.Minimum;
            }
            set
            {
                _colorScaleDataMapper.Range = new Range<double>(value, Maximum);
            }
        }

        public double Maximum
        {
            get
            {
                return _colorScale.Range.Maximum;
            }
            set
            {
                _colorScaleDataMapper.Range = new Range<double>(Minimum, value);
            }
        }

        /// <summary>
        /// The command objects are static, so every editor instance shares them.
        /// </summary>
        private static readonly ShellSelectionRelayCommand _visibleCommand = new ShellSelectionRelayCommand(null)
        {
            LabelTitle = LocalizedStrings.IntensityGraphColorScaleSettingsEditor_VisibleCommandName
        };

        public ICommandEx VisibleCommand
        {
            get { return _visibleCommand; }
        }

        public bool Visible
        {
            get { return _scaleModel.Visibility == SMVisibility.Visible; }
            // False always maps to Collapsed, never Hidden; the getter is true only for Visible.
            set { _scaleModel.Visibility = value ? SMVisibility.Visible : SMVisibility.Collapsed; }
        }

        private static readonly ShellSelectionRelayCommand _labelVisibleCommand = new ShellSelectionRelayCommand(null)
        {
            LabelTitle = LocalizedStrings.IntensityGraphColorScaleSettingsEditor_LabelVisibleCommandName
        };

        public ICommandEx LabelVisibleCommand
        {
            get { return _labelVisibleCommand; }
        }

        public bool LabelVisible
        {
            get { return _scaleModel.LabelVisibility == SMVisibility.Visible; }
            set { _scaleModel.LabelVisibility = value ? SMVisibility.Visible : SMVisibility.Collapsed; }
        }

        private static readonly ShellSelectionRelayCommand _autoScaleCommand = new ShellSelectionRelayCommand(null)
            {
                LabelTitle = LocalizedStrings.IntensityGraphColorScaleSettingsEditor_AutoScaleCommandName
            };

        /// <summary>
        /// The four auto-scale modes offered in the dialog, in display order.
        /// </summary>
        private static readonly ChoiceCommandParameterChoice[] _supportedAutoScaleChoices = new[]
            {
                new ChoiceCommandParameterChoice(RangeAdjuster.None, null, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitNoneName),
                new ChoiceCommandParameterChoice(RangeAdjuster.FitExactly, null, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitExactlyName),
                new ChoiceCommandParameterChoice(RangeAdjuster.FitLoosely, null, LocalizedStrings.GraphCommands_SetAxisAutoScaleFitLooselyName),
                new ChoiceCommandParameterChoice(RangeAdjuster.GrowLoosely, null, LocalizedStrings.GraphCommands_SetAxisAutoScaleGrowOnlyName)
            };

        public ICommandEx AutoScaleCommand
        {
            get { return _autoScaleCommand; }
        }

        public IEnumerable<ChoiceCommandParameterChoice> AutoScaleChoices
        {
            get { return _supportedAutoScaleChoices; }
        }

        public ChoiceCommandParameterChoice AutoScale
        {
            get
            {
                // Throws if the model's adjuster is not one of the four listed choices.
                return AutoScaleChoices.First(m => Equals(m.Value, _scaleModel.Adjuster));
            }
            set
            {
                // The choice's boxed Value is cast back to RangeAdjuster.
                _scaleModel.Adjuster = (RangeAdjuster)value.Value;
            }
        }

        private static readonly ShellSelectionRelayCommand _isInvertedCommand = new ShellSelectionRelayCommand(null)
            {
                LabelTitle = LocalizedStrings.IntensityGraphColorScaleSettingsEditor_IsInvertedCommandName
            };

        public ICommandEx IsInvertedCommand
        {
            get { return _isInvertedCommand; }
        }

        public bool IsInverted
        {

            get { return _scaleModel.IsInverted; }
            set
            {
                // Writes the model flag only; the checkbox handler acts on the mapper instead.
                _scaleModel.IsInverted = value;
            }
        }

        public ICommandEx DeleteMarkerCommand
        {
            get
            {
                return GraphScaleCommands.ColorScaleDeleteMarkerCommand;
            }
        }

        public ICommandEx AddMarkerCommand
        {
            get
            {
                return GraphScaleCommands.ColorScaleAddMarkerCommand;
            }
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when the specified property has been changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            // Does nothing when no one is listening.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            ColorScaleMarkerPointer.MaximumHeightChanged -= OnColorScaleMarkerPointerMaximumHeightChanged;
        }
        private void OnOKButtonClicked(object sender, RoutedEventArgs e)
        {
            // Markers are sorted by value and saved as gradient stops whose offsets are in data
            // units, replacing the model's marker brush in one assignment.
            var colorScaleMarkers = this.GetOrderedMarkers().Select(m => new SMGradientStop((SMColor)m.Color, (double)m.Value));
            _scaleModel.Markers = new SMLinearGradientBrush(colorScaleMarkers);

            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            // Closes without writing markers back.
            DialogResult = false;
            Close();
        }
        /// <summary>
        /// A new range changes every slider's bounds and which markers sit at the ends, so all
        /// views are rebuilt.
        /// </summary>
        private void OnColorScaleRangeChanged(object sender, EventArgs e)
        {
            ResetMarkers();
        }

        private void OnColorScaleMarkerPointerMaximumHeightChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("ColorScaleMargin");
        }

        private void OnMarkersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Replace leaves the count and indices unchanged, so only the gradient needs
            // redrawing. Adds and removes shift indices, so the views are resynced.
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                UpdateColorScaleBrush();
            }
            else
            {
                ResetMarkers();
            }
            // Minimum and Maximum are re-announced because editing an end marker can move the
            // range.
            NotifyPropertyChanged("Minimum");
            NotifyPropertyChanged("Maximum");
        }

        private void AddMarker(object sender, EventArgs e)
        {
            // The new marker gets a random opaque color.
            var random = new Random();
            var bytes = new byte[3];
            random.NextBytes(bytes);
            var markerColor = Color.FromArgb(255, bytes[0], bytes[1], bytes[2]);

            // Finds the widest gap between neighbouring markers by value. It reads indices 0 and
            // 1, so at least two markers must exist. Example: values 0, 10, 30 and 35 give gaps of
            // 10, 20 and 5, so largestGap becomes 2 and the new marker lands at (30 + 10) / 2 =
            // 20.
            var largestGap = 1;
            // Snapshot taken before the Add below changes the collection.
            var orderedMarkers = GetOrderedMarkers().ToList();
            for (var i = 2; i < orderedMarkers.Count; i++)
            {
                var gap = (double)orderedMarkers[largestGap].Value - (double)orderedMarkers[largestGap - 1].Value;
                if ((double)orderedMarkers[i].Value - (double)orderedMarkers[i - 1].Value > gap)
                {
                    largestGap = i;
                }
            }

            var markerValue = ((double)orderedMarkers[largestGap].Value + (double)orderedMarkers[largestGap - 1].Value)/2;
            var marker = new ColorScaleMarker(markerValue, markerColor);

            // The collection-changed handler runs ResetMarkers, which appends a Slider for the new
            // last marker, so the last child is that marker's view.
            _colorScale.Markers.Add(marker);
            // Focus waits until Loaded, because a Slider not yet in the visual tree cannot take
            // focus.
            MarkerPanel.Children.Cast<Slider>().Last().Loaded += FocusLastMarker;
        }

        private void FocusLastMarker(object sender, EventArgs e)
        {
            var markerView = (Slider)sender;
            markerView.Loaded -= FocusLastMarker;
            markerView.Focus();
        }

        /// <summary>
        /// Prefers a focused slider. Otherwise it keeps the previous selection if that slider is
        /// still in the panel, and otherwise returns null. It stores the result as a side effect.
        /// </summary>
        private Slider GetSelectedMarkerView()
        {
            var currentMarker = MarkerPanel.Children.Contains(_selectedMarkerView) ? _selectedMarkerView : null;
            _selectedMarkerView = MarkerPanel.Children.OfType<Slider>().FirstOrDefault(view => view.IsFocused) ?? currentMarker;
            return _selectedMarkerView;
        }

        public bool CanDeleteMarker
        {
            get
            {
                var selectedMarkerView = GetSelectedMarkerView();
                // Requires more than two markers, so at least two remain after a delete. End
                // markers sit at the slider's Minimum or Maximum, so they cannot be deleted.
                return _colorScale.Markers.Count > 2 && selectedMarkerView != null && selectedMarkerView.Value != selectedMarkerView.Minimum && selectedMarkerView.Value != selectedMarkerView.Maximum;
            }
        }

        private void OnDeleteMarkerClicked(object sender, RoutedEventArgs e)
        {
            var colorScaleMarkerDataModel = (ColorScaleMarkerDataModel)_selectedMarkerView.DataContext;
            // The removal triggers the collection handler, which resyncs the views.
            _colorScale.Markers.RemoveAt(colorScaleMarkerDataModel.MarkerIndex);
            e.Handled = true;
        }

        private IEnumerable<ColorScaleMarker> GetOrderedMarkers()
        {
            // This query is deferred, so it reflects the collection at the time it is enumerated.
            return this._colorScale.Markers.OrderBy(m => m.Value);
        }

        /// <summary>
        /// Attaches a selection command to a visual using the host and site of the first
        /// SelectionCommandParameter in the shell parameter. It throws if there is none.
        /// </summary>
        private static void SetSelection(
            DependencyObject visual,
            ISelectionCommand command,
            object commandParameter,
            params IViewModel[] selection)
        {
            var shellCommandParameter = (ICommandParameter)commandParameter;
            var shellData = shellCommandParameter.QueryService<SelectionCommandParameter>().First();
            command.AttachToVisual((PlatformVisual)visual, shellCommandParameter, selection, shellData.Host, shellData.Site);
        }

        #region Color Scale UI (Copied from ColorScaleEditorControl)

        private void UpdateColorScaleBrush()
        {
            if (ColorScaleBrush == null)
            {
                // StartPoint (0,1) to EndPoint (0,0) runs the gradient from bottom to top, so
                // offset 0 is drawn at the bottom.
                ColorScaleBrush = new LinearGradientBrush { StartPoint = new Point(0.0, 1.0), EndPoint = new Point(0.0, 0.0) };
            }

            // Each marker value is converted by the mapper, which holds the range and the
            // inversion flag.
            var gradientStops = from marker in _colorScale.Markers
                                select new GradientStop(marker.Color, _colorScaleDataMapper.Map((double)marker.Value));
            // Sorting keeps the stops in ascending offset order even when inversion reverses the
            // marker order.
            var sortedGradientStops = from stop in gradientStops
                                      orderby stop.Offset
                                      select stop;

            ColorScaleBrush.GradientStops.Clear();
            ColorScaleBrush.GradientStops = new GradientStopCollection(sortedGradientStops);
        }

        private void ResetMarkers()
        {
            var markerPointerChildren = MarkerPanel.Children;
            var colorMapMarkers = _colorScale.Markers;

            // Adjust the number of markers actually AC'ed and visable.
            for (var markerIndex = 0; markerIndex < colorMapMarkers.Count; markerIndex++)
            {
                // Reuses the slider at the same index when there is one, and adds a new one
                // otherwise. Extra sliders are trimmed from the end below.
                var marker = markerPointerChildren.Cast<Slider>().ElementAtOrDefault(markerIndex);
                if (marker == null)
                {
                    marker = new Slider();
                    markerPointerChildren.Add(marker);
                }
                UpdateMarkerView(marker, markerIndex);
            }

            while (markerPointerChildren.Count > colorMapMarkers.Count)
            {
                markerPointerChildren.RemoveAt(markerPointerChildren.Count - 1);
            }
            // Refreshes the picker and delete state, since the selected view may have been removed
            // or rebound.
            OnMarkerViewSelectionChanged();
            UpdateColorScaleBrush();
        }

        private void UpdateMarkerView(Slider markerView, int markerIndex)
        {
            (markerView.DataContext as ColorScaleMarkerDataModel)?.CleanupHandlers(markerView);
            var dataModel = new ColorScaleMarkerDataModel(this, markerView, markerIndex);
            markerView.DataContext = dataModel;
            markerView.Minimum = Minimum;
            markerView.Maximum = Maximum;

            // End markers are drawn beneath the interior markers where they overlap.
            if (dataModel.IsMinOrMax) Panel.SetZIndex(markerView, -1);
        }

        #endregion

        #region Marker editor commands

        private void OnMarkerViewSelectionChanged()
        {
            NotifyPropertyChanged("CanDeleteMarker");
            // The picker is disabled first and re-enabled only when a marker is selected. Brush is
            // assigned while it is still disabled, so if that raises BrushChanged, the handler
            // below ignores it instead of writing the same color back.
            _colorPickerButton.IsEnabled = false;
            var selectedMarkerView = GetSelectedMarkerView();
            if (selectedMarkerView != null)
            {
                var colorScaleMarkerDataModel = (ColorScaleMarkerDataModel)selectedMarkerView.DataContext;
                _colorPickerButton.Brush = new SolidColorBrush(colorScaleMarkerDataModel.Color);
                _colorPickerButton.IsEnabled = true;
            }
        }

        private void OnSelectedMarkerColorChanged(object sender, EventArgs eventArgs)
        {
            // Writes the picked color to the selected marker only while the picker is enabled.
            if (_colorPickerButton.IsEnabled)
            {
                var colorScaleMarkerDataModel =
                    (ColorScaleMarkerDataModel)GetSelectedMarkerView().DataContext;
                colorScaleMarkerDataModel.Color = ((SolidColorBrush)_colorPickerButton.Brush).Color;
            }
        }

        /// <summary>
        /// Binding source for one marker slider, tied to a marker by index. End markers (those
        /// equal to the range minimum or maximum) edit the range, while interior markers edit their
        /// own entry in the collection.
        /// </summary>
        private sealed class ColorScaleMarkerDataModel : INotifyPropertyChanged
        {
            private readonly ColorScaleDouble _colorScale;
            private readonly IRangeDataMapper<double> _colorScaleDataMapper;
            private readonly int _markerIndex;
            private readonly IntensityGraphColorScaleSettingsEditor _colorScaleSettingsEditor;

            /// <summary>
            /// Set by UpdateRounding when this marker equals the range's minimum or maximum.
            /// </summary>
            private bool _isMin;
            private bool _isMax;

            /// <summary>
            /// Power of ten used as the rounding step for typed values. It is updated only for
            /// interior markers.
            /// </summary>
            private double _rangeOrderOfMagnitude;
            private NumericTextBoxInteractionModes _textEditInteractionMode;

            public ColorScaleMarkerDataModel(IntensityGraphColorScaleSettingsEditor colorScaleSettingsEditor, Slider markerView, int markerIndex)
            {
                _colorScaleSettingsEditor = colorScaleSettingsEditor;
                _colorScale = colorScaleSettingsEditor._colorScale;
                _colorScaleDataMapper = colorScaleSettingsEditor._colorScaleDataMapper;
                _markerIndex = markerIndex;
                _colorScale.Markers.CollectionChanged += OnMarkersCollectionChanged;
                _colorScale.RangeChanged += OnColorScaleOnRangeChanged;
                // Called once so the end-marker flags and rounding step are ready before the first
                // binding reads them.
                OnColorScaleOnRangeChanged(null, null);

                markerView.GotFocus += OnGotFocus;
                markerView.MouseDoubleClick += OnMarkerViewOnMouseDoubleClick;
                markerView.IsDirectionReversed = _colorScaleDataMapper.IsInverted;
            }

            private void UpdateRounding()
            {
                var range = _colorScale.Range;
                var preciseValue = PreciseValue;
                _isMin = preciseValue == range.Minimum;
                _isMax = preciseValue == range.Maximum;
                if (!IsMinOrMax)
                {
                    // Example: a range of 0 to 250 gives floor(log10 250) = 2 and a step of 100. A
                    // range width of 0.5 gives -1 and a step of 0.1.
                    var order = Math.Floor(Math.Log10(range.Maximum - range.Minimum));
                    _rangeOrderOfMagnitude = Math.Pow(10.0, order);
                }
            }

            public bool IsMinOrMax
            {
                get
                {
                    return _isMin || _isMax;
                }
            }

            private double SafeRound(double value)
            {
                // Rounds to two decimals of the range's order of magnitude. With a step of 100,
                // 123.456 becomes 1.23 × 100 = 123. For an end marker the input is discarded and
                // the current value is passed on.
                return IsMinOrMax ? PreciseValue : Math.Round(value / _rangeOrderOfMagnitude, 2) * _rangeOrderOfMagnitude;
            }

            public int MarkerIndex
            {
                get { return _markerIndex; }
            }

            public NumericTextBoxInteractionModes TextEditInteractionMode
            {
                get { return _textEditInteractionMode; }
                set
                {
                    _textEditInteractionMode = value;
                    OnPropertyChanged("TextEditInteractionMode");
                }
            }

            public Color Color
            {
                get
                {
                    return this._colorScale.Markers.ElementAtOrDefault(MarkerIndex).Color;
                }
                set
                {
                    // Replacing the entry raises a Replace change, which only repaints the
                    // gradient.
                    this._colorScale.Markers[MarkerIndex] = new ColorScaleMarker(PreciseValue, value);
                }
            }

            public double RoundedValue
            {
                get
                {
                    return PreciseValue;
                }
                set
                {
                    // The getter returns the exact value; only typed input is rounded.
                    SetMarkerValue(SafeRound(value), Color);
                }
            }

            public double PreciseValue
            {
                get
                {
                    // Reads as NaN when the marker's Value is null.
                    return (double?)this._colorScale.Markers.ElementAtOrDefault(MarkerIndex).Value ?? double.NaN;
                }
                set
                {
                    SetMarkerValue(value, Color);
                }
            }

            private void SetMarkerValue(double value, Color color)
            {
                // An end marker moves the range end instead of the marker itself. A value that
                // would not keep the minimum below the maximum is ignored.
                if (_isMin)
                {
                    if (value < _colorScale.Range.Maximum)
                    {
                        _colorScaleDataMapper.Range = new Range<double>(value, _colorScale.Range.Maximum);
                    }
                }
                else
                {
                    if (_isMax)
                    {
                        if (value > _colorScale.Range.Minimum)
                        {
                            _colorScaleDataMapper.Range = new Range<double>(_colorScale.Range.Minimum, value);
                        }
                    }
                    else
                    {
                        // Interior markers are replaced in place at their index.
                        this._colorScale.Markers[MarkerIndex] = new ColorScaleMarker(value, color);
                    }
                }
            }

            #region INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Called when the specified property has been changed.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            private void OnPropertyChanged(string propertyName)
            {
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion

            private void OnMarkersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                // Any collection change leaves text edit mode and re-announces the bound values.
                TextEditInteractionMode = NumericTextBoxInteractionModes.ViewOnly;
                OnPropertyChanged("Color");
                OnPropertyChanged("PreciseValue");
                OnPropertyChanged("RoundedValue");
            }

            private void OnColorScaleOnRangeChanged(object sender, ValueChangedEventArgs<Range<double>> eventArgs)
            {
                UpdateRounding();
            }

            private void OnMarkerViewOnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs args)
            {
                // A double-click switches the slider's text box into edit mode.
                TextEditInteractionMode = NumericTextBoxInteractionModes.Edit;
            }

            private void OnGotFocus(object sender, RoutedEventArgs args)
            {
                // Focusing a slider makes it the selected marker in the editor.
                _colorScaleSettingsEditor.OnMarkerViewSelectionChanged();
            }

            /// <summary>
            /// Must be called before this model is discarded, since it is subscribed to scale-wide
            /// events.
            /// </summary>
            public void CleanupHandlers(Slider markerView)
            {
                _colorScale.Markers.CollectionChanged -= OnMarkersCollectionChanged;
                _colorScale.RangeChanged -= OnColorScaleOnRangeChanged;
                markerView.GotFocus -= OnGotFocus;
                markerView.MouseDoubleClick -= OnMarkerViewOnMouseDoubleClick;
            }
        }

        #endregion
    }
}
