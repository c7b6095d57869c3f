using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The model property info for a LVDataGrid
    /// </summary>
    [ExportModelPropertyInfo(typeof(LVDataGridModel))]
    public class DataGridPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets the default bindable property symbol.
        /// </summary>
        public PropertySymbol DefaultBindableProperty => LVDataGridModel.ValueSymbol;

        /// <summary>
        /// Gets the set of non-bindable properties.
        /// </summary>
        public IEnumerable<PropertySymbol> NonBindableProperties => Enumerable.Empty<PropertySymbol>();
    }
}
