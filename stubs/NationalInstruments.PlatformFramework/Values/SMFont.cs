// Stand-in for the host: the source model's font value and its style flags.
using System;
using System.Globalization;

namespace NationalInstruments.Core
{
    /// <summary>Font style flags.</summary>
    [Flags]
    public enum SMFontStyles
    {
        None = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8
    }

    /// <summary>A font: family, size and style; value equality; text form "family,size,style".</summary>
    public sealed class SMFont : IEquatable<SMFont>, ICloneable
    {
        /// <summary>The family name that stands for the system's font.</summary>
        public const string SystemFamily = "System";

        public SMFont(string family, double size, SMFontStyles style)
        {
            Family = family;
            Size = (float)size;
            Style = style;
        }

        public string Family { get; }
        public float Size { get; }
        public SMFontStyles Style { get; }

        /// <summary>The size that stands for the system's font size.</summary>
        public const double SystemSize = 0;

        /// <summary>Points per device-independent pixel (72 / 96).</summary>
        public const float DeviceIndependentToPointsFactor = 0.75f;

        public System.Windows.Media.FontFamily AsWpfFontFamily =>
            new System.Windows.Media.FontFamily(Family == SystemFamily ? System.Windows.SystemFonts.MessageFontFamily.Source : Family);

        /// <summary>The size in device-independent pixels (the font size is in points).</summary>
        public double AsWpfFontSize => (Size == SystemSize ? 9 : Size) / DeviceIndependentToPointsFactor;

        public System.Windows.FontStyle AsWpfFontStyle =>
            (Style & SMFontStyles.Italic) != 0 ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;

        public System.Windows.FontWeight AsWpfFontWeight =>
            (Style & SMFontStyles.Bold) != 0 ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;

        /// <summary>Underline and strikeout as WPF decorations; null when there are none.</summary>
        public System.Windows.TextDecorationCollection AsWpfTextDecorations
        {
            get
            {
                if ((Style & (SMFontStyles.Underline | SMFontStyles.Strikeout)) == 0)
                    return null;
                var decorations = new System.Windows.TextDecorationCollection();
                if ((Style & SMFontStyles.Underline) != 0)
                    decorations.Add(System.Windows.TextDecorations.Underline);
                if ((Style & SMFontStyles.Strikeout) != 0)
                    decorations.Add(System.Windows.TextDecorations.Strikethrough);
                return decorations;
            }
        }

        public object Clone() => new SMFont(Family, Size, Style);

        public bool Equals(SMFont other) =>
            other is not null && Family == other.Family && Size.Equals(other.Size) && Style == other.Style;

        public override bool Equals(object obj) => obj is SMFont other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Family, Size, Style);
        public static bool operator ==(SMFont left, SMFont right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(SMFont left, SMFont right) => !(left == right);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", Family, Size, Style);

        public static SMFont Parse(string text)
        {
            var parts = text.Split(',');
            return new SMFont(
                parts[0],
                double.Parse(parts[1], CultureInfo.InvariantCulture),
                parts.Length > 2 ? (SMFontStyles)Enum.Parse(typeof(SMFontStyles), string.Join(",", parts, 2, parts.Length - 2)) : SMFontStyles.None);
        }
    }
}
