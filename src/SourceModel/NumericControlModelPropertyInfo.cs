/*
 * Supplies binding metadata for NumericControlModel, registered through the export attribute: the
 * value property is the default binding target, while the radix base and value type properties
 * cannot be bound. Both properties are virtual, so a subclass can change either answer.
 */
using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.ControlModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Describes the model extensions for a NumericControl.
    /// </summary>
    [ExportModelPropertyInfo(typeof(NumericControlModel))]
    public class NumericControlModelPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// One static array shared by every instance; NonBindableProperties returns this same
        /// array, not a copy.
        /// </summary>
        private static readonly PropertySymbol[] _nonBindableProperties = { NumericControlModel.RadixBaseSymbol, NumericControlModel.ValueTypeSymbol };

        #region IModelPropertyInfo Members

        /// <inheritdoc/>
        public virtual PropertySymbol DefaultBindableProperty => NumericControlModel.ValueSymbol;

        /// <inheritdoc/>
        public virtual IEnumerable<PropertySymbol> NonBindableProperties => _nonBindableProperties;
        #endregion
    }
}
