namespace NationalInstruments.Controls.SourceModel
{
    using NationalInstruments.DataTypes;
    using NationalInstruments.PanelCommon.DataTypes;

    /// <summary>
    /// Resolves the correct data type based on the given type id.
    /// </summary>
    [ExportDiagramTypeIdResolver(ArrayViewerBaseProxy.IndexValuesMemberId)]
    public class ArrayViewerBaseProxyTypeResolver : ControlProxyPropertyTypeResolver
    {
        /// <inheritdoc />
        public override NIType ResolveType(string typeId)
        {
            // Only the index values member id, which is the id this resolver is exported for, maps
            // to a one-dimensional Int32 array. Every other id goes to the base resolver.
            if (typeId == ArrayViewerBaseProxy.IndexValuesMemberId)
            {
                return NITypes.Int32Array1D;
            }

            return base.ResolveType(typeId);
        }
    }
}
