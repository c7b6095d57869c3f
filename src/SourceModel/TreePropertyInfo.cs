using System.Collections.Generic;
using System.Linq;

using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Describes the properties to be displayed on the palette icon.
    /// </summary>
    [ExportModelPropertyInfo(typeof(TreeControlModel))]
    public class TreePropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets the default bindable property symbol.
        /// </summary>
        /// <value>The default bindable property symbol.</value>
        public PropertySymbol DefaultBindableProperty
        {
            // DataSource is the property a palette binding targets by default.
            get { return TreeControlModel.DataSourceSymbol; }
        }

        /// <summary>
        /// Gets a collection containing the non-bindable property symbols.
        /// </summary>
        /// <value>A collection containing the non-bindable property symbols.</value>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            // No property of the tree is excluded from binding.
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
