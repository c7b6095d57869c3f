using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Class that exports the <see cref="IModelPropertyInfo"/> for <see cref="IONameControlModel"/>.
    /// </summary>
    [ExportModelPropertyInfo(typeof(IONameControlModel))]
    public class IONameControlPropertyInfo : IModelPropertyInfo
    {
        /// <inheritdoc cref="IModelPropertyInfo.DefaultBindableProperty"/>
        public PropertySymbol DefaultBindableProperty => IONameControlModel.SelectedResourceSymbol;

        /// <inheritdoc cref="IModelPropertyInfo.NonBindableProperties"/>
        public IEnumerable<PropertySymbol> NonBindableProperties => Enumerable.Empty<PropertySymbol>();
    }
}
