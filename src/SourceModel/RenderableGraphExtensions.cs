using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NationalInstruments.Core; //For SMColor
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Contains extension methods for interpreting model properties. IRenderableGraphModel is not a 
    /// Model by itself, so we can not extend it with Model members.
    /// </summary>
    public static class RenderableGraphExtensions
    {
        /// <summary>
        /// Eight colours. Besides being returned as defaults, they seed one default renderer per
        /// colour when a graph has none.
        /// </summary>
        private static readonly ReadOnlyCollection<SMColor> DefaultPlotColors = new ReadOnlyCollection<SMColor>(new []
        {
            new SMColor(255, 150, 36, 40),
            new SMColor(255, 0, 142, 228),
            new SMColor(255, 226, 182, 131),
            new SMColor(255, 183, 172, 31),
            new SMColor(255, 174, 220, 239),
            new SMColor(255, 160, 139, 176),
            new SMColor(255, 127, 127, 127),
            new SMColor(255, 145, 104, 92),
        });

        private static readonly ReadOnlyCollection<PointShape> DefaultPlotPointShapes = new ReadOnlyCollection<PointShape>(new []
        {
            PointShape.Ellipse,
            PointShape.Rectangle,
            PointShape.Diamond,
            PointShape.Cross,
        });

        /// <summary>
        /// Gets the default plot colors for this model.
        /// </summary>
        /// <param name="model">This model.</param>
        /// <returns>A collection of the model's default plot colors.</returns>
        public static ReadOnlyCollection<SMColor> GetDefaultPlotColors(this IRenderableGraphModel model)
        {
            // The model is not used. Every graph gets this same shared read-only instance.
            return DefaultPlotColors;
        }

        /// <summary>
        /// Gets the default plot point shapes for this model.
        /// </summary>
        /// <param name="model">This model.</param>
        /// <returns>A collection of the model's default plot shapes.</returns>
        public static ReadOnlyCollection<PointShape> GetDefaultPlotPointShapes(this IRenderableGraphModel model)
        {
            return DefaultPlotPointShapes;
        }

        /// <summary>
        /// Gets the plot renderer which should be used for this plot.
        /// </summary>
        /// <param name="graphModel">This graph model.</param>
        /// <param name="plotModel">The plot model from which the renderer should be retrieved.</param>
        /// <returns>The renderer for the plot.</returns>
        public static PlotRendererModel GetRendererForPlot(this IRenderableGraphModel graphModel, RenderablePlotModel plotModel)
        {
            // A renderer set on the plot itself wins over the graph's renderer list.
            if (plotModel.HasRendererSet())
            {
                return plotModel.Renderer;
            }

            if (graphModel.Renderers.Count > 0)
            {
                // Renderers cycle by plot position. With 8 renderers, the plot at index 9 uses
                // renderer 1.
                return graphModel.Renderers[graphModel.Plots.IndexOf(plotModel) % graphModel.Renderers.Count];
            }

            // Reached only when the graph has no renderers. It is filled with one renderer per
            // default colour, so later calls take the cycling branch above.
            var defaultPlotRenderers = DefaultPlotColors.Select(color => new PlotRendererModel {LineStroke = new SMSolidColorBrush(color)}).ToList();

            // The renderers are added as a non-user step. When no new transaction is started, tx
            // is null and the commit is skipped.
            using (var tx = graphModel?.TransactionManager.BeginTransactionIfNecessary("initializing default plot renderers", TransactionPurpose.NonUser))
            {
                graphModel.Renderers.AddRange(defaultPlotRenderers);
                tx?.Commit();
            }

            return defaultPlotRenderers.First();
        }
    }
}
