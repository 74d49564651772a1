using System;
using System.Globalization;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// Turns a hex colour text (e.g. "#365968") into a Color; empty text gives Color.Default.
    /// </summary>
    public class HexToColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string hex = value as string;

            if (string.IsNullOrWhiteSpace(hex))
            {
                return Color.Default;
            }

            return Color.FromHex(hex);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color ? color.ToHex() : null;
        }
    }
}
