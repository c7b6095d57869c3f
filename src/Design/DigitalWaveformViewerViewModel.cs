/*
 * Editor view model for a digital waveform viewer that reuses the digital table view model's setup
 * and property handling but creates a DigitalWaveformViewer view and treats the read-only flag in
 * its own way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The editor view model for DigitalWaveformViewer.
    /// </summary>
    public class DigitalWaveformViewerViewModel : DigitalTableViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalWaveformViewerViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DigitalWaveformViewerViewModel(Element model) : base(model)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<Type> SkinTypes => System.Linq.Enumerable.Empty<Type>();

        /// <inheritdoc />
        public override object CreateView()
        {
            var digitalWaveViewer = new DigitalWaveformViewer();
            // Goes through the base InitializeView so the viewer gets the same data and zoom
            // wiring as a table.
            InitializeView( digitalWaveViewer );
            return digitalWaveViewer;
        }
        
        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var waveformViewer = (DigitalWaveformViewer)ProxiedElement;
            // For IsReadOnly the viewer itself is always left editable and the model value only
            // drives the render indicator; every other property goes to the table handling in the
            // base class.
            if (identifier.Name == nameof(DigitalTable.IsReadOnly))
            {
                waveformViewer.IsReadOnly = false;
                ViewAppearance.SetRenderIndicator(waveformViewer, (bool)value);
            }
            else
            {
                base.SetProperty(identifier, value);
            }
        }
    }
}
