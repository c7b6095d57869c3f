/*
 * Editor view model for a digital table control: it creates the DigitalTable view, forwards model
 * property changes to it and writes the user's edits of the digital data back to the model.
 * InitializeView subscribes to the view's data change and unload events and binds the table's
 * scale factor to the document editor's WindowZoom; DigitalWaveformViewerViewModel reuses it for
 * its own view. DigitalTableOnDigitalDataChanged commits view-sourced data inside an editing
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using NationalInstruments.Controls.Primitives.Tables;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The editor view model for DigitalTable.
    /// </summary>
    public class DigitalTableViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalTableViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DigitalTableViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            var digitalTableView = new DigitalTable();
            // Each view goes through InitializeView so that data edits reach the model and the
            // zoom is followed.
            InitializeView(digitalTableView);
            return digitalTableView;
        }

        /// <inheritdoc />
        protected override ResourceUri ForegroundUri
        {
            get
            {
                return new ResourceUri(typeof(DigitalTableViewModel), "Resources/FrontPanel/NeutralDigitalTable");
            }
        }

        /// <inheritdoc />
        public override System.Collections.Generic.IEnumerable<Type> SkinTypes => System.Linq.Enumerable.Empty<Type>();

        /// <summary>
        /// Initializes the view.
        /// With all transfered sets between view <-> VM
        /// </summary>
        /// <param name="view">The view.</param>
        protected virtual void InitializeView(DigitalTable view)
        {
            // Data changes are written back to the model by DigitalTableOnDigitalDataChanged, but
            // only when they come from the view.
            view.DigitalDataChanged += DigitalTableOnDigitalDataChanged;
            view.Unloaded += ViewOnUnloaded;

            // The viewer needs to know the scale that we are zooming with.
            view.SetBinding(VirtualizedGrid.ScaleFactorProperty, new Binding("WindowZoom") { Source = DocumentEditor });
        }

        /// <summary>
        /// Removes this handler from the view that raised Unloaded.
        /// </summary>
        private void ViewOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            ((DigitalTable)sender).Unloaded -= ViewOnUnloaded;
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // ProxiedElement is used as a DigitalTable; DigitalWaveformViewerViewModel handles
            // IsReadOnly itself before reaching this method.
            var digitalTableCore = ProxiedElement as DigitalTable;
            switch (identifier.Name)
            {
                case "DigitalData":
                    digitalTableCore.DigitalData = (DigitalWaveform)value;
                    break;

                case nameof(DigitalTable.IsReadOnly):
                    // The read-only flag is shown through the render indicator instead of being
                    // set on the table.
                    ViewAppearance.SetRenderIndicator(digitalTableCore, (bool)value);
                    break;

                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// On digital data changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="eventArgs">event args</param>
        private void DigitalTableOnDigitalDataChanged(object sender, ValueChangedEventArgs<object> eventArgs)
        {
            // Only changes whose source is the view are committed; any other source is ignored.
            if (eventArgs.Source == PropertyChangeSource.View)
            {
                if (Model != null)
                {
                    // The data is assigned and committed inside a single editing transaction named
                    // Update value.
                    using (var transaction = Model.TransactionManager.BeginTransaction("Update value", TransactionPurpose.TransactionPurposeEditing))
                    {
                        (Model as DigitalViewerModelBase).DigitalData = ((DigitalTable)ProxiedElement).DigitalData;
                        transaction.Commit();
                    }
                }
            }
        }
    }
}
