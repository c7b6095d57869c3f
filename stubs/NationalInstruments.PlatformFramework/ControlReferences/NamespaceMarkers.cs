// Stand-in for the host: namespaces the plug-in imports but takes no type from (yet). Each holds one
// internal marker so that the namespace exists in this assembly.
namespace NationalInstruments.ControlModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Design.ControlModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.DynamicProperties.MocAttributes
{
    internal static class NamespaceMarker
    {
    }
}
