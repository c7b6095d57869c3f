// Stand-in for the host: a namespace the plug-in imports but takes no type from (yet).
namespace NationalInstruments.Common
{
    public static class NamespaceMarker
    {
    }
}
