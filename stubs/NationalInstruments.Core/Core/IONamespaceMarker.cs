// Stand-in for the host: a namespace the gauge view model imports but takes no type from.
namespace NationalInstruments.Core.IO
{
    public static class NamespaceMarker
    {
    }
}
