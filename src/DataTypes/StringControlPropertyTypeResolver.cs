/*
 * Maps the StringControlProxy scroll bar visibility type id to the shared ScrollBarVisibility
 * typedef and passes every other id on to the base resolver.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.DataTypes
{
    [ExportDiagramTypeIdResolver("StringControlProxy_ScrollBarVisibility")]
    public class StringControlPropertyTypeResolver : ControlProxyPropertyTypeResolver
    {
        public override NIType ResolveType(string typeId)
        {
            if (typeId == "StringControlProxy_ScrollBarVisibility")
            {
                return ControlsTypes.ScrollBarVisibility;
            }

            return base.ResolveType(typeId);
        }
    }
}
