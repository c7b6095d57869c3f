/*
 * Binding converter that shows only the text before the first carriage return of the value's
 * string form.
 */
using System;
using System.Windows.Data;
using System.Linq;
using System.Globalization;

namespace NationalInstruments.Restricted.Controls.Design
{
    public class FirstLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // For example, "abc\r\ndef" becomes "abc". Only '\r' splits the text, so "a\nb"
                // comes back unchanged.
                return value.ToString().Split('\r').FirstOrDefault();
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back always throws.
            throw new NotSupportedException();
        }
    }
}
