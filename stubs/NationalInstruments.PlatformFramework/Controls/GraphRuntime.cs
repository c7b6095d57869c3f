// Stand-in for the host: the runtime graph controls, plot renderers and their enums that the graph
// models name when they generate XAML (by type, for the element name and XML namespace). Plain
// classes, no WPF behaviour; only the members the models use.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    /// <summary>The ways a plot can be drawn; a renderer may combine them.</summary>
    [Flags]
    public enum Renderers
    {
        None = 0,
        Line = 1,
        Point = 2,
        Bar = 4,
        Area = 8
    }

    /// <summary>The shape drawn at each data point: one instance per named shape, written as its name.</summary>
    public sealed class PointShape
    {
        public static readonly PointShape Ellipse = new PointShape(nameof(Ellipse));
        public static readonly PointShape Rectangle = new PointShape(nameof(Rectangle));
        public static readonly PointShape Diamond = new PointShape(nameof(Diamond));
        public static readonly PointShape Cross = new PointShape(nameof(Cross));
        public static readonly PointShape Plus = new PointShape(nameof(Plus));
        public static readonly PointShape Triangle = new PointShape(nameof(Triangle));

        private static readonly PointShape[] _all = { Ellipse, Rectangle, Diamond, Cross, Plus, Triangle };

        private readonly string _name;

        private PointShape(string name)
        {
            _name = name;
        }

        /// <summary>The shape named <paramref name="text"/>.</summary>
        public static PointShape Parse(string text) =>
            Array.Find(_all, shape => shape._name == text) ?? throw new FormatException("Unknown point shape: " + text);

        public override string ToString() => _name;
    }

    /// <summary>
    /// The kind of an angular scale: its range (a full turn in its unit), the symbol its ticks
    /// show and whether it runs the other way. Degrees and Radians are the named kinds (their
    /// text is their name, which <see cref="Parse"/> reads back); others are made with
    /// <see cref="CreateCustomScaleKind"/>. Kinds with the same values are equal.
    /// </summary>
    public sealed class AngularScaleKind : IEquatable<AngularScaleKind>
    {
        public static readonly AngularScaleKind Degrees = new AngularScaleKind(nameof(Degrees), new Range<double>(0, 360), "\u00B0", false);
        public static readonly AngularScaleKind Radians = new AngularScaleKind(nameof(Radians), new Range<double>(0, 2 * Math.PI), "rad", false);

        private readonly string _name;

        private AngularScaleKind(string name, Range<double> range, string tickSymbol, bool isInverted)
        {
            _name = name;
            Range = range;
            TickSymbol = tickSymbol;
            IsInverted = isInverted;
        }

        public Range<double> Range { get; }

        public string TickSymbol { get; }

        public bool IsInverted { get; }

        /// <summary>A kind with the given range, tick symbol and direction (a named kind when the values are one's).</summary>
        public static AngularScaleKind CreateCustomScaleKind(double minimum, double maximum, string tickSymbol, bool isInverted)
        {
            var kind = new AngularScaleKind(null, new Range<double>(minimum, maximum), tickSymbol, isInverted);
            return kind.Equals(Degrees) ? Degrees : kind.Equals(Radians) ? Radians : kind;
        }

        /// <summary>The named kind <paramref name="text"/> stands for.</summary>
        public static AngularScaleKind Parse(string text) =>
            text == nameof(Degrees) ? Degrees
            : text == nameof(Radians) ? Radians
            : throw new FormatException("No angular scale kind is named " + text);

        public bool Equals(AngularScaleKind other) =>
            other != null && Range.Equals(other.Range) && TickSymbol == other.TickSymbol && IsInverted == other.IsInverted;

        public override bool Equals(object obj) => Equals(obj as AngularScaleKind);

        public override int GetHashCode() => HashCode.Combine(Range, TickSymbol, IsInverted);

        public static bool operator ==(AngularScaleKind left, AngularScaleKind right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(AngularScaleKind left, AngularScaleKind right) => !(left == right);

        public override string ToString() => _name ?? FormattableString.Invariant($"{Range.Minimum}..{Range.Maximum} {TickSymbol}{(IsInverted ? " inverted" : string.Empty)}");
    }

    /// <summary>How a digital plot shows its signals.</summary>
    public enum DigitalPlotDisplayMode
    {
        Bus,
        Signals,
        GroupAndSignals,
        GroupOrSignals,
        GroupOnly,
        SignalsOnly
    }

    public partial class PolarGraph { }
    public partial class PolarPlot : Primitives.RenderablePlot { }
    public partial class PolarAngularAxis : Primitives.RangeScale { }
    public partial class PolarRadiusAxis : Primitives.RangeScale { }
    public partial class IntensityGraph { }
    public class WaveformViewer { }
    // DigitalWaveformViewer: a WPF control (the editor shows it as a DigitalTable), in Graph/GraphRuntime.Graph.cs.
    // DigitalTable: a WPF control, in Graph/GraphRuntime.Graph.cs.
    public partial class ScaleLegend { }
    public partial class Legend { }
    public partial class Plot : Primitives.RenderablePlot { }
    public class LVGraphInteractionPalette { }

    /// <summary>A digital plot: a bus and its signals, each drawn by a renderer.</summary>
    public partial class DigitalPlot : Primitives.PlotBase
    {
        public static readonly DependencyProperty GroupRendererProperty =
            DependencyProperty.Register("GroupRenderer", typeof(object), typeof(DigitalPlot));

        public static readonly DependencyProperty SignalRendererProperty =
            DependencyProperty.Register("SignalRenderer", typeof(object), typeof(DigitalPlot));

        public DigitalPlotDisplayMode DisplayMode { get; set; }

        public bool IsExpanded { get; set; }
    }
}

