using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A graph: a control that holds plots.
    /// </summary>
    public interface IGraphModel
    {
        /// <summary>Gets the plots of the graph, in order.</summary>
        IList<PlotBaseModel> Plots { get; }
    }

    /// <summary>
    /// A graph whose plots are drawn through renderers (one renderer per plot index).
    /// </summary>
    public interface IRenderableGraphModel : IGraphModel
    {
        /// <summary>Gets or sets the selected plot.</summary>
        RenderablePlotModel SelectedPlot { get; set; }

        /// <summary>Gets the plot renderers of the graph.</summary>
        IList<PlotRendererModel> Renderers { get; }

        /// <summary>Gets the transaction manager of the graph.</summary>
        TransactionManager TransactionManager { get; }

        /// <summary>Gives the plot a label that no other plot of the graph has.</summary>
        void AssignPlotUniqueName(PlotBaseModel plot);
    }

    /// <summary>
    /// A graph with cartesian axes.
    /// </summary>
    public interface ICartesianGraphModel : IGraphModel
    {
        /// <summary>Gets the axes of the graph.</summary>
        IList<CartesianAxisModel> Axes { get; }

        /// <summary>Gives the axis a label that no other axis of the graph has.</summary>
        void AssignAxisUniqueName(CartesianAxisModel axis);

        /// <summary>Gives the cursor a label that no other cursor of the graph has.</summary>
        void AssignCursorUniqueName(CursorModel cursor);
    }

    /// <summary>
    /// A graph that holds cursors.
    /// </summary>
    public interface ICursorGraphModel : IGraphModel
    {
        /// <summary>Gets the cursors of the graph.</summary>
        IList<CursorModel> Cursors { get; }

        /// <summary>Gets or sets the selected cursor.</summary>
        CursorModel SelectedCursor { get; set; }

        /// <summary>Gives the cursor a label that no other cursor of the graph has.</summary>
        void AssignCursorUniqueName(CursorModel cursor);
    }

    /// <summary>
    /// A graph with a plot area margin that its scales may lay out.
    /// </summary>
    public interface IGraphModelWithPlotAreaMargin
    {
        /// <summary>Gets or sets whether the scales are kept from laying out the margin.</summary>
        bool SuppressScaleLayout { get; set; }

        /// <summary>Gets or sets the plot area margin.</summary>
        SMThickness PlotAreaMargin { get; set; }
    }

    /// <summary>
    /// A scale that can be inverted.
    /// </summary>
    public interface IScaleInvertible
    {
        /// <summary>Gets or sets whether the scale is inverted.</summary>
        bool IsInverted { get; set; }

        /// <summary>Gets whether the scale may be inverted.</summary>
        bool CanInvert { get; }
    }

    /// <summary>
    /// A part that follows a graph (legends, tools).
    /// </summary>
    public interface IGraphFollowerModel : IFollowerControl
    {
        /// <summary>Gets or sets the graph followed.</summary>
        GraphBaseModel Graph { get; set; }
    }

    /// <summary>
    /// A plot legend.
    /// </summary>
    public interface IPlotLegendModel : IGraphFollowerModel
    {
    }

    /// <summary>
    /// A scale legend.
    /// </summary>
    public interface IScaleLegendModel : IGraphFollowerModel
    {
    }

    /// <summary>
    /// A cursor legend.
    /// </summary>
    public interface ICursorLegendModel : IGraphFollowerModel
    {
    }

    /// <summary>
    /// The graph tools (zoom, pan, cursor).
    /// </summary>
    public interface IGraphToolsModel : IGraphFollowerModel
    {
    }

    /// <summary>
    /// A digital plot, or one signal of it.
    /// </summary>
    public interface IDigitalPlotModel
    {
        /// <summary>Gets the digital plot (itself, or the parent of a signal).</summary>
        DigitalPlotModel Plot { get; }

        /// <summary>Gets the renderer that draws it.</summary>
        DigitalPlotRendererModel Renderer { get; }

        /// <summary>Gets the stroke used when no renderer sets one.</summary>
        SMBrush DefaultStroke { get; }

        /// <summary>Gets whether renderers have been set.</summary>
        bool HasRenderersSet();
    }
}
