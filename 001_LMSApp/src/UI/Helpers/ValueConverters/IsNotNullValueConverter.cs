using System;
using System.Globalization;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// True when the bound value is set (not null), e.g. to show a line only when its field has a
    /// value. One way only.
    /// </summary>
    public class IsNotNullValueConverter : IValueConverter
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
