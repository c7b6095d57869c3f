using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Exports a diagram data type resolver for the BooleanControlBaseProxy diagram proxied Text property.
    /// </summary>
    [ExportDiagramTypeIdResolver("BooleanControlBaseProxy_Text")]
    public class BooleanControlBaseProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <summary>
        /// Looks up and returns the diagram data type for the given type id.
        /// </summary>
        /// <param name="typeId">Type id of a diagram data type.</param>
        /// <returns>The resolved data type.</returns>
        public override NIType ResolveType(string typeId)
        {
            // This id must match the one in ExportDiagramTypeIdResolver. The Text proxy resolves
            // to a one-dimensional string array, and other ids go to the base resolver.
            if (typeId == "BooleanControlBaseProxy_Text")
            {
                return NITypes.StringArray1D;
            }

            return base.ResolveType(typeId);
        }
    }
}
