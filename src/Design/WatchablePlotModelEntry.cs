using System;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A combination of plot and graph used in the cursor editor. 
    /// </summary>
    public class WatchablePlotModelEntry
    {
        private bool _isWatched;
        private readonly PlotBaseModel _plot;
        private readonly GraphBaseModel _graph;
        private readonly CursorModel _cursor;

        /// <summary>
        /// Constructor for a watchable plot object
        /// </summary>
        /// <param name="cursor">the cursor that contains a <paramref name="plot"/></param>
        /// <param name="graph">the graph that containsa <paramref name="plot"/></param>
        /// <param name="plot">the plot that will be used in the cursor editor</param>
        /// <param name="isWatched">true if the plot is currently watched by the cursor</param>
        public WatchablePlotModelEntry(CursorModel cursor, GraphBaseModel graph, PlotBaseModel plot, bool isWatched)
        {
            _cursor = cursor;
            _graph = graph;
            _plot = plot;
            _isWatched = isWatched;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the plot should be watched.
        /// Altering this causes the cursor's allowable plots to change.
        /// </summary>
        public bool IsWatched
        {
            get { return _isWatched; }
            set
            {
                // Setting true appends the plot even if it is already listed, so it can appear
                // twice. Setting false removes every occurrence.
                System.Collections.Generic.IEnumerable<PlotBaseModel> plots = _cursor.AllowablePlots;
                if (value)
                {
                    plots = plots.Append(_plot);
                }
                else
                {
                    // The query is lazy over the current list; ToArray below takes the snapshot
                    // before AllowablePlots is replaced.
                    plots = plots.Where(p => p != _plot);
                }
                // Required opens and commits its own transaction, and Better assigns directly.
                // Forbidden changes neither the cursor nor _isWatched, so the getter keeps
                // reporting the old value. Any other state throws.
                switch (_cursor.TransactionManager.ShouldBeginTransaction())
                {
                    case BeginTransactionState.Required:
                        using (var transaction = _cursor.TransactionManager.BeginTransaction(
                                   "Cursor changing AllowablePlots",
                                   TransactionPurpose.Common))
                        {
                            _cursor.AllowablePlots = plots.ToArray();
                            transaction.Commit();
                        }

                        _isWatched = value;
                        break;
                    case BeginTransactionState.Better:
                        _cursor.AllowablePlots = plots.ToArray();
                        _isWatched = value;
                        break;
                    case BeginTransactionState.Forbidden:
                        break;
                    default:
                        throw new InvalidOperationException("Invalid transaction state setting AllowablePlots in CursorViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the label of the plot that's displayed in the current UI column
        /// </summary>
        public string PlotLabel
        {
            get
            {
                // A plot without a label shows as an empty string.
                if (_plot.Label == null)
                {
                    return string.Empty;
                }

                return _plot.Label.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the label of the x axis to which the plot belongs as shown on the last UI column
        /// </summary>
        public string PlotXAxisLabel
        {
            get
            {
                // A plot no longer in the graph shows no axis label.
                if (!_graph.Plots.Contains(_plot))
                {
                    return string.Empty;
                }

                // Look for the x-axis which the plot belongs to
                if (_plot is CartesianPlotModel cartesianPlot)
                {
                    // A cartesian plot with no horizontal scale returns empty rather than falling
                    // back to the graph's selected axis.
                    if (cartesianPlot.HorizontalScale != null)
                    {
                        return cartesianPlot.HorizontalScale.Label;
                    }
                }
                else
                {
                    // Polar plots take the graph's angular axis. Every other non-cartesian plot
                    // ends up with the graph's selected axis, since the digital branch matches the
                    // fallback below.
                    if (_plot is PolarPlotModel)
                    {
                        if ((_graph as PolarGraphModel).AngularAxis != null)
                        {
                            return (_graph as PolarGraphModel).AngularAxis.Label;
                        }
                    }
                    else if (_plot is DigitalPlotModel)
                    {
                        //plot in digital graph shares x-axis with the graph
                        if (_graph.SelectedAxis != null)
                        {
                            return _graph.SelectedAxis.Label;
                        }
                    }

                    // Look for the x-axis in the case that plot doesn't have a scale
                    if (_graph.SelectedAxis != null)
                    {
                        return _graph.SelectedAxis.Label;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (!_graph.Plots.Contains(_plot))
                {
                    return false;
                }

                // Get plot's x-axis
                CartesianAxisModel plotHorizontalAxis = null;
                if (_plot is CartesianPlotModel plot)
                {
                    plotHorizontalAxis = plot.HorizontalScale;
                }

                // With no allowable plots yet, every plot still in the graph can be chosen.
                if (_cursor.AllowablePlots.Count == 0)
                {
                    return true;
                }

                // Once a plot is allowed, only plots on the same horizontal scale as the first
                // allowable plot stay enabled. For example, with the first allowed plot on scale
                // A, a plot on scale B is disabled. If the first allowable plot is not cartesian,
                // every plot is enabled.
                var firstAllowablePlot = _cursor.AllowablePlots.FirstOrDefault();

                // It doesn't belong to any axis, means the plot is in XYGraph
                return ((_cursor != null) &&
                           (!(firstAllowablePlot is CartesianPlotModel) || (plotHorizontalAxis == (firstAllowablePlot as CartesianPlotModel).HorizontalScale)));
            }
        }
    }
}
