using System;
using System.Globalization;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// Turns a nullable boolean into a boolean, null being false.
    /// </summary>
    public class NullableBoolValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool boolValue && boolValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as bool?;
        }
    }
}
