/*
 * A binding converter that returns true for a non-empty string. It returns false for null, for an
 * empty string and for any value that is not a string.
 */
namespace ValmeRia.Converters
{
    using System;
    using System.Globalization;
    using Xamarin.Forms;

    /// <summary>
    /// Visible only for a string that is not empty.
    /// </summary>
    public class StringEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // `as` turns a value that is not a string into null, so it counts as empty.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
