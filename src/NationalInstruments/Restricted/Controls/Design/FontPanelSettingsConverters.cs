/*
 * Holds two binding converters for font settings. The family converter swaps SMFont.SystemFamily
 * for a localized display name and turns that name back into SystemFamily on the way back. The
 * size converter replaces SMFont.SystemSize with the system message font size multiplied by
 * SMFont.DeviceIndependentToPointsFactor.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using NationalInstruments.Controls.Design.Resources;
using NationalInstruments.Core;

namespace NationalInstruments.Restricted.Controls.Design
{
    internal sealed class SMFontFamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null before the comparison.
            string family = value as string;
            if (family == SMFont.SystemFamily)
            {
                return LocalizedStrings.SMFontFamilyConverter_SystemFontDisplayName;
            }
            else
            {
                return family;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string family = value as string;
            // Only text exactly equal to the localized name maps back to the system family; any
            // other text passes through as the family name.
            if (family == LocalizedStrings.SMFontFamilyConverter_SystemFontDisplayName)
            {
                return SMFont.SystemFamily;
            }
            else
            {
                return family;
            }
        }
    }

    internal sealed class SMFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The unboxing cast needs a boxed float; any other value type throws
            // InvalidCastException.
            float size = (float)value;
            if (size == SMFont.SystemSize)
            {
                return (float)SystemFonts.MessageFontSize * SMFont.DeviceIndependentToPointsFactor;
            }
            else
            {
                return size;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The number is returned as is, so a size that was displayed from the system value
            // comes back as that number, not as SMFont.SystemSize.
            return (float)value;
        }
    }
}
