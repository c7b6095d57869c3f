// Stand-in for the host: the source model's colour value, written as #AARRGGBB.
using System;
using System.Globalization;

namespace NationalInstruments.Core
{
    /// <summary>An ARGB colour; value equality; text form #AARRGGBB.</summary>
    public readonly struct SMColor : IEquatable<SMColor>
    {
        public SMColor(byte alpha, byte red, byte green, byte blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Alpha { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }

        public static SMColor FromArgb(byte alpha, byte red, byte green, byte blue) => new SMColor(alpha, red, green, blue);

        public static SMColor FromPlatformColor(System.Windows.Media.Color color) => new SMColor(color.A, color.R, color.G, color.B);

        public System.Windows.Media.Color ToPlatformColor() => System.Windows.Media.Color.FromArgb(Alpha, Red, Green, Blue);

        public static implicit operator System.Windows.Media.Color(SMColor color) => color.ToPlatformColor();

        public static explicit operator SMColor(System.Windows.Media.Color color) => FromPlatformColor(color);

        /// <summary>CSS form: rgba(r,g,b,a) with alpha from 0 to 1.</summary>
        public string ToCssColor() =>
            string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", Red, Green, Blue, Math.Round(Alpha / 255.0, 3));

        public bool Equals(SMColor other) =>
            Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue;

        public override bool Equals(object obj) => obj is SMColor other && Equals(other);

        public override int GetHashCode() => (Alpha << 24) | (Red << 16) | (Green << 8) | Blue;

        public static bool operator ==(SMColor left, SMColor right) => left.Equals(right);

        public static bool operator !=(SMColor left, SMColor right) => !left.Equals(right);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", Alpha, Red, Green, Blue);

        /// <summary>Reads #AARRGGBB or #RRGGBB (opaque).</summary>
        public static SMColor Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            var hex = text.Trim();
            if (hex.StartsWith("#", StringComparison.Ordinal))
                hex = hex.Substring(1);
            if (hex.Length == 6)
                hex = "FF" + hex;
            if (hex.Length != 8)
                throw new FormatException("Not a colour: " + text);
            var value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new SMColor((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }
    }

    /// <summary>The named colours the plug-in uses.</summary>
    public static class SMColors
    {
        public static SMColor Transparent { get; } = new SMColor(0, 255, 255, 255);
        public static SMColor Black { get; } = new SMColor(255, 0, 0, 0);
        public static SMColor White { get; } = new SMColor(255, 255, 255, 255);
        public static SMColor NIBlack { get; } = new SMColor(255, 0x1A, 0x1A, 0x1A);
    }
}
