/*
 * Two WPF value converters for editing custom divisions. The first passes a numeric value through
 * while recording it and its NI type, then turns edited text back into that type, falling back to
 * the last good value. The second maps a label presenter to its label text and back. Convert must
 * run before ConvertBack, which parses against the type captured in Convert.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.FuseControls;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.Design
{
    using DataTypes = NationalInstruments.DataTypes;

    internal sealed class CustomDivisionValuePropertyConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last value shown or converted successfully. It is returned when the edited
        /// text cannot be used.
        /// </summary>
        private object _oldValue;
        private DataTypes.NIType _expectedType;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _oldValue = value;
            _expectedType = value.GetNIType();
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack assumes the captured type is numeric.
            Log.Assert(1128466927u, _expectedType.IsNumeric());
            if (value is string valueText)
            {
                var selectorOperations = _expectedType.GetSelectorControlOperations();

                //try to convert text to T
                if (selectorOperations.TryConvert(valueText, out var convertedValue) is DataInfrastructure.Descriptors.ConversionResult.ValueMatch
                    or DataInfrastructure.Descriptors.ConversionResult.ValueNotPresent)
                {
                    _oldValue = convertedValue;
                    return convertedValue;
                }

                //check whether input is positive integer number
                bool hasOnlyNumbers = valueText.Any(character => (uint)(character - 48) > (57 - 48));
                if (hasOnlyNumbers)
                {
                    return _oldValue ?? value;
                }

                // Digit-only text that failed conversion, such as an out-of-range value, is
                // clamped to the type's range.
                var tempValue = valueText.ClampToRange(_expectedType);
                //When the clamped value is not a string, we know its a valid number, so just return it
                if (tempValue is not string)
                {
                    _oldValue = tempValue;
                    return tempValue;
                }

                //try to convert clamped value to T
                if (selectorOperations.TryConvert((string)tempValue, out convertedValue) == DataInfrastructure.Descriptors.ConversionResult.ValueMatch)
                {
                    _oldValue = convertedValue;
                    return convertedValue;
                }
            }

            // Non-string input, or text that fails every step, comes back unchanged.
            return value;
        }
    }

    internal sealed class CustomDivisionLabelPresenterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a presenter shows as an empty label.
            return value is CustomDivisionLabelPresenter customDivisionLabelPresenter
                ? customDivisionLabelPresenter.Label
                : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string newValue
                ? new CustomDivisionLabelPresenter(newValue)
                : (object)null;
        }
    }
}
