using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Static class used to provide enumeration of shared data column aggregate types.
    /// </summary>
    public static class LVDataGridColumnAggregateTypes
    {
        /// <summary>
        /// Gets all LVDataColumnAggregate types which have an available aggregation functions in our aggregation setting
        /// </summary>
        public static IEnumerable<LVDataGridColumnAggregateType> AllAggregateTypes =>
          Enum.GetValues(typeof(LVDataGridColumnAggregateType))
          .OfType<LVDataGridColumnAggregateType>()
          .Where(t => t != LVDataGridColumnAggregateType.None); // None should not be used as an aggregation
    }
}
