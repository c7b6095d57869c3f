/*
 * Declares the tree control's selection-changed diagram event. It passes the base event a fixed
 * id, the runtime behavior's index id, a localized name, and the runtime behavior's name and
 * namespace. The event data factory is built from the tree's selection mode as it stands when the
 * factory is created. The event data node shows the old and new selection by default.
 */
using NationalInstruments.Controls.CommonModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.PanelCommon.CommonModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.CommonModel;
using System.Collections.Generic;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Defines a Selection event
    /// </summary>
    public class TreeSelectionChangedDiagramEvent : ControlDiagramEvent
    {
        private static readonly string SelectionChangeId = "{1B69D1DB-B701-4D6D-B5B0-3EA4FF0E9888}";
        public static readonly uint TreeSelectionChangedIndexId = TreeSelectionChangedEventBehavior.SelectionChangedEventIndexId;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeSelectionChangedDiagramEvent"/> class.
        /// </summary>
        /// <param name="eventSource">The model to which this event and its behavior is attached.</param>
        public TreeSelectionChangedDiagramEvent(VisualModel eventSource)
            : base(eventSource, SelectionChangeId, TreeSelectionChangedIndexId, LocalizedStrings.TreeSelectionChangedDiagramEvent_TreeSelectionChangedEventName, "TreeSelectionChangedEventBehavior", "clr-namespace:NationalInstruments.Controls.Runtime;assembly=NationalInstruments.Controls.Runtime")
        { }
        
        /// <inheritdoc />
        protected override IControlEventDataFactory CreateControlEventDataFactory(IControlReferenceTypeProvider controlReferenceTypeProvider)
        {
            // The cast assumes the event source is a TreeControlModel; any other VisualModel
            // throws here.
            var selectionMode = ((TreeControlModel)EventSource).SelectionMode;
            // ZeroOrOne and One count as single selection. Any other mode passes false, so the
            // factory is told the selection can hold several items.
            var isSelectionSingle = (selectionMode == SMTreeSelectionMode.ZeroOrOne || selectionMode == SMTreeSelectionMode.One);
            return new TreeSelectionChangedEventDataFactory(EventName, isSelectionSingle, controlReferenceTypeProvider);
        }

        /// <inheritdoc />
        public override IEnumerable<string> DefaultEventDataNodeProperties
        {
            get { return new[] { "OldSelection", "NewSelection" }; }
        }
    }
}
