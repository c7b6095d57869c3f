// Stands in for the host: the runtime graph parts (graphs, scales, plots, cursors, legends) as the
// graph editor's view models name them. They are WPF elements because the view models make them
// as views; the models that load here name only the plain leaf types (see Controls/GraphRuntime.cs).
// Plain: members store what they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>The base of the runtime graphs.</summary>
    public partial class GraphBase : Control
    {
    }

    /// <summary>A graph whose scales, plots and cursors are laid out in layers.</summary>
    public partial class LayeredGraph : GraphBase
    {
    }

    /// <summary>The base of the runtime scales.</summary>
    public partial class Scale : FrameworkElement, IScale
    {
    }

    /// <summary>A scale that shows a range.</summary>
    public partial class RangeScale : Scale
    {
        /// <summary>The labeled (major) divisions of the scale.</summary>
        public ScaleLabeledDivisions MajorDivisions { get; set; }

        /// <summary>The unlabeled (minor) divisions of the scale.</summary>
        public RangeDivisions MinorDivisions { get; set; }
    }

    /// <summary>A runtime plot.</summary>
    public interface IPlot
    {
        int Index { get; }

        bool AdjustHorizontalScale { get; }

        bool AdjustVerticalScale { get; }

        object Label { get; set; }

        DataTemplate LabelTemplate { get; set; }

        Visibility Visibility { get; set; }
    }

    /// <summary>Observes a plot of a graph: holds the plot as its value, with its label.</summary>
    public interface IPlotObserver
    {
        object Value { get; }

        object Label { get; }
    }

    /// <summary>Observes a scale of a graph: holds the scale as its value.</summary>
    public interface IScaleObserver
    {
        object Value { get; }
    }

    /// <summary>Observes a cartesian scale, with the orientation it is shown in.</summary>
    public class CartesianScaleObserver : IScaleObserver
    {
        public CartesianScaleObserver(object scale, Orientation actualOrientation)
        {
            Value = scale;
            ActualOrientation = actualOrientation;
        }

        public object Value { get; }

        public Orientation ActualOrientation { get; }
    }

    /// <summary>The base of the runtime color scales.</summary>
    public class ColorScaleBase : RangeScale
    {
        public RangeAdjuster Adjuster { get; set; }
    }

    /// <summary>Which plots a cursor searches: any plot, or the ones a filter keeps.</summary>
    public class PlotsToSearch
    {
        /// <summary>Any plot of the graph.</summary>
        public static readonly PlotsToSearch Any = new PlotsToSearch(null);

        private readonly Func<IPlotObserver, bool> _keep;

        public PlotsToSearch(Func<IPlotObserver, bool> keep)
        {
            _keep = keep;
        }

        /// <summary>The plots of <paramref name="plots"/> searched.</summary>
        public IEnumerable<IPlotObserver> Filter(IEnumerable<IPlotObserver> plots) =>
            _keep == null ? plots : plots.Where(_keep);
    }

    /// <summary>The base of the runtime plots.</summary>
    public partial class PlotBase : FrameworkElement, IPlot
    {
        public bool AdjustHorizontalScale { get; set; } = true;

        public bool AdjustVerticalScale { get; set; } = true;

        public object Label { get; set; }

        public DataTemplate LabelTemplate { get; set; }
    }

    /// <summary>A plot drawn by renderers.</summary>
    public partial interface IRenderablePlot : IPlot
    {
        IQueryableGraph GraphParent { get; }
    }

    /// <summary>A plot drawn by renderers.</summary>
    public partial class RenderablePlot : PlotBase, IRenderablePlot
    {
    }

    /// <summary>The base of the runtime cursors.</summary>
    public partial class CursorBase : FrameworkElement
    {
    }

    /// <summary>A scale of a graph.</summary>
    public interface IScale
    {
        object Label { get; }
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>A cursor that can watch several plots.</summary>
    public partial class LVMultiPlotCursor : Primitives.CursorBase
    {
    }

    /// <summary>The legend of a graph's cursors.</summary>
    public partial class CursorLegend : Control
    {
    }

    /// <summary>The axis of a digital graph.</summary>
    public partial class DigitalAxis : Primitives.Scale
    {
    }

    /// <summary>The runtime digital graph.</summary>
    public partial class DigitalGraph : Primitives.LayeredGraph
    {
    }
}

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>Where a scale sits relative to its target.</summary>
    public enum RelativePosition
    {
        NearTarget,
        FarTarget,
        BeforeReference,
        AfterReference
    }

    /// <summary>Something that holds children.</summary>
    public interface ISupportChildren
    {
        NotifyingCollection<object> Children { get; }
    }

    /// <summary>A collection that tells before it changes and after.</summary>
    public partial class NotifyingCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
    }

    /// <summary>A collection is about to change.</summary>
    public partial class NotifyCollectionChangingEventArgs : EventArgs
    {
    }

    /// <summary>A numeric control with a value and offset type.</summary>
    public interface INumericControl<TValue, TOffset>
    {
        TValue Value { get; }

        /// <summary>The step of the value.</summary>
        TOffset Interval { get; set; }
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>Formats the values of several plots together (a cursor's values).</summary>
    public class ValueFormatterGroup : ValueFormatter
    {
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>Formats the values of a time scale as time stamps.</summary>
    public class LVTimeStampFormatter : ValueFormatter
    {
        /// <summary>Whether the values are shown as time stamps (not as numbers).</summary>
        public bool UseTimeStamp { get; set; }
    }
}

