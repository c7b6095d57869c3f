using System.ComponentModel.Composition;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.Framework;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Resolves LabVIEW control types with diagram type IDs that exactly match "TableBaseProxy_Headers".
    /// </summary>
    [ExportDiagramTypeIdResolver("TableBaseProxy_Headers")]
    public class TableBaseProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <inheritdoc/>
        public override NIType ResolveType(string typeId)
        {
            // Table headers resolve to a one-dimensional string array. Any id other than the
            // exported one is passed to the base resolver.
            if (typeId == "TableBaseProxy_Headers")
            {
                return NITypes.StringArray1D;     
            }
            return base.ResolveType(typeId);
        }
    }
}
