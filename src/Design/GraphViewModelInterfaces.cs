using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A view model of a graph component (scale, plot, cursor) that its graph's view model owns.
    /// </summary>
    public interface IGraphViewModelComponent
    {
        /// <summary>Gets or sets the view model of the graph that holds the component.</summary>
        GraphBaseViewModel GraphOwner { get; set; }

        /// <summary>Gets the monitor that writes the component's view changes back to its model.</summary>
        IViewMonitor ViewMonitor { get; }
    }

    /// <summary>A graph view model that has axes.</summary>
    public interface IGraphViewModelWithAxes
    {
        /// <summary>Gets the view models of the graph's axes.</summary>
        IEnumerable<ScaleBaseViewModel> Axes { get; }
    }

    /// <summary>A graph view model that has plots.</summary>
    public interface IGraphViewModelWithPlots
    {
        /// <summary>Gets the view models of the graph's plots.</summary>
        IEnumerable<PlotBaseViewModel> Plots { get; }
    }

    /// <summary>A graph view model that has cursors.</summary>
    public interface IGraphViewModelWithCursors
    {
        /// <summary>Gets the view models of the graph's cursors.</summary>
        IEnumerable<CursorViewModel> Cursors { get; }
    }

    /// <summary>A graph view model whose plot area has a margin.</summary>
    public interface IGraphViewModelWithPlotAreaMargin
    {
        /// <summary>Gets the margin the graph's layout asks for.</summary>
        Thickness DesiredPlotAreaMargin { get; }

        /// <summary>Gets the margin the plot area has.</summary>
        Thickness PlotAreaMargin { get; }
    }
}