namespace NationalInstruments.Controls.Rendering
{
    using NationalInstruments.Controls;

    /// <summary>How a graph re-renders when its elements change.</summary>
    public enum RenderMode
    {
        Batched,
        Immediate
    }

    /// <summary>How the points of a line are joined.</summary>
    public enum SMInterpolation
    {
        None,
        Horizontal,
        Vertical,
        CenteredHorizontal
    }

    /// <summary>How the runtime draws the steps between points.</summary>
    public enum LineStep
    {
        None,
        HorizontalStep,
        VerticalStep,
        CenteredHorizontalStep
    }

    /// <summary>How a digital signal is drawn.</summary>
    public enum DigitalRenderMode
    {
        SquareAlwaysTall,
        Square,
        Sloped
    }

    /// <summary>Where a digital transition is drawn within its sample.</summary>
    public enum DigitalTransitionLocation
    {
        Leading,
        Center,
        Trailing,
        Edge
    }

    /// <summary>The base of the plot renderers.</summary>
    public class PlotRenderer
    {
        /// <summary>The renderers used for plots that have none of their own, in order.</summary>
        public static IList<PlotRenderer> FallbackRenderers { get; } = new List<PlotRenderer>();

        public T To<T>() where T : PlotRenderer => (T)this;
    }

    public class LinePlotRenderer : PlotRenderer
    {
        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }

        public LineStep LineStep { get; set; }
    }

    public class PointPlotRenderer : PlotRenderer
    {
        public Brush Fill { get; set; }

        public PointShape Shape { get; set; }

        // Boxed, so that the type loads where WPF's structs are absent.
        private object _size;

        public Size Size
        {
            get => _size is Size size ? size : default;
            set => _size = value;
        }

        public double StrokeThickness { get; set; }

        public Brush Stroke { get; set; }
    }

    public class AreaPlotRenderer : PlotRenderer
    {
        public Brush Fill { get; set; }

        public LineStep LineStep { get; set; }

        public FillBaseline FillBaseline { get; set; }
    }

    public class BarPlotRenderer : PlotRenderer
    {
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public FillBaseline FillBaseline { get; set; }

        public double BarWidth { get; set; }
    }

    public class PlotRendererGroup : PlotRenderer
    {
        public IList<PlotRenderer> PlotRenderers { get; } = new List<PlotRenderer>();
    }
}

namespace NationalInstruments.Controls
{
    using System.Windows.Media;
    using NationalInstruments.Controls.Rendering;

    /// <summary>Draws a digital plot (its group or its signals); a runtime renderer named from the controls namespace.</summary>
    public class DigitalPlotRenderer : PlotRenderer
    {
        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public object ValuePresenter { get; set; }

        public DigitalRenderMode RenderMode { get; set; }

        public DigitalTransitionLocation TransitionLocation { get; set; }
    }
}
