using System.Collections.Generic;

using NationalInstruments.Controls.CommonModel;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.PanelCommon.CommonModel;
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.CommonModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Defines a Tree Item Closed event
    /// </summary>
    public class TreeItemClosedDiagramEvent : TreeItemFoldingChangedDiagramEvent
    {
        /// <summary>
        /// Fixed ID for the closed event. It differs from the opened event's ID.
        /// </summary>
        private static readonly string ItemClosedId = "{6C4A7AD1-D46D-4633-9209-8B3102ADFAFC}";
        /// <summary>
        /// Taken from the runtime behavior, so design time and runtime use the same index.
        /// </summary>
        public static readonly uint TreeItemClosedIndexId = TreeItemClosedEventBehavior.TreeItemClosedIndexId;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeItemClosedDiagramEvent"/> class.
        /// </summary>
        /// <param name="eventSource">The model to which this event and its behavior is attached.</param>
        public TreeItemClosedDiagramEvent(VisualModel eventSource)
            : base(eventSource, ItemClosedId, TreeItemClosedIndexId, LocalizedStrings.TreeItemClosedDiagramEvent_TreeItemClosedEventName, "TreeItemClosedEventBehavior", "clr-namespace:NationalInstruments.Controls.Runtime;assembly=NationalInstruments.Controls.Runtime")
        { }
    }

    /// <summary>
    /// Defines a Tree Item Folding changed event
    /// </summary>
    public abstract class TreeItemFoldingChangedDiagramEvent : ControlDiagramEvent
    {
        /// <summary>
        /// Shared base for opened and closed events, which differ only in ID, index, name and
        /// behavior. The behavior name and clr-namespace are plain strings, so renaming or moving
        /// the runtime behavior classes is not caught at compile time.
        /// </summary>
        protected TreeItemFoldingChangedDiagramEvent(VisualModel eventSource, string eventId, uint eventIndex, string eventName, string eventBehaviorName, string eventBehaviorNamespace)
            : base(eventSource, eventId, eventIndex, eventName, eventBehaviorName, eventBehaviorNamespace)
        { }

        /// <inheritdoc />
        protected override IControlEventDataFactory CreateControlEventDataFactory(IControlReferenceTypeProvider controlReferenceTypeProvider)
        {
            // Both folding events build the same kind of data factory, distinguished only by event
            // name.
            return new TreeItemFoldingChangedEventDataFactory(EventName, controlReferenceTypeProvider);
        }

        /// <inheritdoc />
        public override IEnumerable<string> DefaultEventDataNodeProperties
        {
            // Event data properties shown by default on the event data node.
            get { return new[] { "Location", "Data" }; }
        }
    }

    /// <summary>
    /// Defines a Tree Item Opened event
    /// </summary>
    public class TreeItemOpenedDiagramEvent : TreeItemFoldingChangedDiagramEvent
    {
        /// <summary>
        /// Fixed ID for the opened event. It differs from the closed event's ID.
        /// </summary>
        private static readonly string ItemOpenedId = "{F15EEBAF-E49D-4B9E-87DA-1E4E2EF27C7B}";
        /// <summary>
        /// Taken from the runtime behavior, so design time and runtime use the same index.
        /// </summary>
        public static readonly uint TreeItemOpenedIndexId = TreeItemOpenedEventBehavior.TreeItemOpenedIndexId;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeItemOpenedDiagramEvent"/> class.
        /// </summary>
        /// <param name="eventSource">The model to which this event and its behavior is attached.</param>
        public TreeItemOpenedDiagramEvent(VisualModel eventSource)
            : base(eventSource, ItemOpenedId, TreeItemOpenedIndexId, LocalizedStrings.TreeItemOpenedDiagramEvent_TreeItemOpenedEventName, "TreeItemOpenedEventBehavior", "clr-namespace:NationalInstruments.Controls.Runtime;assembly=NationalInstruments.Controls.Runtime")
        { }
    }
}
