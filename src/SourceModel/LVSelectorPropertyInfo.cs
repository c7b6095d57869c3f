/*
 * Describes binding metadata for LVSelectorModel, exported through the attribute so binding code
 * can find it: the value is the default binding target and the value type is kept out of binding.
 */
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using System.Collections.Generic;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model property info for the selector.
    /// </summary>
    [ExportModelPropertyInfo(typeof(LVSelectorModel))]
    public class LVSelectorPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc/>
        public PropertySymbol DefaultBindableProperty
        {
            get { return LVSelectorModel.ValueSymbol; }
        }

        /// <inheritdoc/>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            // Returns the shared static array itself, typed as an enumerable.
            get { return _nonBindableProperties; }
        }

        /// <summary>
        /// Static, so every instance reports the same single excluded symbol.
        /// </summary>
        private static PropertySymbol[] _nonBindableProperties = new PropertySymbol[] { LVSelectorModel.ValueTypeSymbol };
    }
}
