/*
 * Wraps bound text in underline tags for display and strips them again when a value is written
 * back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalraTix.Converters
{
    /// <summary>
    /// Wraps text in &lt;u&gt; tags for an HtmlText label.
    /// </summary>
    public class UnderlinedHtmlTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value interpolates as nothing, giving "<u></u>".
            return $"<u>{value}</u>";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Removes every underline tag, so "<u>Ab</u>" gives back "Ab", and a non-string gives
            // null.
            return (value as string)?.Replace("<u>", "").Replace("</u>", "");
        }
    }
}
