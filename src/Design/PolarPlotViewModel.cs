/*
 * Wraps a polar plot source element in a designer view model that builds a PolarPlot view and a
 * PlotViewMonitor for it. It also supplies the plot's neutral icon and fills the configuration
 * pane with plot style, line and point style editors. The base class calls CreatePlotView and then
 * CreatePlotMonitor, and the owning graph reaches the resulting monitor through the
 * IGraphViewModelComponent members.
 */
using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Createable View Model for the <see cref="PolarPlot"/> Source Model Element.
    /// </summary>
    public class PolarPlotViewModel : RenderablePlotViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Constructor for PolarPlotViewModel.
        /// </summary>
        /// <param name="model">model element to represent using this view model</param>
        public PolarPlotViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public PolarPlotModel PlotModel => (PolarPlotModel)Model;

        /// <summary>
        /// Gets the associated plot element.
        /// </summary>
        public PolarPlot PlotElement => (PolarPlot)ProxiedElement;

        /// <inheritdoc />
        protected override Primitives.PlotBase CreatePlotView()
        {
            // Returns a PolarPlot, the same type PlotElement casts ProxiedElement to, so the two
            // must stay in step.
            return new PolarPlot();
        }

        /// <inheritdoc />
        protected override object CreatePlotMonitor(Primitives.PlotBase plot)
        {
            // The cast throws InvalidCastException if the plot handed in is not a RenderablePlot;
            // a PolarPlot from CreatePlotView satisfies it.
            return new PlotViewMonitor(this, (Primitives.RenderablePlot)plot);
        }

        #region IGraphViewModelComponent commands

        /// <summary>
        /// Explicit implementation: the owner is stored here but is reachable only through the
        /// interface.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <summary>
        /// Exposes the base class's PlotMonitor; nothing is built here.
        /// </summary>
        IViewMonitor IGraphViewModelComponent.ViewMonitor => PlotMonitor;
        #endregion

        #region IUIViewModel

        /// <inheritdoc />
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                // Iterator: a fresh icon entry is yielded each time RenderData is enumerated.
                yield return new ViewModelIconData(this)
                {
                    ImageUri = new ResourceUri(typeof(PolarPlotViewModel), "Resources/FrontPanel/NeutralPolarPlot")
                };
            }
        }

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            using (context.AddConfigurationPaneHeaderContent())
            {
                AddConfigurationPanelHeaderContent(context);
            }

            using (context.AddConfigurationPaneContent())
            {
                // Default group holds only the plot style gallery.
                using (context.AddGroup(ConfigurationPaneCommands.DefaultGroupCommand))
                {
                    context.Add(GraphPlotCommands.PolarPlotStyleCommand, GalleryFactory.ForConfigurationPane);
                }

                // Visual style group lists the line options first, then the point style combo box.
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    GraphPlotCommands.AddLineOptionsContent(context);
                    context.Add(GraphPlotCommands.SetPointStyleCommand,
                        ChoiceComboBoxFactory.ForConfigurationPane);
                }
            }
        }
        #endregion
    }
}
