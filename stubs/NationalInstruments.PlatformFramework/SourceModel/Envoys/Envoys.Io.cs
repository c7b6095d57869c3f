// Stands in for the host: an envoy is the editor's handle on an item of the project (a resource,
// a file); what changed in the items a project exports is told with the envoy.
namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>The editor's handle on an item of the project.</summary>
    public partial class Envoy
    {
    }

    /// <summary>What changed in the items a project exports.</summary>
    public class ExportsChangedData
    {
    }
}
