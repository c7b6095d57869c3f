/*
 * Adds a ValueChangedDiagramEvent for this control to the diagram events that PanelControlModel
 * sets up, so each selection control subclass offers a value-changed event along with the
 * inherited ones.
 */
using System.Collections.Generic;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Represents selection control model.
    /// </summary>
    public abstract class SelectionControlModel : PanelControlModel
    {
        /// <inheritdoc/>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            var diagramEvents = base.SetupDiagramEvents();
            diagramEvents.Add(new ValueChangedDiagramEvent(this));
            return diagramEvents;
        }
    }
}
