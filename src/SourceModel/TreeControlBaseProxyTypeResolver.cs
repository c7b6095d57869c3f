/*
 * Resolves the type ID registered by the export attribute to a one-dimensional string array type,
 * which is used for column headers.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Custom type resolver.
    /// </summary>
    [ExportDiagramTypeIdResolver("TreeControlBaseProxy_ColumnHeaders")]
    public class TreeControlBaseProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <summary>
        /// Resolve type by ID.
        /// </summary>
        public override NIType ResolveType(string typeId)
        {
            if (typeId == "TreeControlBaseProxy_ColumnHeaders")
                return NITypes.StringArray1D;

            // Every other ID falls through unchanged to the base proxy property resolver.
            return base.ResolveType(typeId);
        }
    }
}
