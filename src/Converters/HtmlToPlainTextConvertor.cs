namespace ValmeRia.Converters
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.Text.RegularExpressions;
    using Xamarin.Forms;

    /// <summary>
    /// Turns an HTML string into plain text: line breaks and paragraph ends become new lines,
    /// other tags are dropped and entities are decoded.
    /// </summary>
    public class HtmlToPlainTextConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string html))
            {
                return string.Empty;
            }

            var text = Regex.Replace(html, @"<br\s*/?>|</p>|</div>|</li>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return WebUtility.HtmlDecode(text).Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
