/*
 * Wraps a bound HTML string in an HtmlWebViewSource for a WebView's Source, and conversion back is
 * not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalraTix.Converters
{
    /// <summary>
    /// Shows an HTML string in a WebView.
    /// </summary>
    public class HtmlSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string gives a source whose Html is null.
            return new HtmlWebViewSource { Html = value as string };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
