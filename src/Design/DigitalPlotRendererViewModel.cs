/*
 * Editor view model that proxies a DigitalPlotRenderer view object for a renderer model and keeps
 * it in step with the DigitalPlot it belongs to. Model property changes arrive through
 * SetProperty, which copies them onto the proxied renderer and then calls UpdateRenderer to push
 * that renderer into the plot's group or signal renderer slot, chosen by the model's IsGroup flag.
 * When the owning DigitalPlotViewModel's plot monitor reports that a change came from the view,
 * SetProperty does nothing and UpdateRenderer works the other way, making the entry proxy the
 * renderer the plot already holds. Owner must be set before Plot is assigned, because the Plot
 * setter reads Owner.PlotMonitor.
 */
using System;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Controls.Converters;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using Color = System.Windows.Media.Color;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Represents a DigitalPlotRenderer model in the editor.
    /// </summary>
    public class DigitalPlotRendererViewModel : NonVisualUIViewModel
    {
        /// <summary>
        /// Plot whose group or signal renderer slot this view model feeds; UpdateRenderer does
        /// nothing while it is null.
        /// </summary>
        private DigitalPlot _plot;

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalPlotRendererViewModel"/> class.
        /// Creates a new DigitalPlotRendererViewModel instance.
        /// </summary>
        /// <param name="model">The model the view model is displaying.</param>
        public DigitalPlotRendererViewModel(DigitalPlotRendererModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the model as a Graph DigitalPlotRendererModel instance.
        /// </summary>
        public DigitalPlotRendererModel RendererModel => (DigitalPlotRendererModel)Model;

        /// <summary>
        /// Gets the proxied element as the DigitalPlotRenderer View instance.
        /// </summary>
        public DigitalPlotRenderer RendererElement => (DigitalPlotRenderer)ProxiedElement;

        /// <summary>
        /// Gets or sets Plot
        /// </summary>
        public DigitalPlot Plot
        {
            get => _plot;
            set
            {
                _plot = value;
                // Assigning a plot synchronizes it with the renderer at once, and the owner's
                // monitor decides the direction, so Owner must already be set.
                UpdateRenderer(Owner.PlotMonitor.IsFromView);
            }
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            return new DigitalPlotRenderer();
        }

        /// <summary>
        /// Set by DigitalPlotViewModel.AddComponent before Plot is assigned; gives access to the
        /// plot monitor that reports view-originated changes.
        /// </summary>
        internal DigitalPlotViewModel Owner { get; set; }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // The plot monitor will set the view properties
            if (Owner != null && Owner.PlotMonitor.IsFromView)
            {
                // Skipped so that a change flowing from view to model is not written back onto the
                // view; with a null Owner every change goes through.
                return;
            }

            switch (identifier.Name)
            {
                case "Stroke":
                    // A null brush in the model gives the renderer a null WPF brush.
                    RendererElement.Stroke = ((SMBrush)value)?.ToBrush();
                    // Each handled case pushes the renderer into the plot again so the plot picks
                    // up the changed appearance.
                    UpdateRenderer();
                    break;
                case "StrokeThickness":
                    RendererElement.StrokeThickness = (double)value;
                    UpdateRenderer();
                    break;
                case "ValuePresenter":
                    // The presenter is stored as a string; a null, empty or non-string value
                    // leaves the formatter null, which clears the renderer's presenter.
                    var presenterString = value as string;
                    ValueFormatter valueFormatter = null;
                    if (!String.IsNullOrEmpty(presenterString))
                    {
                        var converter = new ValueFormatterConverter();
                        valueFormatter = (ValueFormatter)converter.ConvertFromInvariantString(presenterString);
                        // Font settings come from the renderer model's owner only when that owner
                        // is a UI component, so the presented values use its content font.
                        var model = Model.Owner as UIComponentModel;
                        if (model != null)
                        {
                            valueFormatter.FontFamily = model.ContentFont.AsWpfFontFamily;
                            valueFormatter.FontSize = model.ContentFont.AsWpfFontSize;
                            valueFormatter.FontStyle = model.ContentFont.AsWpfFontStyle;
                            valueFormatter.FontWeight = model.ContentFont.AsWpfFontWeight;
                        }
                    }
                    RendererElement.ValuePresenter = valueFormatter;
                    UpdateRenderer();
                    break;
                case "RenderMode":
                    RendererElement.RenderMode = (DigitalRenderMode)value;
                    UpdateRenderer();
                    break;
                case "TransitionLocation":
                    RendererElement.TransitionLocation = (DigitalTransitionLocation)value;
                    UpdateRenderer();
                    break;
                // IsGroup is not forwarded to the view; UpdateRenderer only reads it to pick the
                // plot slot.
                case "IsGroup":
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Updates the renderer.
        /// </summary>
        /// <param name="fromView">Indicates when the renderer update is done from the view.</param>
        private void UpdateRenderer(bool fromView = false)
        {
            // There is nothing to synchronize until both a renderer model and a plot are present.
            if (RendererModel == null || Plot == null)
            {
                return;
            }

            if (fromView && Plot != null)
            {
                // Change came from the view, so the renderer the plot now holds becomes this view
                // model's proxied element.
                Entry.ProxiedElement = RendererModel.IsGroup
                    ? Plot.GroupRenderer
                    : Plot.SignalRenderer;
            }
            else
            {
                // Change came from the model, so this view model's own renderer replaces the
                // plot's renderer in the slot selected by IsGroup.
                var proxy = RendererElement;
                if (RendererModel.IsGroup)
                {
                    Plot.GroupRenderer = proxy;
                }
                else
                {
                    Plot.SignalRenderer = proxy;
                }
            }

        }
    }
}
