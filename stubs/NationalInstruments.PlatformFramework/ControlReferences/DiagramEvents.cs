// Stand-in for the host's source model: an event a control raises on the diagram.
namespace NationalInstruments.SourceModel
{
    /// <summary>An event a control offers to the diagram (value changed, ...).</summary>
    public interface IDiagramEvent
    {
    }
}
