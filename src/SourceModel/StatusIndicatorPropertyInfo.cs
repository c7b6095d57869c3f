using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Model property info for <see cref="StatusIndicatorModel"/>, a status indicator control.
    /// </summary>
    [ExportModelPropertyInfo(typeof(StatusIndicatorModel))]
    public class StatusIndicatorPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Gets a value indicating the default <see cref="PropertySymbol"/> that should get bound when a <see cref="UIModel"/>
        /// instance is dropped onto an owner <see cref="PanelControl"/> and no bindings alrerady exist.
        /// </summary>
        public PropertySymbol DefaultBindableProperty
        {
            // Value is the property bound automatically when a status indicator is dropped onto a
            // panel that has no bindings yet.
            get { return StatusIndicatorModel.ValueSymbol; }
        }

        /// <summary>
        /// Gets a value indicating a list of <see cref="PropertySymbol"/>s for the <see cref="UIModel"/> instance associated with
        /// this <see cref="IModelPropertyInfo"/> that should be excluded from being available for binding.
        /// </summary>
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get
            {
                // An empty sequence, never null, so every property of the status indicator stays
                // available for binding.
                return Enumerable.Empty<PropertySymbol>();
            }
        }
    }
}
