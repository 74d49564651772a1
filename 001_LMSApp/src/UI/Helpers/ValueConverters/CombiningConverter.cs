using System;
using System.Globalization;
using System.Text;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// Chains two converters. Converter2 receives Converter1's result with the same targetType,
    /// parameter and culture. Both must be set before Convert is called.
    /// </summary>
    public class CombiningConverter : IValueConverter
    {
        /// <summary>
        /// Converter applied first.
        /// </summary>
        public IValueConverter Converter1 { get; set; }

        /// <summary>
        /// Converter applied to the result of Converter1.
        /// </summary>
        public IValueConverter Converter2 { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // converts the value using Converter1
            var first = this.Converter1.Convert(value, targetType, parameter, culture);

            // result of converter1 will be the value of converter2
            return this.Converter2.Convert(first, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // not implemented.
            return null;
        }
    }
}
