/*
 * Resolves a diagram type id to an NIType: the one recognized id yields an array of clusters
 * pairing a double Value with a Color, and any other id yields NIType.Unset.
 */
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Identifies the type of the ColorScaleProxy_ColorMarkers event.
    /// </summary>
    [ExportDiagramTypeIdResolver("ColorScaleProxy_ColorMarkers")]
    public class ColorScaleDoubleProxyTypeResolver : IDiagramTypeIdResolver
    {
        /// <inheritDoc />
        public NIType ResolveType(string typeId)
        {
            // The string switch compares exactly and case-sensitively, so an id differing only in
            // case falls to Unset.
            switch (typeId)
            {
                case "ColorScaleProxy_ColorMarkers":
                    return ColorMarkersType;
                default:
                    return NIType.Unset;
            }
        }
        
        /// <summary>
        /// Gets <see cref="NIType"/> of the ColorScaleProxy_ColorMarkers event.
        /// </summary>
        public static NIType ColorMarkersType 
		{
            get
            {
                // Each get builds the cluster type anew; nothing is cached between calls.
                var clusterBuilder = NITypes.Factory.DefineCluster();
                clusterBuilder.DefineField(NITypes.Factory.Double, "Value");
                clusterBuilder.DefineField(PFTypes.Color, "Color");
                // Field order is Value then Color, and the cluster becomes the array's element
                // type.
                return clusterBuilder.DefineArray(1).CreateType();
            }
        }
    }
}
