/*
 * Extension helpers for graph models. They copy renderer styling from one graph's renderer list
 * onto another graph's plots, choose a plot's brush from its own renderer or from graph or
 * fallback renderers, pick default axis value formatters, and find a child's index among siblings
 * of the same type. The renderer copy and GetPlotColor both cycle through renderer lists using the
 * plot index modulo the list length. The copy keeps each plot's current colour by reading it
 * through GetBrushFromRenderers before clearing the fill properties.
 */
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    public static class GraphModelHelpers
    {
        public static void UpdatePlotRenderersFromNewGraphModel(this IRenderableGraphModel copyToModel, IRenderableGraphModel copyFromModel)
        {
            // With no source renderers, the plots stay unchanged; this also keeps the modulo below
            // from dividing by zero.
            if (copyFromModel.Renderers.Count == 0)
            {
                return;
            }

            for (var i = 0; i < copyToModel.Plots.Count; i++)
            {
                // The cast throws if a plot is not a RenderablePlotModel.
                var plot = (RenderablePlotModel)copyToModel.Plots[i];
                //update descriptive renderers only
                if (plot.HasRendererSet())
                {
                    // Example: with 5 plots and 2 source renderers, plots 0, 2 and 4 take renderer
                    // 0, and plots 1 and 3 take renderer 1.
                    var copyFromRenderer = copyFromModel.Renderers[i % copyFromModel.Renderers.Count];
                    //the brush from renderers before update
                    var rendererBrush = GetBrushFromRenderers(plot.Renderer);
                    //clear all properties to prepare for update
                    plot.Renderer.ClearProperty(PlotRendererModel.LineStrokeSymbol);
                    // All four fills are cleared before reassignment, so only the kinds the source
                    // renderer uses get the saved brush again; the rest stay cleared.
                    plot.Renderer.ClearProperty(PlotRendererModel.PointFillSymbol);
                    plot.Renderer.ClearProperty(PlotRendererModel.BarFillSymbol);
                    plot.Renderer.ClearProperty(PlotRendererModel.AreaFillSymbol);

                    // The kinds in use come from the source renderer, not the plot's old one, so
                    // the plot takes on the source's mix of line, point, bar and area.
                    var renderers = copyFromRenderer.GetUsedRenderers();
                    if (renderers.HasFlag(Renderers.Line))
                    {
                        // The brush saved before clearing is reused so the plot keeps its colour;
                        // LineThickness is copied only when the plot has no set property of that
                        // name.
                        plot.Renderer.LineStroke = rendererBrush;
                        //Update of other values if not manually set.
                        if (plot.Renderer.SetProperties.All(kvp => kvp.Key.Name != "LineThickness"))
                        {
                            plot.Renderer.LineThickness = copyFromRenderer.LineThickness;
                        }
                    }

                    if (renderers.HasFlag(Renderers.Point))
                    {
                        plot.Renderer.PointFill = rendererBrush;

                        // The same rule applies here: PointSize and PointShape are copied only
                        // when the plot has not set them itself, with names compared as strings.
                        if (plot.Renderer.SetProperties.All(kvp => kvp.Key.Name != "PointSize"))
                        {
                            plot.Renderer.PointSize = copyFromRenderer.PointSize;
                        }

                        if (plot.Renderer.SetProperties.All(kvp => kvp.Key.Name != "PointShape"))
                        {
                            plot.Renderer.PointShape = copyFromRenderer.PointShape;
                        }
                    }

                    if (renderers.HasFlag(Renderers.Bar))
                    {
                        plot.Renderer.BarFill = rendererBrush;

                        // BarBaseline is copied only when the plot has not set it.
                        if (plot.Renderer.SetProperties.All(kvp => kvp.Key.Name != "BarBaseline"))
                        {
                            plot.Renderer.BarBaseline = copyFromRenderer.BarBaseline;
                        }
                    }

                    if (renderers.HasFlag(Renderers.Area))
                    {
                        plot.Renderer.AreaFill = rendererBrush;

                        // AreaBaseline is copied only when the plot has not set it.
                        if (plot.Renderer.SetProperties.All(kvp => kvp.Key.Name != "AreaBaseline"))
                        {
                            plot.Renderer.AreaBaseline = copyFromRenderer.AreaBaseline;
                        }
                    }
                }
            }

        }

        public static SMBrush GetBrushFromRenderers(PlotRendererModel rendererModel)
        {
            var renderers = rendererModel.GetUsedRenderers();

            // Precedence is line, then point, then bar, then area; a used line kind with a null
            // LineStroke falls through to the next check.
            if (renderers.HasFlag(Renderers.Line) && (rendererModel.LineStroke != null))
            {
                return rendererModel.LineStroke;
            }

            if (renderers.HasFlag(Renderers.Point))
            {
                return rendererModel.PointFill;
            }

            if (renderers.HasFlag(Renderers.Bar))
            {
                return rendererModel.BarFill;
            }

            if (renderers.HasFlag(Renderers.Area))
            {
                return rendererModel.AreaFill;
            }

            // When no renderer kind is in use, the result is a transparent solid brush rather than
            // null.
            return new SMSolidColorBrush(SMColors.Transparent);
        }

        /// <summary>
        /// All three default formatters share this prefix; only the significant-digits one adds the
        /// exponent suffix.
        /// </summary>
        private static readonly string RelativeSecondsPrefix = Controls.Converters.ValueFormatterConverter.LVRelativeSecondsFormatterPrefix;
        private static readonly string RelativeSecondsSuffix = "0.000E+0";
        private static readonly string DefaultSignificantDigitsFormat = "G6";
        private static readonly string DefaultDigitsOfPrecisionFormat = "0";

        public static readonly SMValueFormatter DefaultSignificantDigitsAxisFormatter =
            new SMValueFormatter(RelativeSecondsPrefix, DefaultSignificantDigitsFormat, RelativeSecondsSuffix);
        public static readonly SMValueFormatter DefaultDigitsOfPrecisionAxisFormatter =
            new SMValueFormatter(RelativeSecondsPrefix, DefaultDigitsOfPrecisionFormat, string.Empty);
        public static readonly SMValueFormatter DefaultWaveformXAxisFormatter =
            new SMValueFormatter(RelativeSecondsPrefix, "0.######", string.Empty);

        public static SMValueFormatter GetDefaultHorizontalAxisFormatter(this GraphBaseModel graph)
        {
            // A waveform, or an array of waveforms, gets the "0.######" formatter; every other
            // representation gets the digits-of-precision formatter with format "0".
            if (graph.RepresentationType.IsWaveform() || (graph.RepresentationType.IsArray() && graph.RepresentationType.GetElementType().IsWaveform()))
            {
                return DefaultWaveformXAxisFormatter;
            }

            return DefaultDigitsOfPrecisionAxisFormatter;
        }

        /// <summary>
        /// Gets the color of the plots.
        /// </summary>
        /// <param name="graphModel">The graph model.</param>
        /// <param name="plot">The plot.</param>
        /// <returns>
        /// Color
        /// </returns>
        public static SMBrush GetPlotColor(this IRenderableGraphModel graphModel, RenderablePlotModel plot)
        {
            // The plot's own renderer brush wins; the lists below are consulted only when it is
            // null.
            var color = plot.Renderer.GetRendererBrush();
            if (color is null)
            {
                IList<PlotRendererModel> renderers = graphModel.Renderers;

                int index = graphModel.Plots.IndexOf(plot);
                if (renderers.Count > 0)
                {
                    // Example: plot index 7 with 3 graph renderers uses renderer 1.
                    var rendererIndex = index % renderers.Count;
                    color = renderers[rendererIndex].GetRendererBrush();
                }
                else
                {
                    // When the graph has no renderers, the brush is the Stroke of a fallback
                    // renderer, picked by the same modulo and read as a LinePlotRenderer.
                    color = SMBrush.FromBrush(PlotRenderer.FallbackRenderers[index % PlotRenderer.FallbackRenderers.Count].To<LinePlotRenderer>().Stroke);
                }
            }

            return color;
        }

        /// <summary>
        /// Get a child's index from its parent more efficiently than IModel, which is searching all children to compare references. 
        /// This only checks for the expected type, which narrows down the field a lot faster than comparing references for absolutely every child.
        /// </summary>
        /// <typeparam name="TModel"> The type of the model. </typeparam>
        /// <param name="parent"> Parent of model. </param> 
        /// <param name="child"> Model instance whose index is to be found . </param>
        /// <returns>Child Index</returns>        
        public static int GetChildModelIndex<TModel>(this UIModel parent, TModel child) where TModel : UIModel
        {
            // OfType filters before IndexOf, so the result is the position among TModel children
            // only, not among all components.
            var index = parent.Components.OfType<TModel>().IndexOf(child);
            // A child that is not found (-1) is clamped to 0, the same value as the first child.
            return Math.Max(0, index);
        }
    }
}
