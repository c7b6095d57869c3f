// Stands in for the host: namespaces the graph family's editor side imports without taking a type
// from them; each holds one marker.
namespace NationalInstruments.AutomationInterfaces
{
    public static class NamespaceMarker
    {
    }
}

namespace NationalInstruments.Internal.Controls
{
    public static class NamespaceMarker
    {
    }
}
