using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The type resolver used to resolve the proxy types to NIType for the faceplate diagram.
    /// </summary>
    [ExportDiagramTypeIdResolver("ScaleProxy_Range")]
    public class CartesianAxisProxyTypeResolver : IDiagramTypeIdResolver
    {
        /// <summary>
        /// implements <see cref="IDiagramTypeIdResolver"/>
        /// </summary> 
        public NIType ResolveType(string typeId)
        {
            // Only the id named in the export attribute resolves; every other id gives
            // NIType.Unset. The two strings must stay identical.
            if (typeId == "ScaleProxy_Range")
            {
                return AxisRangeType;
            }
            return NIType.Unset;
        }

        /// <summary>
        /// <see cref="NIType"/> used to represent an axis range with a minimum and a maximum
        /// </summary>
        public static NIType AxisRangeType
        {
            get
            {
                // Each access builds a new cluster type whose fields are Minimum followed by
                // Maximum, both doubles.
                var clusterTypeBuilder = NITypes.Factory.DefineCluster();
                clusterTypeBuilder.DefineField(NITypes.Factory.Double, "Minimum");
                clusterTypeBuilder.DefineField(NITypes.Factory.Double, "Maximum");
                return clusterTypeBuilder.CreateType();
            }
        }
    }
}
