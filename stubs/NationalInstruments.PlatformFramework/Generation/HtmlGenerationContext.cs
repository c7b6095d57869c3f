// Stand-in for the host: one HTML generation run and what it was asked for.
namespace NationalInstruments.SourceModel
{
    public class HtmlGenerationContext : IHtmlGenerationContext
    {
        public HtmlGenerationContext(HtmlGenerationHints hints)
        {
            Hints = hints;
        }

        /// <summary>A run with <paramref name="hints"/> that names runtime elements through <paramref name="runtimeIdentifierProvider"/>.</summary>
        public HtmlGenerationContext(HtmlGenerationHints hints, IRuntimeIdentifierProvider runtimeIdentifierProvider)
            : this(hints)
        {
            RuntimeIdentifierProvider = runtimeIdentifierProvider;
        }

        public HtmlGenerationHints Hints { get; }

        public IRuntimeIdentifierProvider RuntimeIdentifierProvider { get; }
    }
}
