using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Describes the properties to be displayed on the palette icon.
    /// </summary>
    [ExportModelPropertyInfo(typeof(UrlImageModel))]
    public class UrlImagePropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets the default bindable property symbol.
        /// </summary>
        /// <value>The default bindable property symbol.</value>
        public PropertySymbol DefaultBindableProperty
        {
            // Source is the property a palette binding targets by default.
            get { return UrlImageModel.SourceSymbol; }
        }

        /// <summary>
        /// Gets a collection containing the non-bindable property symbols.
        /// </summary>
        /// <value>A collection containing the non-bindable property symbols.</value>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            // No property of the URL image is excluded from binding.
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
