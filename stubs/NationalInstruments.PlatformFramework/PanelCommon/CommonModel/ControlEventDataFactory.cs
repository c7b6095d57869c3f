// Stand-in for the host: the base of the factories that describe a control event's data.
using System.Collections.Generic;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;

namespace NationalInstruments.PanelCommon.CommonModel
{
    /// <summary>One field of an event's data: its name, the name shown to the user, and its type.</summary>
    public sealed class ControlDiagramEventField
    {
        public ControlDiagramEventField(string name, string displayName, NIType dataType)
        {
            Name = name;
            DisplayName = displayName;
            DataType = dataType;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public NIType DataType { get; }
    }

    public abstract class ControlEventDataFactory : IControlEventDataFactory
    {
        protected ControlEventDataFactory(string eventName, IControlReferenceTypeProvider controlReferenceTypeProvider)
        {
            EventName = eventName;
            ControlReferenceTypeProvider = controlReferenceTypeProvider;
        }

        public string EventName { get; }

        public IControlReferenceTypeProvider ControlReferenceTypeProvider { get; }

        /// <summary>The event's data as one cluster, its fields in order.</summary>
        public NIType CreateEventDataType(PropertyBindingBehavior bindingBehavior)
        {
            var builder = NITypes.Factory.DefineCluster();
            foreach (var field in GetEventFields(bindingBehavior))
            {
                builder.DefineField(field.DataType, field.Name);
            }
            return builder.CreateType();
        }

        protected abstract IEnumerable<ControlDiagramEventField> GetEventFields(PropertyBindingBehavior bindingBehavior);
    }
}
