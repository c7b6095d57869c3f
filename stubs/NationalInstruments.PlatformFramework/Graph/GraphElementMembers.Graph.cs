// Stands in for the host: the members of the runtime graph parts that the graph editor's view
// models set and read (ranges, divisions, brushes, labels, plots and axes of a graph). Plain:
// values are stored; collections are plain lists.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    /// <summary>How the user interacts with a graph's plot area by default.</summary>
    public enum GraphInteraction
    {
        None,
        PanHorizontal,
        PanVertical,
        Zoom
    }

    public partial class Axis<T>
    {
        /// <summary>The labeled divisions of an axis (range divisions).</summary>
        public new RangeLabeledDivisions MajorDivisions
        {
            get => (RangeLabeledDivisions)base.MajorDivisions;
            set => base.MajorDivisions = value;
        }

        public RangeAdjuster Adjuster { get; set; }

        public bool IsInverted { get; set; }

        public RangeScaleKind ScaleKind { get; set; }

        public GridLines MinorGridLines { get; set; }

        public Orientation Orientation { get; set; }
    }

    public partial class GridLines
    {
        public Brush Stroke { get; set; }
    }

    public partial class ScaleLabeledDivisions
    {
        public Brush LabelBrush { get; set; }

        public Brush TickBrush { get; set; }

        // The WPF values are kept boxed, so that the type loads where WPF is absent.
        private object _labelVisibility;
        private object _tickVisibility;

        public Visibility LabelVisibility
        {
            get => _labelVisibility is Visibility visibility ? visibility : default;
            set => _labelVisibility = value;
        }

        public Visibility TickVisibility
        {
            get => _tickVisibility is Visibility visibility ? visibility : default;
            set => _tickVisibility = value;
        }

        public RangeDivisionsMode Mode { get; set; }
    }

    public partial class RangeDivisions
    {
        public Brush TickBrush { get; set; }

        // Boxed, so that the type loads where WPF is absent.
        private object _tickVisibility;

        public Visibility TickVisibility
        {
            get => _tickVisibility is Visibility visibility ? visibility : default;
            set => _tickVisibility = value;
        }
    }

    /// <summary>A marker of a color scale: a value and its color.</summary>
    public partial class ColorScaleMarker
    {
        public ColorScaleMarker()
        {
        }

        public ColorScaleMarker(object value, Color color)
        {
            Value = value;
            Color = color;
        }

        public object Value { get; set; }

        // Boxed, so that the type loads where WPF is absent.
        private object _color;

        public Color Color
        {
            get => _color is Color color ? color : default;
            set => _color = value;
        }
    }

    public partial class ColorScaleDouble
    {
        private Range<double> _range;

        public NotifyingCollection<ColorScaleMarker> Markers { get; } = new NotifyingCollection<ColorScaleMarker>();

        public Color HighColor { get; set; }

        public Color LowColor { get; set; }

        public bool IsInverted { get; set; }

        public RelativeLocation Location { get; set; }

        public RangeScaleKind ScaleKind { get; set; }

        /// <summary>The range shown; setting it raises <see cref="RangeChanged"/>.</summary>
        public Range<double> Range
        {
            get => _range;
            set
            {
                var oldRange = _range;
                _range = value;
                RangeChanged?.Invoke(this, new ValueChangedEventArgs<Range<double>>(oldRange, value));
            }
        }

        public event EventHandler<ValueChangedEventArgs<Range<double>>> RangeChanged;

        /// <summary>The mapper from the scale's values to its colors' positions.</summary>
        public object GetDataMapper() => new ColorScaleDataMapper(this);

        private sealed class ColorScaleDataMapper : Data.IRangeDataMapper<double>
        {
            private readonly ColorScaleDouble _scale;

            public ColorScaleDataMapper(ColorScaleDouble scale)
            {
                _scale = scale;
            }

            public Range<double> Range
            {
                get => _scale.Range;
                set => _scale.Range = value;
            }

            public bool IsInverted
            {
                get => _scale.IsInverted;
                set => _scale.IsInverted = value;
            }

            public double Map(double value)
            {
                var span = Range.Maximum - Range.Minimum;
                var position = span == 0 ? 0 : (value - Range.Minimum) / span;
                return IsInverted ? 1 - position : position;
            }
        }
    }

    /// <summary>A range drawn over a graph's plot area (an axis limit).</summary>
    public partial class RangeAnnotation : FrameworkElement
    {
        public Visibility ArrowVisibility { get; set; }

        public Visibility LabelVisibility { get; set; }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }

        public double StrokeThickness { get; set; }

        public object HorizontalAxis { get; set; }

        public object VerticalAxis { get; set; }

        public object HorizontalRange { get; set; }

        public object VerticalRange { get; set; }
    }

    public partial class PolarGraph : LayeredGraph
    {
        public PolarAngularAxis AngularAxis { get; set; }

        public PolarRadiusAxis RadiusAxis { get; set; }

        public NotifyingCollection<PolarPlot> Plots { get; } = new NotifyingCollection<PolarPlot>();

        public IList<PlotRenderer> DefaultPlotRenderers { get; } = new List<PlotRenderer>();
    }

    public partial class PolarAngularAxis
    {
        public static readonly DependencyProperty MajorGridLinesProperty =
            DependencyProperty.Register("MajorGridLines", typeof(GridLines), typeof(PolarAngularAxis));

        /// <summary>
        /// This property stores its value apart from MajorGridLinesProperty above. A value set
        /// through SetValue or a binding on that dependency property is not seen here, and a value
        /// set here is not seen by GetValue. A WPF dependency property's CLR property normally
        /// reads and writes through GetValue and SetValue, so in WPF both paths give the same
        /// value.
        /// </summary>
        public GridLines MajorGridLines { get; set; }

        public GridLines MinorGridLines { get; set; } = new GridLines();

        public AngularScaleKind ScaleKind { get; set; }
    }

    public partial class PolarRadiusAxis
    {
        public static readonly DependencyProperty MajorGridLinesProperty =
            DependencyProperty.Register("MajorGridLines", typeof(GridLines), typeof(PolarRadiusAxis));

        /// <summary>
        /// As in PolarAngularAxis, this is a stored value kept apart from MajorGridLinesProperty.
        /// SetValue on that dependency property leaves this property unchanged, and setting this
        /// property leaves GetValue unchanged.
        /// </summary>
        public GridLines MajorGridLines { get; set; }

        public GridLines MinorGridLines { get; set; } = new GridLines();

        public RangeAdjuster Adjuster { get; set; }

        public double Radius { get; set; }
    }

    public partial class Plot
    {
        public object HorizontalScale { get; set; }

        public object VerticalScale { get; set; }
    }

    public partial class DigitalPlot : IRenderablePlot
    {
        public PlotRenderer Renderer { get; set; }

        public object GroupRenderer { get; set; }

        public object SignalRenderer { get; set; }

        public NotifyingCollection<DigitalSignalPlot> SignalPlots { get; } = new NotifyingCollection<DigitalSignalPlot>();

        /// <summary>The signal plots as child plots (a copy of the list).</summary>
        public IList<IChildPlot> AllSignalPlots => new List<IChildPlot>(SignalPlots);
    }

    public partial class DigitalSignalPlot : IChildPlot
    {
        public DigitalPlot PlotParent { get; set; }
    }

    /// <summary>The legend of a graph's plots (a WPF control).</summary>
    public partial class Legend : Control
    {
        public static readonly DependencyProperty ItemBackgroundProperty =
            DependencyProperty.Register("ItemBackground", typeof(Brush), typeof(Legend));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(Legend));

        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.RegisterAttached("Selected", typeof(bool), typeof(Legend));

        public bool IsLabelHitTestVisible { get; set; }

        public System.Collections.IEnumerable ItemsSource
        {
            get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static void SetSelected(DependencyObject item, bool selected) => item.SetValue(SelectedProperty, selected);

        public static bool GetSelected(DependencyObject item) => (bool)item.GetValue(SelectedProperty);
    }

    public partial class CursorLegend
    {
        public static readonly DependencyProperty ItemBackgroundProperty =
            DependencyProperty.Register("ItemBackground", typeof(Brush), typeof(CursorLegend));

        public System.Collections.IEnumerable CursorsSource { get; set; }

        public Brush DefaultCursorForeground { get; set; }

        public ValuePresenter DefaultCursorValuePresenter { get; set; }

        public Visibility LegendHeaderVisibility { get; set; }

        public double NameColumnWidth { get; set; }

        public string NameHeaderName { get; set; }

        public double XColumnWidth { get; set; }

        public string XHeaderName { get; set; }

        public double YColumnWidth { get; set; }

        public string YHeaderName { get; set; }
    }

    public partial class DigitalAxis
    {
        public static readonly DependencyProperty ScreenOffsetProperty =
            DependencyProperty.Register("ScreenOffset", typeof(double), typeof(DigitalAxis));

        public double ScreenOffset
        {
            get => (double)GetValue(ScreenOffsetProperty);
            set => SetValue(ScreenOffsetProperty, value);
        }

        public Brush ExpanderStroke { get; set; }

        public double GroupHeight { get; set; }

        public DataTemplate PlotLabelTemplate { get; set; }
    }

    public partial class DigitalGraph
    {
        public Thickness DesiredPlotAreaMargin { get; set; }

        public Thickness PlotAreaMargin { get; set; }

        public DigitalAxis DigitalAxis { get; set; }

        public object HorizontalAxis { get; set; }

        public NotifyingCollection<DigitalPlot> Plots { get; } = new NotifyingCollection<DigitalPlot>();

        public IList<PlotRenderer> DefaultPlotRenderers { get; } = new List<PlotRenderer>();

        public bool PreferIndexData { get; set; }

        public event MouseButtonEventHandler PlotAreaMouseLeftButtonDown;

        public event MouseButtonEventHandler PlotAreaMouseLeftButtonUp;

        internal void RaisePlotAreaMouseLeftButton(MouseButtonEventArgs e, bool down) =>
            (down ? PlotAreaMouseLeftButtonDown : PlotAreaMouseLeftButtonUp)?.Invoke(this, e);
    }

    public partial class LVMultiPlotCursor
    {
        public IScale Axis { get; set; }

        public IScale VerticalScale { get; set; }

        public Brush CrosshairBrush { get; set; }

        public Brush TargetBrush { get; set; }

        public Brush Foreground { get; set; }

        public double HorizontalCrosshairLength { get; set; }

        public double VerticalCrosshairLength { get; set; }

        public object Label { get; set; }

        public DataTemplate LabelTemplate { get; set; }

        public Visibility LabelVisibility { get; set; }

        public Visibility ValueVisibility { get; set; }

        public bool SnapToData { get; set; }

        public bool SnapToWatchedPlotsOnly { get; set; }

        public PointShape TargetShape { get; set; }

        public ValuePresenter ValuePresenter { get; set; }

        public System.Collections.IList Value { get; set; }

        public IList<IPlot> WatchedPlots { get; set; }

        public IList<IPlot> AllowablePlots { get; } = new List<IPlot>();

        /// <summary>Replaces the plots the cursor may snap to.</summary>
        public void RebuildAllowablePlots(IEnumerable<IPlot> allowablePlots)
        {
            AllowablePlots.Clear();
            foreach (var plot in allowablePlots)
            {
                AllowablePlots.Add(plot);
            }
        }

        public System.Collections.IList DataPosition { get; private set; }

        public void SetDataPosition(System.Collections.IList position) => DataPosition = position;

        public Point RelativePosition
        {
            get => _relativePosition is Point point ? point : default;
            private set => _relativePosition = value;
        }

        private object _relativePosition;

        public void SetRelativePosition(Point position) => RelativePosition = position;
    }
}

