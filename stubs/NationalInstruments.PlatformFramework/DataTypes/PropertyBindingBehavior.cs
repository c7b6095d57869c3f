// Stand-in for the host: how a control property is bound to data.

namespace NationalInstruments.DataTypes
{
    /// <summary>How a control property is bound to data: for now its data type.</summary>
    public class PropertyBindingBehavior
    {
        public PropertyBindingBehavior(NIType dataType)
        {
            DataType = dataType;
        }

        public NIType DataType { get; }
    }
}
