/*
 * Negates booleans in both binding directions; any value that is not a bool true, including null,
 * converts to true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// Negates a boolean, both ways.
    /// </summary>
    public class InverseBoolValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same rule going back, so a null from the target writes true to the source.
            return !(value is bool boolValue && boolValue);
        }
    }
}