namespace NationalInstruments.Controls.Primitives
{
    public partial class GraphBase
    {
        public object DataSource { get; set; }
    }

    public partial class LayeredGraph : IQueryableGraph, ISupportChildren
    {
        public static readonly DependencyProperty PlotAreaBackgroundProperty =
            DependencyProperty.Register("PlotAreaBackground", typeof(Brush), typeof(LayeredGraph));

        public static readonly DependencyProperty TargetPositionProperty =
            DependencyProperty.RegisterAttached("TargetPosition", typeof(RelativePosition), typeof(LayeredGraph));

        public Brush PlotAreaBackground
        {
            get => (Brush)GetValue(PlotAreaBackgroundProperty);
            set => SetValue(PlotAreaBackgroundProperty, value);
        }

        public Brush PlotAreaBorderBrush { get; set; }

        /// <summary>The graph's children (scales, plots, cursors, annotations).</summary>
        public NotifyingCollection<object> Children { get; } = new NotifyingCollection<object>();

        /// <summary>The observers of the graph's scales (each holds its scale as its value).</summary>
        public IList<IScaleObserver> AllScales { get; } = new List<IScaleObserver>();

        /// <summary>The observers of the graph's plots (each holds its plot as its value).</summary>
        public IList<IPlotObserver> AllPlots { get; } = new List<IPlotObserver>();

