using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace RalraTix.Converters
{
    /// <summary>
    /// Turns image bytes into an ImageSource; null when there are none.
    /// </summary>
    public class BytesToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is byte[] bytes ? ImageSource.FromStream(() => new MemoryStream(bytes)) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
