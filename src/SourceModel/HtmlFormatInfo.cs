using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A helper class for converting WPF NumericValueFormatter to HTML.
    /// </summary>
    public class HtmlFormatInfo
    {
        /// <summary>
        /// The Html value of the dispaly format.
        /// </summary>
        public NumericDisplayFormat DisplayFormat { get; private set; }

        /// <summary>
        /// Whether this format supports digits of precision.
        /// </summary>
        public bool SupportsDigits { get; private set; }

        /// <summary>
        /// The digits of precision, -1 if not set.
        /// </summary>
        public int DigitsOfPrecision { get; private set; } = -1;

        /// <summary>
        /// The significant digits, -1 if not set.
        /// </summary>
        public int SignificantDigits { get; private set; } = -1;

        /// <summary>
        /// Constructs an instance of HtmlFormatInfo based on the given NumericValueFormatter.
        /// </summary>
        /// <param name="numericValueFormatter">The NumericValueFormatter to copy values from.</param>
        public HtmlFormatInfo(NumericValueFormatterModel numericValueFormatter)
        {
            InitializeFromFormatter(numericValueFormatter);
        }

        /// <summary>
        /// Exponential and Engineering both map to Float, and Fixed maps to FixedPoint. Only these
        /// three turn on SupportsDigits; the other accepted formats keep SupportsDigits false and
        /// both digit values at -1.
        /// </summary>
        private void InitializeFromFormatter(NumericValueFormatterModel numericValueFormatter)
        {
            switch (numericValueFormatter.DisplayFormat)
            {
                case NumericDisplayFormat.Exponential:
                    UpdateDigits(numericValueFormatter);
                    DisplayFormat = NumericDisplayFormat.Float;
                    break;
                case NumericDisplayFormat.Fixed:
                    UpdateDigits(numericValueFormatter);
                    DisplayFormat = NumericDisplayFormat.FixedPoint;
                    break;
                case NumericDisplayFormat.Engineering:
                    UpdateDigits(numericValueFormatter);
                    DisplayFormat = NumericDisplayFormat.Float;
                    break;
                case NumericDisplayFormat.Decimal:
                case NumericDisplayFormat.Hexadecimal:
                case NumericDisplayFormat.Binary:
                case NumericDisplayFormat.Float:
                    DisplayFormat = numericValueFormatter.DisplayFormat;
                    break;
                default:
                    // Any format without a case throws, so a new NumericDisplayFormat value needs
                    // its own branch here.
                    throw new System.InvalidOperationException("Unexpected value formatter prefix");
            }
        }

        private void UpdateDigits(NumericValueFormatterModel numericValueFormatter)
        {
            SupportsDigits = true;
            // At most one of the two takes Digits. For example, ByPrecision with Digits 3 gives
            // DigitsOfPrecision 3 and SignificantDigits -1, and any other display type leaves both
            // at -1.
            DigitsOfPrecision = numericValueFormatter.DigitDisplayType == DigitDisplayType.ByPrecision ? numericValueFormatter.Digits : -1;
            SignificantDigits = numericValueFormatter.DigitDisplayType == DigitDisplayType.BySignificance ? numericValueFormatter.Digits : -1;
        }
    }
}
