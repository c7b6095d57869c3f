// Stand-in for the host: the control diagram event (an event a control offers to the diagram, with
// the factory that describes its data) and the runtime pieces the tables, tree and data grid name.
using System;
using System.Collections.Generic;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.CommonModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.CommonModel
{
    /// <summary>Describes the data of one control event.</summary>
    public interface IControlEventDataFactory
    {
        string EventName { get; }

        NIType CreateEventDataType(PropertyBindingBehavior bindingBehavior);
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>An event a control raises on the diagram, run at run time by a named event behaviour.</summary>
    public abstract class ControlDiagramEvent : IDiagramEvent
    {
        protected ControlDiagramEvent(VisualModel eventSource, string eventId, uint eventIndex, string eventName, string eventBehaviorName, string eventBehaviorNamespace)
        {
            EventSource = eventSource;
            EventId = eventId;
            EventIndex = eventIndex;
            EventName = eventName;
            EventBehaviorName = eventBehaviorName;
            EventBehaviorNamespace = eventBehaviorNamespace;
        }

        public VisualModel EventSource { get; }

        public string EventId { get; }

        public uint EventIndex { get; }

        public string EventName { get; }

        public string EventBehaviorName { get; }

        public string EventBehaviorNamespace { get; }

        /// <summary>The event data properties shown on the event data node by default.</summary>
        public virtual IEnumerable<string> DefaultEventDataNodeProperties => Array.Empty<string>();

        /// <summary>The factory that describes the event's data.</summary>
        public IControlEventDataFactory GetEventDataFactory(IControlReferenceTypeProvider controlReferenceTypeProvider) =>
            CreateControlEventDataFactory(controlReferenceTypeProvider);

        protected abstract IControlEventDataFactory CreateControlEventDataFactory(IControlReferenceTypeProvider controlReferenceTypeProvider);
    }

    /// <summary>Whether a control may be placed in a type definition.</summary>
    public interface ITypeDefinitionControlBehavior
    {
        bool IsAllowedInTypeDefinition { get; }
    }
}

namespace NationalInstruments.Controls.Runtime
{
    /// <summary>The runtime behaviours that raise the tree's events; their event indexes.</summary>
    public static class TreeSelectionChangedEventBehavior
    {
        public const uint SelectionChangedEventIndexId = 1;
    }

    public static class TreeItemOpenedEventBehavior
    {
        public const uint TreeItemOpenedIndexId = 2;
    }

    public static class TreeItemClosedEventBehavior
    {
        public const uint TreeItemClosedIndexId = 3;
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>The XML namespaces of the runtime controls' design elements.</summary>
    public static class Constants
    {
        public const string Namespace = "http://www.ni.com/Controls.LabVIEW.Design";

        public const string ControlsNamespace = "http://www.ni.com/Controls.LabVIEW.Design";

        public const string LabVIEWDesignNamespace = ControlsNamespace;

        public const string ControlsLabViewDesignNS = ControlsNamespace;
    }

    /// <summary>The aggregates a data grid column can show under its cells.</summary>
    public enum LVDataGridColumnAggregateType
    {
        None,
        Average,
        Count,
        Minimum,
        Maximum,
        Sum,
        Product,
        SampleStandardDeviation,
        PopulationStandardDeviation,
        SampleVariance,
        PopulationVariance
    }

    /// <summary>The selection mode of a tree in the source model.</summary>
    public enum SMTreeSelectionMode
    {
        ZeroOrOne,
        One,
        ZeroOrMore,
        OneOrMore
    }

    /// <summary>The runtime tree control (named by type when XAML is generated).</summary>
    public partial class TreeControl : System.Windows.Controls.Control
    {
    }
}

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>The selection mode of the runtime tree.</summary>
    public enum TreeSelectionMode
    {
        ZeroOrOne,
        One,
        ZeroOrMore,
        OneOrMore
    }
}

namespace NationalInstruments.Core
{
    public enum SMHorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