        public IList<object> Data { get; } = new List<object>();

        public static RelativePosition GetTargetPosition(DependencyObject element) => (RelativePosition)element.GetValue(TargetPositionProperty);
    }

    public partial class Scale
    {
        public object Label { get; set; }

        public DataTemplate LabelTemplate { get; set; }

        public Visibility LabelVisibility { get; set; }

        public double BaselineStrokeThickness { get; set; }

        public IQueryableGraph GraphParent { get; set; }
    }

    public partial class RangeScale
    {
        /// <summary>
        /// RangeScale's MajorDivisions property keeps its value apart from this dependency
        /// property, so SetValue or a binding here does not change what that property returns. In
        /// WPF, a dependency property's CLR property normally goes through GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty MajorDivisionsProperty =
            DependencyProperty.Register("MajorDivisions", typeof(RangeLabeledDivisions), typeof(RangeScale));

        public Brush BaselineStroke { get; set; }
    }

    public partial class PlotBase
    {
        public int Index { get; set; }

        public IQueryableGraph GraphParent { get; set; }
    }

    public partial interface IRenderablePlot
    {
        PlotRenderer Renderer { get; set; }
    }

    public partial class RenderablePlot
    {
        public PlotRenderer Renderer { get; set; }

        public PlotRenderer ActualRenderer => Renderer;
    }

