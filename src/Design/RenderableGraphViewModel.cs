using System.Collections.Concurrent;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using PlotRenderer = NationalInstruments.Controls.Rendering.PlotRenderer;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base class for RenderableGraph design time view model
    /// </summary>
    public abstract class RenderableGraphViewModel : GraphBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderableGraphViewModel"/> class.
        /// </summary>
        /// <param name="model">The source model element</param>
        protected RenderableGraphViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Updates the plot model on run finished.
        /// </summary>
        /// <param name="plotBaseModel">The plot base model</param>
        /// <param name="runtimePlot">The runtime plot.</param>
        protected override void UpdatePlotModelOnRunFinished(PlotBaseModel plotBaseModel, IPlot runtimePlot)
        {
            // Cast it to the RenderablePlot since this resides within RenderableGraph
            RenderablePlot plot = (RenderablePlot)runtimePlot;
            // Both casts assume the plot belongs to a RenderableGraph; any other plot or model
            // type throws InvalidCastException.
            RenderablePlotModel renderablePlotModel = (RenderablePlotModel)plotBaseModel;
            // Every renderer property is cleared first, so no value edited on the model survives
            // the run; a renderer property not listed here keeps its model value.
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.AreaBaselineSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.AreaFillSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.AreaInterpolationSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.BarBaselineSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.BarFillSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.BarStrokeSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.BarStrokeThicknessSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.LineInterpolationSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.LineStrokeSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.LineThicknessSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.PointFillSymbol);
            renderablePlotModel.Renderer.ClearProperty(PlotRendererModel.PointShapeSymbol);
            // This must come after the clears; it copies the renderer the plot actually used at
            // run time into the model.
            renderablePlotModel.Renderer.UpdateFromRenderer(plot.ActualRenderer);
        }
    }
}
