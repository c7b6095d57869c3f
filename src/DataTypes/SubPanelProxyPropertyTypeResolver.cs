/*
 * Resolves the two sub panel proxy type ids named in its export attributes. Container bounds
 * become a cluster of Width and Height singles, and the inserted VI becomes a VI reference type.
 * Any other id falls through to the base resolver.
 */
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;
using NationalInstruments.Dfir;

namespace NationalInstruments.Controls.DataTypes
{
    [ExportDiagramTypeIdResolver("SubPanelProxy_ContainerBounds")]
    [ExportDiagramTypeIdResolver("SubPanelProxy_InsertedVI")]
    public class SubPanelProxyPropertyTypeResolver : ControlProxyPropertyTypeResolver
    {
        public override NIType ResolveType(string typeId)
        {
            switch (typeId)
            {
                case "SubPanelProxy_ContainerBounds":
                    return GetNITypeForContainerBounds();

                case "SubPanelProxy_InsertedVI":
                    return DfirTypes.VIReference;

                default:
                    return base.ResolveType(typeId);
            }
        }

        private NIType GetNITypeForContainerBounds()
        {
            // A new cluster type is built on each call, with Width before Height as the field
            // order.
            var negotiator = NITypes.Factory.DefineCluster();
            negotiator.DefineField(NITypes.Single, "Width");
            negotiator.DefineField(NITypes.Single, "Height");
            return negotiator.CreateType();
        }
    }
}
