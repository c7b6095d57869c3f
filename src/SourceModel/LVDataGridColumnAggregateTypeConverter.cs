using Foundation;
using NationalInstruments.Core;
using NationalInstruments.RuntimeSerialization;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Serializes an LVDataGridColumnAggregateType to/from a string.
    /// </summary>
    [Preserve(AllMembers = true)]
    [ExportTypeConverter(typeof(LVDataGridColumnAggregateType), "LVDataGridColumnAggregateType")]
    public class LVDataGridColumnAggregateTypeConverter : EnumSerializer<LVDataGridColumnAggregateType>
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public LVDataGridColumnAggregateTypeConverter()
        {
        }
    }
}
