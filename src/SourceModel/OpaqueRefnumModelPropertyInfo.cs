/*
 * Registers property info for OpaqueRefnumModel that makes Value the default bindable property and
 * marks no properties as non-bindable.
 */
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Controls.SourceModel
{
    [ExportModelPropertyInfo(typeof(OpaqueRefnumModel))]
    public class OpaqueRefnumModelPropertyInfo : IModelPropertyInfo
    {
        public PropertySymbol DefaultBindableProperty => OpaqueRefnumModel.ValueSymbol;

        public IEnumerable<PropertySymbol> NonBindableProperties => Enumerable.Empty<PropertySymbol>();
    }
}
