/*
 * Registered for LVCheckBoxModel: makes the boolean Value symbol the default property to bind and
 * marks no property as non-bindable.
 */
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Class to provide default bind property for a LVCheckBoxModel.
    /// </summary>
    [ExportModelPropertyInfo(typeof(LVCheckBoxModel))]
    public class LVCheckBoxPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc />
        public PropertySymbol DefaultBindableProperty
        {
            get
            {
                return BooleanControlModel.ValueSymbol;
            }
        }

        /// <inheritdoc />
        public IEnumerable<PropertySymbol> NonBindableProperties
        {
            get
            {
                // An empty sequence, so no property of the check box is excluded from binding.
                return Enumerable.Empty<PropertySymbol>();
            }
        }
    }
}
