// Stand-in for the host: the editable description of a numeric formatter, its parser and its generator.
// Text forms read and written: "LV:<code><digits>" (codes G float, F or N fixed, E exponential,
// S engineering; a pattern such as "LV:0.000" reads as fixed) and the radix form "<RadixBase>[, Uppercase][, Signed]".
using System;
using System.Globalization;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Converters;

namespace NationalInstruments
{
    /// <summary>Display format, digit kind and digit count of a numeric formatter.</summary>
    public sealed class NumericValueFormatterModel
    {
        /// <summary>A new model in the default state: float, 6 significant digits.</summary>
        public static NumericValueFormatterModel DefaultNumericValueFormatterModel => new NumericValueFormatterModel();

        public NumericDisplayFormat DisplayFormat { get; set; } = NumericDisplayFormat.Float;
        public DigitDisplayType DigitDisplayType { get; set; } = DigitDisplayType.BySignificance;
        public int Digits { get; set; } = ValueFormatterConverter.DefaultLVFormatterDigitCount;
        /// <summary>Fewest characters the value is shown in; 0 for no minimum.</summary>
        public int MinimumFieldWidth { get; set; }

        public bool Uppercase { get; set; }
        public bool Signed { get; set; }
        public bool ShowThousandsSeparator { get; set; }
        public bool AlwaysShowSign { get; set; }
    }

    public static class NumericValueFormatterParser
    {
        /// <summary>Reads a formatter string; false for null, empty or an unknown form.</summary>
        public static bool TryParse(string text, out NumericValueFormatterModel model)
        {
            model = null;
            if (string.IsNullOrWhiteSpace(text))
                return false;

            if (text.StartsWith(ValueFormatterConverter.LVFormatterPrefix, StringComparison.Ordinal))
            {
                var body = text.Substring(ValueFormatterConverter.LVFormatterPrefix.Length);
                if (body.Length == 0)
                    return false;
                var result = new NumericValueFormatterModel();
                if (body[0] == '0' || body[0] == '#')
                {
                    // A .NET custom pattern such as "0.000": fixed, with the digits after the point.
                    var point = body.IndexOf('.');
                    result.DisplayFormat = NumericDisplayFormat.Fixed;
                    result.DigitDisplayType = DigitDisplayType.ByPrecision;
                    result.Digits = point < 0 ? 0 : body.Length - point - 1;
                    model = result;
                    return true;
                }
                switch (char.ToUpperInvariant(body[0]))
                {
                    case 'G':
                        result.DisplayFormat = NumericDisplayFormat.Float;
                        result.DigitDisplayType = DigitDisplayType.BySignificance;
                        break;
                    case 'F':
                    case 'N':
                        result.DisplayFormat = NumericDisplayFormat.Fixed;
                        result.DigitDisplayType = DigitDisplayType.ByPrecision;
                        break;
                    case 'E':
                        result.DisplayFormat = NumericDisplayFormat.Exponential;
                        result.DigitDisplayType = DigitDisplayType.ByPrecision;
                        break;
                    case 'S':
                        result.DisplayFormat = NumericDisplayFormat.Engineering;
                        result.DigitDisplayType = DigitDisplayType.ByPrecision;
                        break;
                    default:
                        return false;
                }
                var digits = body.Substring(1);
                if (digits.Length > 0)
                {
                    if (!int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out var count))
                        return false;
                    result.Digits = count;
                }
                model = result;
                return true;
            }

            if (RadixValueFormatter.TryParse(text, out var radix))
            {
                model = new NumericValueFormatterModel
                {
                    DisplayFormat = DisplayFormatOf(radix.RadixBase),
                    DigitDisplayType = DigitDisplayType.BySignificance,
                    Uppercase = radix.Uppercase,
                    Signed = radix.Signed
                };
                return true;
            }
            return false;
        }

        /// <summary>The display format that shows values in <paramref name="radix"/> (decimal for none).</summary>
        public static NumericDisplayFormat DisplayFormatOf(RadixBase radix) => radix switch
        {
            RadixBase.Hexadecimal => NumericDisplayFormat.Hexadecimal,
            RadixBase.Octal => NumericDisplayFormat.Octal,
            RadixBase.Binary => NumericDisplayFormat.Binary,
            _ => NumericDisplayFormat.Decimal
        };
    }

    public static class NumericValueFormatterModelGenerator
    {
        /// <summary>Writes a model in the form <see cref="NumericValueFormatterParser"/> reads.</summary>
        public static string Generate(NumericValueFormatterModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            RadixBase radix;
            switch (model.DisplayFormat)
            {
                case NumericDisplayFormat.Decimal: radix = RadixBase.Decimal; break;
                case NumericDisplayFormat.Hexadecimal: radix = RadixBase.Hexadecimal; break;
                case NumericDisplayFormat.Octal: radix = RadixBase.Octal; break;
                case NumericDisplayFormat.Binary: radix = RadixBase.Binary; break;
                default:
                    var code = model.DisplayFormat switch
                    {
                        NumericDisplayFormat.Fixed => "F",
                        NumericDisplayFormat.Exponential or NumericDisplayFormat.Scientific => "E",
                        NumericDisplayFormat.Engineering => "S",
                        _ => "G"
                    };
                    return ValueFormatterConverter.LVFormatterPrefix + code + model.Digits.ToString(CultureInfo.InvariantCulture);
            }
            return new RadixValueFormatter(radix) { Uppercase = model.Uppercase, Signed = model.Signed }.ToString();
        }
    }
}
