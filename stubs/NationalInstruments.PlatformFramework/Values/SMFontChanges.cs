// Stands in for the host: a font with one part changed (the font itself does not change).
namespace NationalInstruments.Core
{
    public static class SMFontChanges
    {
        public static SMFont SetFamily(this SMFont font, string family) => new SMFont(family, font.Size, font.Style);

        public static SMFont SetSize(this SMFont font, double size) => new SMFont(font.Family, size, font.Style);

        public static SMFont SetStyle(this SMFont font, SMFontStyles style) => new SMFont(font.Family, font.Size, style);
    }
}
