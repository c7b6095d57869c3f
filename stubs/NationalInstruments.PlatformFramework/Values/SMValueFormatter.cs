// Stand-in for the host: the source model's value formatters. Invariant text form: Kind + Format,
// then "|" + ShortFormat when there is one (e.g. "LV:G6", "LVRelativeSeconds:N0").
using System;
using System.Globalization;

namespace NationalInstruments
{
    /// <summary>An immutable formatter description: a kind prefix, a format and a short format.</summary>
    public class SMValueFormatter : IEquatable<SMValueFormatter>
    {
        public SMValueFormatter()
            : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public SMValueFormatter(string kind, string format, string shortFormat)
        {
            Kind = kind ?? string.Empty;
            Format = format;
            ShortFormat = shortFormat ?? string.Empty;
        }

        public string Kind { get; }
        public string Format { get; }
        public string ShortFormat { get; }

        /// <summary>The runtime formatter this description stands for.</summary>
        public virtual Controls.ValueFormatter AsValueFormatter =>
            Controls.Converters.ValueFormatterConverter.FromInvariantString(ToString());

        public SMValueFormatter WithKind(string kind) => new SMValueFormatter(kind, Format, ShortFormat);

        /// <summary>Reads the invariant text form (see the file comment).</summary>
        public static SMValueFormatter GetFormatterFromInvariantString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return new SMValueFormatter();
            var kindLength = KindLength(text);
            var rest = text.Substring(kindLength);
            var bar = rest.IndexOf('|');
            return bar < 0
                ? new SMValueFormatter(text.Substring(0, kindLength), rest, string.Empty)
                : new SMValueFormatter(text.Substring(0, kindLength), rest.Substring(0, bar), rest.Substring(bar + 1));
        }

        /// <summary>The kind is the leading letters and the colons that follow them; none if there is no colon.</summary>
        private static int KindLength(string text)
        {
            var i = 0;
            while (i < text.Length && char.IsLetter(text[i]))
                i++;
            if (i == text.Length || text[i] != ':')
                return 0;
            while (i < text.Length && text[i] == ':')
                i++;
            return i;
        }

        public virtual bool Equals(SMValueFormatter other) =>
            other is not null && other.GetType() == GetType() && Kind == other.Kind &&
            Format == other.Format && ShortFormat == other.ShortFormat;

        public override bool Equals(object obj) => obj is SMValueFormatter other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Kind, Format, ShortFormat);
        public static bool operator ==(SMValueFormatter left, SMValueFormatter right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(SMValueFormatter left, SMValueFormatter right) => !(left == right);

        public override string ToString() =>
            Kind + Format + (string.IsNullOrEmpty(ShortFormat) ? string.Empty : "|" + ShortFormat);
    }

    public static class SMValueFormatterExtensions
    {
        /// <summary>True for null or for a formatter with no kind, format or short format.</summary>
        public static bool IsNullOrDefault(this SMValueFormatter formatter) =>
            formatter is null || (formatter.Kind.Length == 0 && string.IsNullOrEmpty(formatter.Format) && formatter.ShortFormat.Length == 0);
    }

    /// <summary>How a time formatter shows its value.</summary>
    public enum SMTimeValueFormatterMode
    {
        AbsoluteTime,
        RelativeTime
    }

    /// <summary>A time formatter: format, mode, fractional seconds, expansion of the standard formats.</summary>
    public sealed class SMTimeValueFormatter : SMValueFormatter
    {
        public const string AbsoluteKind = "Time:";
        public const string RelativeKind = "RelativeTime:";

        public SMTimeValueFormatter(string format, SMTimeValueFormatterMode mode, int fractionalSeconds, bool expandStandardFormats)
            : base(mode == SMTimeValueFormatterMode.RelativeTime ? RelativeKind : AbsoluteKind, format, string.Empty)
        {
            Mode = mode;
            FractionalSeconds = fractionalSeconds;
            ExpandStandardFormats = expandStandardFormats;
        }

        /// <summary>Absolute time, general format, no fractional seconds, standard formats expanded.</summary>
        public static SMTimeValueFormatter Default { get; } = new SMTimeValueFormatter(string.Empty, SMTimeValueFormatterMode.AbsoluteTime, 0, true);

        public SMTimeValueFormatterMode Mode { get; }
        public int FractionalSeconds { get; }
        public bool ExpandStandardFormats { get; }

        public override Controls.ValueFormatter AsValueFormatter =>
            new Controls.Primitives.TimeValueFormatter { Format = Format, FractionalSeconds = FractionalSeconds, ExpandStandardFormats = ExpandStandardFormats };

        /// <summary>The mode a kind names; AbsoluteTime for an unknown or empty kind.</summary>
        public static SMTimeValueFormatterMode KindToMode(string kind) =>
            string.Equals(kind, RelativeKind, StringComparison.OrdinalIgnoreCase) || string.Equals(kind, "Relative", StringComparison.OrdinalIgnoreCase)
                ? SMTimeValueFormatterMode.RelativeTime
                : SMTimeValueFormatterMode.AbsoluteTime;

        public SMTimeValueFormatter WithFormat(string format) => new SMTimeValueFormatter(format, Mode, FractionalSeconds, ExpandStandardFormats);
        public SMTimeValueFormatter WithMode(SMTimeValueFormatterMode mode) => new SMTimeValueFormatter(Format, mode, FractionalSeconds, ExpandStandardFormats);
        public SMTimeValueFormatter WithFractionalSeconds(int fractionalSeconds) => new SMTimeValueFormatter(Format, Mode, fractionalSeconds, ExpandStandardFormats);
        public SMTimeValueFormatter WithExpandStandardFormats(bool expand) => new SMTimeValueFormatter(Format, Mode, FractionalSeconds, expand);

        public override bool Equals(SMValueFormatter other) =>
            base.Equals(other) && other is SMTimeValueFormatter time &&
            time.Mode == Mode && time.FractionalSeconds == FractionalSeconds && time.ExpandStandardFormats == ExpandStandardFormats;

        public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), Mode, FractionalSeconds, ExpandStandardFormats);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0}{1}|{2}|{3}", Kind, Format, FractionalSeconds, ExpandStandardFormats);
    }
}
