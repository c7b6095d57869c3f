using NationalInstruments.Controls.Design.Resources;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Static Class to hold the strings for the headers of the numeric control properties.
    /// </summary>
    public static class NumericHeaders
    {
        /// <summary>
        /// The numeric minimum label.
        /// </summary>
        public static readonly string NumericMinimumLabel = LocalizedStrings.NumericHeaders_MinLabel;

        /// <summary>
        /// The numeric maximum label.
        /// </summary>
        public static readonly string NumericMaximumLabel = LocalizedStrings.NumericHeaders_MaxLabel;

        /// <summary>
        /// The numeric interval label.
        /// </summary>
        public static readonly string NumericIntervalLabel = LocalizedStrings.NumericIntervalLabel_Interval;

        /// <summary>
        /// The numeric default value label.
        /// </summary>
        public static readonly string NumericDefaultValueLabel = LocalizedStrings.NumericDefaultValueLabel_Default;
    }
}
