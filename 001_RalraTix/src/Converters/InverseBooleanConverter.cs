/*
 * Negates a bound bool in both directions, so a two-way binding stays inverted.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalraTix.Converters
{
    /// <summary>
    /// Turns true into false and back.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast needs a bool, so a null or non-bool value throws here.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
