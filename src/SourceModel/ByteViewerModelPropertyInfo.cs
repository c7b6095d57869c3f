using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// IModelPropertyInfo for ByteViewerModel.
    /// </summary>
    [ExportModelPropertyInfo(typeof(ByteViewerModel))]
    public class ByteViewerModelPropertyInfo : IModelPropertyInfo
    {
        /// <summary>
        /// Value as the <see cref="IModelPropertyInfo.DefaultBindableProperty"/> so that an
        /// AEPID will be applied to it by default when it is wired or auto-tooled.
        /// </summary>
        public PropertySymbol DefaultBindableProperty => ByteViewerModel.ValueSymbol;

        /// <summary>
        /// Every property on this model is either the DefaultBindableProperty or a NonRunTimeMetadata property.
        /// </summary>
        /// <remarks> Note that DataValue is a non-runtime property found in the base class.</remarks>
        public IEnumerable<PropertySymbol> NonBindableProperties => Enumerable.Empty<PropertySymbol>();
    }
}
