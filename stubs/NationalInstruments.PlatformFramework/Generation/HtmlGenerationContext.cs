// Stand-in for the host: one HTML generation run and what it was asked for.
namespace NationalInstruments.SourceModel
{
    public class HtmlGenerationContext : IHtmlGenerationContext
    {
        public HtmlGenerationContext(HtmlGenerationHints hints)
        {
            Hints = hints;
        }

        public HtmlGenerationHints Hints { get; }
    }
}