    public partial class CursorBase
    {
        public IQueryableGraph GraphParent { get; set; }

        public bool IsParented => GraphParent != null;
    }

    public partial interface IQueryableGraph
    {
        IList<IPlotObserver> AllPlots { get; }

        IList<object> Data { get; }
    }

    public partial interface ICartesianAxis
    {
        RangeAdjuster Adjuster { get; set; }

        Orientation Orientation { get; }
    }

    /// <summary>Hosts a scale in the graph's layout.</summary>
    public class ScaleHost : ContentControl
    {
        public Scale Scale { get; set; }
    }

    public partial class NotifyingCollection<T>
    {
        /// <summary>Raised before the collection changes.</summary>
        public event EventHandler<NotifyCollectionChangingEventArgs> CollectionChanging;

        /// <summary>Inserts the items, in order, from <paramref name="index"/> on.</summary>
        public void InsertRange(int index, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Insert(index++, item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            RaiseChanging(new[] { item }, null, index);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            RaiseChanging(null, new[] { this[index] }, index);
            base.RemoveItem(index);
        }

        private void RaiseChanging(System.Collections.IList newItems, System.Collections.IList oldItems, int startingIndex)
        {
            var args = new NotifyCollectionChangingEventArgs(newItems, oldItems) { StartingIndex = startingIndex };
            CollectionChanging?.Invoke(this, args);
            args.RunChangeCompleteCallbacks();
        }
    }

    public partial class NotifyCollectionChangingEventArgs
    {
        private readonly List<Action> _changeCompleteCallbacks = new List<Action>();

        public NotifyCollectionChangingEventArgs(System.Collections.IList newItems, System.Collections.IList oldItems)
        {
            NewItems = newItems ?? new object[0];
            OldItems = oldItems ?? new object[0];
        }

        public System.Collections.IList NewItems { get; }

        public System.Collections.IList OldItems { get; }

        /// <summary>Where the change starts in the collection.</summary>
        public int StartingIndex { get; set; }

        /// <summary>Runs <paramref name="callback"/> once the change is done.</summary>
        public void AddChangeCompleteCallback(Action callback) => _changeCompleteCallbacks.Add(callback);

        internal void RunChangeCompleteCallbacks() => _changeCompleteCallbacks.ForEach(callback => callback());
    }
}

namespace NationalInstruments.Controls.Data
{
    public partial interface IRangeDataMapper<T>
    {
        Range<T> Range { get; set; }

        bool IsInverted { get; set; }

        double Map(T value);
    }
}

namespace NationalInstruments
{
    public partial class Graph
    {
        public static readonly DependencyProperty DesiredPlotAreaMarginProperty =
            DependencyProperty.Register("DesiredPlotAreaMargin", typeof(Thickness), typeof(Graph));

        public Thickness DesiredPlotAreaMargin
        {
            get => (Thickness)GetValue(DesiredPlotAreaMarginProperty);
            set => SetValue(DesiredPlotAreaMarginProperty, value);
        }

        public Thickness PlotAreaMargin { get; set; }

        public NotifyingCollection<NationalInstruments.Controls.Primitives.ICartesianAxis> Axes { get; } = new NotifyingCollection<NationalInstruments.Controls.Primitives.ICartesianAxis>();

        public NotifyingCollection<Controls.Plot> Plots { get; } = new NotifyingCollection<Controls.Plot>();

        public IList<PlotRenderer> DefaultPlotRenderers { get; } = new List<PlotRenderer>();

        public Controls.GraphInteraction DefaultInteraction { get; set; }

        public bool IsAntiAliased { get; set; }

        public bool MetadataAlwaysOverridesPlotNames { get; set; }

        public bool PreferIndexData { get; set; }

        public RenderMode RenderMode { get; set; }

        public event MouseButtonEventHandler PlotAreaMouseLeftButtonDown;

        public event MouseButtonEventHandler PlotAreaMouseLeftButtonUp;

        internal void RaisePlotAreaMouseLeftButton(MouseButtonEventArgs e, bool down) =>
            (down ? PlotAreaMouseLeftButtonDown : PlotAreaMouseLeftButtonUp)?.Invoke(this, e);
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The runtime intensity graph: cartesian axes, a color scale and cursors over its plot area.</summary>
    public partial class IntensityGraph : LayeredGraph
    {
        public NotifyingCollection<object> Axes { get; } = new NotifyingCollection<object>();

        public ColorScaleDouble ColorScale { get; set; }

        public Thickness DesiredPlotAreaMargin { get; set; }

        public Thickness PlotAreaMargin { get; set; }
    }
}
