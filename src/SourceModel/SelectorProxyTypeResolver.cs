/*
 * Maps the diagram type id "SelectorProxy_DisabledIndexes", the id named in the export attribute,
 * to a one-dimensional Int32 array type; the base control proxy resolver handles every other id.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.DataTypes.SourceModel;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{

    /// <summary>
    /// Resolver for Selector control proxy types.
    /// </summary>
    [ExportDiagramTypeIdResolver("SelectorProxy_DisabledIndexes")]
    public class SelectorProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <inheritdoc/>
        public override NIType ResolveType(string typeId)
        {
            if (typeId == "SelectorProxy_DisabledIndexes")
            {
                return NITypes.Int32Array1D;
            }

            return base.ResolveType(typeId);
        }
    }
}
