// Stand-in for the host: a namespace the tables import. It holds one marker so that it exists.
namespace NationalInstruments.Core.SourceModel
{
    public static class NamespaceMarker
    {
    }
}
