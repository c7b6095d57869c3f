// Stands in for the host: a merge script (the content a compatible control is merged from). The
// plug-in only stores and passes it, so it has no members here.
namespace NationalInstruments.SourceModel
{
    public class MergeScript
    {
    }
}
