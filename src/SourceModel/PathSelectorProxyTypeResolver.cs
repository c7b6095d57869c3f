/*
 * Resolves both exported diagram type IDs, the proxy's value and its start path, to the NI path
 * type, and passes any other ID to the base resolver.
 */
namespace NationalInstruments.Controls.SourceModel
{
  [NationalInstruments.DataTypes.ExportDiagramTypeIdResolver("PathSelectorProxy_Value")]
  [NationalInstruments.DataTypes.ExportDiagramTypeIdResolver("PathSelectorProxy_StartPath")]
  public class PathSelectorProxyTypeResolver : ControlProxyPropertyTypeResolver
  {
    public override NationalInstruments.DataTypes.NIType ResolveType(string typeId)
    {
      if (typeId == "PathSelectorProxy_Value" || typeId == "PathSelectorProxy_StartPath")
      {
        return NationalInstruments.DataTypes.NITypes.Path;
      }
      return base.ResolveType(typeId);
    }
  }
}
