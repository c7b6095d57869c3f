// The axis model imports this namespace of the project's own; it holds no type yet.
namespace NationalInstruments.Controls.SourceModel.Internal.DiagnosticStrings
{
    internal static class NamespaceMarker
    {
    }
}
