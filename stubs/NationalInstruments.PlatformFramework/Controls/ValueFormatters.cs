// Stand-in for the host: the runtime's value formatters and the converter between them and their
// invariant text (the text the source model stores). Plain objects, not WPF types.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// Base of the runtime formatters; ToString gives the invariant text. The WPF values are kept
    /// boxed, so that a formatter can be made where WPF is not loaded.
    /// </summary>
    public abstract partial class ValueFormatter : ValuePresenter
    {
        private object _fontStyle;
        private object _fontWeight;

        public System.Windows.Media.FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }

        public System.Windows.FontStyle FontStyle
        {
            get => _fontStyle is System.Windows.FontStyle style ? style : default;
            set => _fontStyle = value;
        }

        public System.Windows.FontWeight FontWeight
        {
            get => _fontWeight is System.Windows.FontWeight weight ? weight : default;
            set => _fontWeight = value;
        }
    }

    /// <summary>A .NET numeric format, with a shorter one for tight spaces. Text: "format|shortFormat".</summary>
    public sealed class GeneralValueFormatter : ValueFormatter
    {
        public GeneralValueFormatter(string format)
            : this(format, null)
        {
        }

        public GeneralValueFormatter(string format, string shortFormat)
        {
            Format = format;
            ShortFormat = shortFormat;
        }

        public string Format { get; }
        public string ShortFormat { get; }

        public override string ToString() =>
            Format + (string.IsNullOrEmpty(ShortFormat) ? string.Empty : "|" + ShortFormat);
    }

    /// <summary>An integer shown in a radix. Text: "Decimal[, Uppercase][, Signed]".</summary>
    public sealed class RadixValueFormatter : ValueFormatter
    {
        public RadixValueFormatter(RadixBase radixBase)
        {
            RadixBase = radixBase;
        }

        public RadixBase RadixBase { get; }
        public bool Signed { get; set; }
        public bool Uppercase { get; set; }

        public override string ToString() =>
            RadixBase.ToString() + (Uppercase ? ", Uppercase" : string.Empty) + (Signed ? ", Signed" : string.Empty);

        public static bool TryParse(string text, out RadixValueFormatter formatter)
        {
            formatter = null;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            var parts = text.Split(',').Select(p => p.Trim()).ToArray();
            if (!Enum.TryParse(parts[0], false, out RadixBase radix) || radix == RadixBase.None || !Enum.IsDefined(radix))
                return false;
            var result = new RadixValueFormatter(radix);
            foreach (var flag in parts.Skip(1))
            {
                if (flag == "Uppercase")
                    result.Uppercase = true;
                else if (flag == "Signed")
                    result.Signed = true;
                else
                    return false;
            }
            formatter = result;
            return true;
        }
    }

    /// <summary>A formatter of the "LV" kinds (prefix and format), kept as text.</summary>
    public sealed class LVValueFormatter : ValueFormatter
    {
        public LVValueFormatter(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString() => Text;
    }

    /// <summary>Formats fixed-point values; the text wraps the inner formatter.</summary>
    public class LVFixedPointFormatter : ValueFormatter
    {
        public const string FixedPointFormatterPrefix = "LVFixedPoint:";

        /// <summary>"LVFixedPoint:" + suffix + ";" + inner formatter text (the type only selects this form).</summary>
        public static string GetFixedPointFormatString(NIType valueType, string suffix, string formatter) =>
            FixedPointFormatterPrefix + suffix + ";" + formatter;
    }
}

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>The runtime time formatter.</summary>
    public sealed class TimeValueFormatter : ValueFormatter
    {
        public string Format { get; set; }
        public int FractionalSeconds { get; set; }
        public bool ExpandStandardFormats { get; set; }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Time:{0}|{1}|{2}", Format, FractionalSeconds, ExpandStandardFormats);
    }
}

namespace NationalInstruments.Controls.Converters
{
    /// <summary>Converts a formatter's invariant text to the runtime formatter, and names the text prefixes.</summary>
    public class ValueFormatterConverter : TypeConverter
    {
        public const string LVFormatterPrefix = "LV:";
        public const string DefaultLVFormatterSuffix = "G6";
        public const int DefaultLVFormatterDigitCount = 6;
        public const string LVRelativeSecondsFormatterPrefix = "LVRelativeSeconds:";
        public const string LVRelativeTimeFormatterPrefix = "LVRelativeTime:";
        public const string LVSystemInternationalFormatterPrefix = "LVSI:";

        /// <summary>Marks a time kind as absolute: "X:" becomes "X::".</summary>
        public const string TimeStampFormatterPrefixModifier = "::";

        /// <summary>Radix text gives a <see cref="RadixValueFormatter"/>, "Time:" a time formatter,
        /// a kind prefix an <see cref="LVValueFormatter"/>, anything else a <see cref="GeneralValueFormatter"/>.</summary>
        public static ValueFormatter FromInvariantString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            if (RadixValueFormatter.TryParse(text, out var radix))
                return radix;
            if (text.StartsWith("Time:", StringComparison.Ordinal))
            {
                var parts = text.Substring(5).Split('|');
                return new Primitives.TimeValueFormatter
                {
                    Format = parts[0],
                    FractionalSeconds = parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0,
                    ExpandStandardFormats = parts.Length <= 2 || bool.Parse(parts[2])
                };
            }
            if (text.StartsWith("LV", StringComparison.Ordinal) && text.Contains(':'))
                return new LVValueFormatter(text);
            var bar = text.IndexOf('|');
            return bar < 0 ? new GeneralValueFormatter(text, string.Empty) : new GeneralValueFormatter(text.Substring(0, bar), text.Substring(bar + 1));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string text ? FromInvariantString(text) : base.ConvertFrom(context, culture, value);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            destinationType == typeof(string) && value is ValueFormatter formatter ? formatter.ToString() : base.ConvertTo(context, culture, value, destinationType);
    }
}
