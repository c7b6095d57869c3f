/*
 * Registers binding information for the color box model: its Brush value is the default bindable
 * property, and no property is marked non-bindable.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Class that contains property info for the LVColorBox control
    /// </summary>
    [ExportModelPropertyInfo(typeof(LVColorBoxModel))]
    public class LVColorBoxPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc />
        public PropertySymbol DefaultBindableProperty
        {
            // Bindings with no explicit target property attach to the packed uint Brush value.
            get { return LVColorBoxModel.BrushSymbol; }
        }

        /// <inheritdoc />
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get
            {
                // An empty sequence leaves every property open to binding.
                return Enumerable.Empty<PropertySymbol>();
            }
        }
    }
}
