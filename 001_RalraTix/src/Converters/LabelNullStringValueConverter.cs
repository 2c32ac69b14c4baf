/*
 * Gives a label a dash placeholder for a missing or empty string, and conversion back is not
 * supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalraTix.Converters
{
    /// <summary>
    /// Shows "-" for a null or empty string.
    /// </summary>
    public class LabelNullStringValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string also shows "-", since the as cast yields null, while a
            // whitespace string such as " " passes through unchanged.
            return string.IsNullOrEmpty(value as string) ? "-" : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
