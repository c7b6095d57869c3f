using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using NationalInstruments.Common.SourceModel;
using NationalInstruments.Common.SourceModel.Enums;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Custom;
using NationalInstruments.Controls.Design.Common;
using NationalInstruments.Controls.Header;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using PlotRenderer = NationalInstruments.Controls.Rendering.PlotRenderer;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base class for the ViewModels of plots which use renderers.
    /// </summary>
    public abstract class RenderablePlotViewModel : PlotBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderablePlotViewModel"/> class.
        /// </summary>
        /// <param name="model">The source model element.</param>
        protected RenderablePlotViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the Plot Element.
        /// </summary>
        private RenderablePlot RenderablePlotElement => (RenderablePlot)ProxiedElement;

        /// <summary>
        /// Add child component to viewmodel.
        /// </summary>
        /// <param name="componentViewModel">The child component viewodel.</param>
        public override void AddComponent(IUIViewModel componentViewModel)
        {
            // View notifications stay off while the renderer child is wired to this plot, so the
            // assignments below are not written back into the model as view edits.
            PlotMonitor.DisableViewNotifications = true;
            base.AddComponent(componentViewModel);
            if (componentViewModel is PlotRendererViewModel vm)
            {
                // The renderer view model gets its owner and a view before it is pointed at a
                // renderer or plot.
                vm.Owner = this;
                vm.EnsureViewCreated();
                // When the change came from the view, the entry proxies the renderer the view
                // supplied, which the monitor's SetProperty stored in RendererFromView.
                if (PlotMonitor.IsFromView)
                {
                    vm.Entry.ProxiedElement = ((RenderablePlotModel)Model).RendererFromView;
                }

                // The cast yields null while no view exists; the plot link is then left unset.
                if (RenderablePlotElement != null)
                {
                    vm.Plot = RenderablePlotElement;
                }
            }

            // This is reached only if nothing above throws.
            PlotMonitor.DisableViewNotifications = false;
        }

        /// <summary>
        /// Handles child component removal.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="oldComponent">The old component.</param>
        /// <param name="transactionItem">The transaction item.</param>
        public override void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
            // Notifications are suppressed so that clearing the view's renderer is not echoed into
            // the model.
            PlotMonitor.DisableViewNotifications = true;
            base.ComponentRemoved(owner, oldComponent, transactionItem);
            if (RenderablePlotElement != null)
            {
                // The renderer is detached for any removed component, not only a renderer.
                RenderablePlotElement.Renderer = null;
            }

            PlotMonitor.DisableViewNotifications = false;
        }

        /// <summary>
        /// Gets a value indicating whether the standard selection adorner is shown.
        /// </summary>
        public override bool ShowStandardSelectionAdorner => false;

        /// <summary>
        /// Monitors the view for changes and notifies the view model.
        /// </summary>
        protected class PlotViewMonitor : PlotBaseViewModel.PlotBaseViewMonitor<RenderablePlot, RenderablePlotModel>
        {
            /// <summary>
            /// Identifier for the Renderer property.
            /// </summary>
            public static readonly DependencyProperty RendererProperty = DependencyProperty.Register(
                RendererName,
                typeof(object),
                typeof(PlotViewMonitor),
                new PropertyMetadata(OnPropertyChanged));

            /// <summary>
            /// The renderer name.
            /// </summary>
            protected const string RendererName = "Renderer";

            /// <summary>
            /// Initializes a new instance of the <see cref="PlotViewMonitor"/> class.
            /// </summary>
            /// <param name="owner">The owner.</param>
            /// <param name="plot">The plot.</param>
            public PlotViewMonitor(RenderablePlotViewModel owner, RenderablePlot plot)
                : base(owner, plot, RendererProperty)
            {
            }

            /// <summary>
            /// Gets the value from the model.
            /// </summary>
            /// <param name="model">The Model.</param>
            /// <param name="propertyName">Name of the property.</param>
            /// <returns>The retrieved value.</returns>
            protected override object GetModelValue(RenderablePlotModel model, string propertyName)
            {
                // Renderers are compared by key rather than by reference, so model and view
                // renderers with equal settings count as unchanged.
                if (propertyName == RendererName)
                {
                    if (model.HasRendererSet())
                    {
                        return model.Renderer.GetKeyForCompare();
                    }

                    // Without a renderer on the plot model, the key comes from the renderer the
                    // owning graph supplies for this plot. The owner must implement
                    // IRenderableGraphModel.
                    RenderablePlotModel plotModel = (RenderablePlotModel)((RenderablePlotViewModel)Owner).Model;
                    return ((IRenderableGraphModel)plotModel.Owner).GetRendererForPlot(plotModel).GetKeyForCompare();
                }

                return base.GetModelValue(model, propertyName);
            }

            /// <summary>
            /// Sets the value in the model.
            /// </summary>
            /// <param name="model">The Model.</param>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="value">The value.</param>
            protected override void SetProperty(RenderablePlotModel model, string propertyName, object value)
            {
                if (propertyName == RendererName)
                {
                    // The view's renderer object is kept as is, and its settings are copied into
                    // the model's own renderer. A non-null value that is not a PlotRenderer throws
                    // InvalidCastException.
                    model.RendererFromView = (PlotRenderer)value;
                    model.Renderer.UpdateFromRenderer((PlotRenderer)value);
                }
                else
                {
                    base.SetProperty(model, propertyName, value);
                }
            }

            /// <summary>
            /// Gets the converted view value.
            /// </summary>
            /// <param name="viewValue">The view value.</param>
            /// <returns>The converted view value.</returns>
            protected override object GetConvertedViewValue(object viewValue)
            {
                if (viewValue is PlotRenderer plotRenderer)
                {
                    // A temporary model is filled from the view's renderer so that its key has the
                    // same form as the one GetModelValue returns.
                    PlotRendererModel plotRendererModel = new PlotRendererModel();
                    plotRendererModel.UpdateFromRenderer(plotRenderer);
                    return plotRendererModel.GetKeyForCompare();
                }

                return base.GetConvertedViewValue(viewValue);
            }
        }
    }
}
