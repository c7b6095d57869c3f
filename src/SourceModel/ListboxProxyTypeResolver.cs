using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// Used to resolve the proper type for the proxy type when needed
  /// </summary>
  [ExportDiagramTypeIdResolver("ListboxProxy_DisabledIndexes")]
  public class ListboxProxyTypeResolver : ControlProxyPropertyTypeResolver
  {
    /// <summary>
    /// Resolve the type of the proxy based on the type id
    /// </summary>
    /// <param name="typeId">typeId that was reserved for the type</param>
    /// <returns>Resolved type</returns>
    public override NIType ResolveType(string typeId)
    {
      // The case string must equal the id in ExportDiagramTypeIdResolver. DisabledIndexes resolves
      // to a 1D Int32 array, and other ids go to the base resolver.
      switch (typeId)
      {
        case "ListboxProxy_DisabledIndexes":
          return NITypes.Int32Array1D;
        default:
          return base.ResolveType(typeId);
      }
    }
  }
}
