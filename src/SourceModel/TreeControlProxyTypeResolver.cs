/*
 * Resolves the disabled-items and selection type ids named in the export attributes to a 1D string
 * array, and passes every other id to the base resolver.
 */
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Provides types for diagram event data typedefs for tree control proxy
    /// </summary>
    [ExportDiagramTypeIdResolver("TreeControlProxy_DisabledItems")]
    [ExportDiagramTypeIdResolver("TreeControlProxy_Selection")]
    public class TreeControlProxyTypeResolver : TreeControlBaseProxyTypeResolver
    {
        /// <inheritdoc cref="DiagramTypeIdResolver.ResolveType" />
        public override NIType ResolveType(string typeId)
        {
            switch (typeId)
            {
                // Both ids resolve to the same type.
                case "TreeControlProxy_DisabledItems":
                case "TreeControlProxy_Selection":
                    return NITypes.StringArray1D;
                default:
                    return base.ResolveType(typeId);
            }
        }
    }
}
