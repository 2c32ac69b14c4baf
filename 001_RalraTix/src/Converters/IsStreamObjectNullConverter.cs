using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalraTix.Converters
{
    /// <summary>
    /// True when the stream is NOT null, despite the name: the attachment trigger fires on True.
    /// </summary>
    public class IsStreamObjectNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
