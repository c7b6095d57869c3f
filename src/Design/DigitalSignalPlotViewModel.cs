/*
 * Editor view model for one signal plot inside a digital plot; it creates a DigitalSignalPlot view
 * and exposes it through PlotElement. DigitalPlotViewModel adds it to its SignalComponents, gives
 * it the same graph owner and inserts PlotElement into the parent's SignalPlots at its model's
 * position. It offers line styling, display mode and transition location commands, and handles no
 * label or content fonts.
 */
using System.Collections.Generic;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A view model for a DigitalSignalPlot on a DigitalGraph.
    /// </summary>
    public class DigitalSignalPlotViewModel : PlotBaseViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignalPlotViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DigitalSignalPlotViewModel(NationalInstruments.SourceModel.Element model)
            : base(model)
        {
        }

        #region Properties

        /// <summary>
        /// Gets a strongly typed DigitalSignalPlotModel
        /// </summary>
        public DigitalSignalPlotModel PlotModel => (DigitalSignalPlotModel)Model;

        #endregion

        #region Runtime View Properties
        /// <summary>
        /// Gets the plot.
        /// </summary>
        /// <value>The plot.</value>
        public DigitalSignalPlot PlotElement
        {
            // Null until the view is created; the parent plot view model calls EnsureViewCreated
            // before it reads this.
            get { return (DigitalSignalPlot)ProxiedElement; }
        }

        #endregion

        #region ViewModel<T> overriden methods

        /// <inheritdoc/>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            // Same line style and layout commands as the parent digital plot, but without the font
            // or radix settings.
            using (context.AddConfigurationPaneContent())
            {
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    //Edit line styling commands
                    GraphPlotCommands.AddLineOptionsContent(context, true);
                }

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    // Edit DigitalPlot specific commands.
                    context.Add(GraphPlotCommands.SetDigitalPlotDisplayModeCommandInstance,
                        ChoiceRadioGroupFactory.ForConfigurationPane);
                    context.Add(GraphPlotCommands.SetDigitalTransitionLocationCommandInstance,
                        ChoiceRadioGroupFactory.ForConfigurationPane);
                }
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                // Icon that represents the signal plot in the editor.
                yield return new ViewModelIconData(this) { ImageUri = new ResourceUri(typeof(DigitalSignalPlotViewModel), "Resources/FrontPanel/NeutralDigitalSignalPlot") };
            }
        }

        /// <summary>
        /// Set by the parent DigitalPlotViewModel to its own graph owner when this plot is added.
        /// </summary>
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <summary>
        /// Gives graph code access to this plot's monitor through the component interface.
        /// </summary>
        IViewMonitor IGraphViewModelComponent.ViewMonitor => PlotMonitor;

        /// <inheritdoc/>
        protected override PlotBase CreatePlotView()
        {
            return new DigitalSignalPlot();
        }

        /// <summary>
        /// The standard selection adorner is turned off, as it is for the parent digital plot view
        /// model.
        /// </summary>
        public override bool ShowStandardSelectionAdorner
        {
            get { return false; }
        }

        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Every property is forwarded to the base class.
            switch (identifier.Name)
            {
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        #endregion ViewModel<T> overriden methods

        #region IGraphModelComponent Members
        /// <inheritdoc />
        public override void SetLabelFontToView()
        {
            //Don't handle labels.
        }

        /// <inheritdoc />
        public override void SetContentFontToView()
        {
            //Don't do anything, we don't have any text on the plot.
        }
        #endregion IGraphModelComponent Members
    }
}
