/*
 * Connects a CartesianPlotModel to a Plot view on the design surface, supplying the view and a
 * PlotViewMonitor to the base class through CreatePlotView and CreatePlotMonitor. Model property
 * changes arrive in SetProperty, which turns the monitor's view notifications off, applies the
 * change and turns them back on. The horizontal and vertical scale properties are resolved to axis
 * view-models that sit under the plot owner's view-model, and the resulting axis elements are
 * assigned to the Plot; every other property goes to the base class. The view-model also adds
 * configuration-pane commands and exposes its monitor and graph owner through
 * IGraphViewModelComponent.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.ViewModels;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Sets the view-model for the CartesianPlotModel
    /// </summary>
    [ExportViewModel(typeof(CartesianPlotModel), typeof(LabVIEWProvider))]
    public class CartesianPlotViewModel : RenderablePlotViewModel, IGraphViewModelComponent
    {
        /// <summary>
        /// Initailizes the plot.
        /// </summary>
        /// <param name="model">The plot model.</param>
        public CartesianPlotViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Raises the base class's model-visual-removing notification with both of its flags set to
        /// false.
        /// </summary>
        internal void NotifyPlotRemoved()
        {
            NotifyModelVisualRemoving(false, false);
        }

        /// <summary>
        /// Gets the plot model.
        /// </summary>
        public CartesianPlotModel PlotModel
        {
            // The cast expects the model to be a CartesianPlotModel, the model type the export
            // attribute registers this view-model for; any other model type throws
            // InvalidCastException.
            get { return (CartesianPlotModel)Model; }
        }

        /// <summary>
        /// Gets the plot element.
        /// </summary>
        /// <value>The graph element.</value>
        public Plot PlotElement
        {
            // The proxied element is expected to be the Plot built by CreatePlotView, so the cast
            // matches that view.
            get { return (Plot)ProxiedElement; }
        }

        /// <inheritdoc />
        protected override PlotBase CreatePlotView()
        {
            return new Plot();
        }

        /// <inheritdoc />
        protected override object CreatePlotMonitor(PlotBase plot)
        {
            // The cast to Plot matches the view type that CreatePlotView returns.
            return new PlotViewMonitor(this, (Plot)plot);
        }
        
        /// <summary>
        /// Returns the render data for this view-model.
        /// </summary>
        protected override IEnumerable<RenderData> RenderData
        {
            get
            {
                // Yields a single icon entry, the neutral plot image, as this view-model's only
                // render data.
                yield return new ViewModelIconData(this) { ImageUri = new ResourceUri(typeof(CartesianPlotViewModel), "Resources/FrontPanel/NeutralPlot") };
            }
        }

        /// <summary>
        /// Sets a property of the plot.
        /// </summary>
        /// <param name="identifier">The property being set.</param>
        /// <param name="value">The value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Suppresses view notifications from the plot monitor while the model value is pushed
            // into the view; the flag is cleared again after the switch.
            PlotMonitor.DisableViewNotifications = true;

            switch (identifier.Name)
            {
                // setting the plot's axis is deferred until we have both the correct view models 
                // created (which depends on having a graph parent, which property notifications
                // cause us to wait until).
                case "HorizontalScale":
                    {
                        // A null scale leaves the plot's current horizontal scale in place.
                        if (value != null)
                        {
                            // Axis view-models are children of the plot owner's view-model, so
                            // that parent is found or created before the axis view-model is looked
                            // up under it.
                            var parent = EditControl.FindOrCreateViewModelForModel(ParentViewModel, PlotModel.Owner);
                            // The cast requires the value to be a CartesianAxisModel.
                            var axisViewModel = (CartesianAxisViewModel)EditControl.FindOrCreateViewModelForModel(parent, (CartesianAxisModel)value);
                            if (axisViewModel != null)
                            {
                                // The axis view has to exist before its AxisElement is read;
                                // otherwise there would be no element to give the plot.
                                axisViewModel.EnsureViewCreated();
                                PlotElement.HorizontalScale = axisViewModel.AxisElement;
                            }
                        }
                        break;
                    }

                // Mirrors the horizontal case, but assigns the resolved axis element as the plot's
                // vertical scale.
                case "VerticalScale":
                    {
                        if (value != null)
                        {
                            var parent = EditControl.FindOrCreateViewModelForModel(ParentViewModel, PlotModel.Owner);
                            var axisViewModel = (CartesianAxisViewModel)EditControl.FindOrCreateViewModelForModel(parent, (CartesianAxisModel)value);
                            if (axisViewModel != null)
                            {
                                axisViewModel.EnsureViewCreated();
                                PlotElement.VerticalScale = axisViewModel.AxisElement;
                            }
                        }
                        break;
                    }

                default:
                    // All other properties are handled by the base view-model.
                    base.SetProperty(identifier, value);
                    break;
            }

            PlotMonitor.DisableViewNotifications = false;
        }

        /// <summary>
        /// Picks the brush for the first active renderer, checked in the fixed order line, point,
        /// bar, area; with both Point and Bar flags set it returns PointFill, and with no flags it
        /// returns null.
        /// </summary>
        private SMBrush GetPlotColor()
        {
            var model = (CartesianPlotModel)Model;
            var renderers = model.GetRenderers();
            var renderModel = model.Renderer;

            if (renderers.HasFlag(Renderers.Line))
                return renderModel.LineStroke;

            if (renderers.HasFlag(Renderers.Point))
                return renderModel.PointFill;

            if (renderers.HasFlag(Renderers.Bar))
                return renderModel.BarFill;

            if (renderers.HasFlag(Renderers.Area))
                return renderModel.AreaFill;

            return null;
        }

        /// <inheritdoc />
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                // The default group holds the plot style gallery.
                using (context.AddGroup(ConfigurationPaneCommands.DefaultGroupCommand))
                    context.Add(GraphPlotCommands.CartesianPlotStyleCommand, GalleryFactory.ForConfigurationPane);

                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    // The last argument lets a derived view-model limit the colour choices offered
                    // by the line options.
                    GraphPlotCommands.AddLineOptionsContent(context, false, ShowMorePlotColors);
                    context.Add(GraphPlotCommands.SetPlotFillStyleCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                    context.Add(GraphPlotCommands.SetPointStyleCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                    context.Add(GraphPlotCommands.InterpolationCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                }

                using (context.AddGroup(GraphCommands.PlotAxesGroupCommand))
                {
                    // The Y axis chooser is added before the X axis chooser, so it appears first
                    // in the axes group.
                    context.Add(GraphPlotCommands.SetYAxisForPlotComboBoxCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                    context.Add(GraphPlotCommands.SetXAxisForPlotComboBoxCommand, ChoiceComboBoxFactory.ForConfigurationPane);
                }
            }
        }

        /// <summary>
        /// Indicates if the plot is able to display more colors in the UI.
        /// </summary>
        /// <see cref="GraphPlotCommands.AddLineOptionsContent"/>
        protected virtual bool ShowMorePlotColors
        {
            // Derived view-models can override this to return false and offer fewer plot colours.
            get { return true; }
        }

        /// <inheritdoc />
        GraphBaseViewModel IGraphViewModelComponent.GraphOwner { get; set; }

        /// <inheritdoc />
        IViewMonitor IGraphViewModelComponent.ViewMonitor
        {
            // The graph sees this plot's monitor as its view monitor.
            get { return PlotMonitor; }
        }
    }
}
