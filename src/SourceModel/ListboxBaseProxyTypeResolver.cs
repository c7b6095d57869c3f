using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.DataTypes;

namespace NationalInstruments.Controls.SourceModel
{
  /// <summary>
  /// Used to resolve the proper type for the proxy type when needed
  /// </summary>
  [ExportDiagramTypeIdResolver("ListboxBaseProxy_Items")]
  public class ListboxBaseProxyTypeResolver : ControlProxyPropertyTypeResolver
  {
    /// <summary>
    /// Resolve the type of the proxy based on the type id
    /// </summary>
    /// <param name="typeId">typeId that was reserved for the type</param>
    /// <returns>Resolved type</returns>
    public override NIType ResolveType(string typeId)
    {
      // The case string must equal the id in ExportDiagramTypeIdResolver. The Items proxy resolves
      // to a 1D string array, and other ids go to the base resolver.
      switch (typeId)
      {
        case "ListboxBaseProxy_Items":
          return NITypes.StringArray1D;
        default:
          return base.ResolveType(typeId);
      }
    }
  }
}
