using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The view model for the IntensityGraphModel: a graph with cartesian axes, one color scale
    /// and cursors. Its data is not modelled as plots, so a run adds no plot models.
    /// </summary>
    public class IntensityGraphViewModel : RenderableGraphViewModel, IGraphViewModelWithCursors, IGraphViewModelWithPlotAreaMargin
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntensityGraphViewModel"/> class.
        /// </summary>
        /// <param name="model">The intensity graph model.</param>
        public IntensityGraphViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the runtime intensity graph this view model shows its model in.
        /// </summary>
        public IntensityGraph GraphElement => ProxiedElement as IntensityGraph;

        /// <summary>
        /// Gets the intensity graph model.
        /// </summary>
        public IntensityGraphModel GraphModel => Model as IntensityGraphModel;

        /// <inheritdoc />
        IEnumerable<CursorViewModel> IGraphViewModelWithCursors.Cursors => AllComponents.OfType<CursorViewModel>();

        /// <inheritdoc />
        public Thickness DesiredPlotAreaMargin => GraphElement?.DesiredPlotAreaMargin ?? new Thickness();

        /// <inheritdoc />
        public Thickness PlotAreaMargin => GraphElement?.PlotAreaMargin ?? new Thickness();

        /// <inheritdoc />
        public override object CreateView()
        {
            return new IntensityGraph();
        }

        /// <inheritdoc />
        protected override void AddComponentToGraph(IUIViewModel componentViewModel)
        {
            if (componentViewModel is CartesianAxisViewModel axisViewModel)
            {
                axisViewModel.EnsureViewCreated();
                // The axis keeps the position its model has among the graph's axes.
                int index = GraphModel.Axes.IndexOf(axisViewModel.AxisModel);
                GraphElement.Axes.Remove(axisViewModel.AxisElement);
                GraphElement.Axes.Insert(System.Math.Min(System.Math.Max(index, 0), GraphElement.Axes.Count), axisViewModel.AxisElement);
            }
            else if (componentViewModel is ColorScaleViewModel colorScaleViewModel)
            {
                colorScaleViewModel.EnsureViewCreated();
                GraphElement.ColorScale = colorScaleViewModel.ColorScaleElement;
            }
            else if (componentViewModel is CursorViewModel cursorViewModel)
            {
                cursorViewModel.EnsureViewCreated();
                if (!GraphElement.Children.Contains(cursorViewModel.CursorElement))
                {
                    GraphElement.Children.Add(cursorViewModel.CursorElement);
                }
            }
        }

        /// <inheritdoc />
        protected override void RemoveComponentFromGraph(IUIViewModel componentViewModel)
        {
            if (componentViewModel is CartesianAxisViewModel axisViewModel)
            {
                GraphElement.Axes.Remove(axisViewModel.AxisElement);
            }
            else if (componentViewModel is ColorScaleViewModel colorScaleViewModel)
            {
                if (GraphElement.ColorScale == colorScaleViewModel.ColorScaleElement)
                {
                    GraphElement.ColorScale = null;
                }
            }
            else if (componentViewModel is CursorViewModel cursorViewModel)
            {
                GraphElement.Children.Remove(cursorViewModel.CursorElement);
            }
        }

        /// <inheritdoc />
        /// <remarks>The axes keep their design-time ranges after a run.</remarks>
        protected override void UpdateAxesOnRunFinished(LayeredGraph runtimeGraph, bool needsAutoScale)
        {
        }

        /// <inheritdoc />
        /// <remarks>The intensity data is not modelled as plots: no plot model is made.</remarks>
        protected override PlotBaseModel CreateNewPlotModelOnRunFinished(IPlotObserver runtimePlot)
        {
            return null;
        }

        /// <inheritdoc />
        protected override void UpdatePlotModelOnRunFinished(PlotBaseModel plotBaseModel, IPlot runtimePlot)
        {
        }
    }
}
