using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model property info for DigitalViewerModelBase.
    /// </summary>
    [ExportModelPropertyInfo(typeof(DigitalViewerModelBase))]
    public class DigitalViewerBaseModelPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets or sets a value indicating the default bindable property.
        /// </summary>
        public PropertySymbol DefaultBindableProperty
        {
            // This must be the same property the moderators use as DefaultProperty.
            get { return DigitalViewerModelBase.DigitalDataSymbol; }
        }

        /// <summary>
        /// Gets or sets a value indicating the non-bindable PropertySymbols. 
        /// e.g. PropertySymbol that needs to be skipped from Binding, localization and PropertyBinding dropdown.
        /// </summary>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            // An empty list leaves every property available for binding, localization and the
            // binding dropdown.
            get { return Enumerable.Empty<PropertySymbol>(); }
        }
    }
}
