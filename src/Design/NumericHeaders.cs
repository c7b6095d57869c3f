using LS = NationalInstruments.Controls.Design.Resources.LocalizedStrings;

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
        public static readonly string NumericMinimumLabel = LS.NumericHeaders_MinLabel;

        /// <summary>
        /// The numeric maximum label.
        /// </summary>
        public static readonly string NumericMaximumLabel = LS.NumericHeaders_MaxLabel;

        /// <summary>
        /// The numeric interval label.
        /// </summary>
        public static readonly string NumericIntervalLabel = LS.NumericIntervalLabel_Interval;

        /// <summary>
        /// The numeric default value label.
        /// </summary>
        public static readonly string NumericDefaultValueLabel = LS.NumericDefaultValueLabel_Default;
    }
}
