// Stands in for the host: the panel's state namespace, which the plug-in's control factory imports
// but takes no type from. It holds one marker so that the using directive resolves.
namespace NationalInstruments.PanelCommon.SourceModel.States
{
    public static class StatesNamespaceMarker
    {
    }
}
