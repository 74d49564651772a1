using System;
using System.Globalization;
using LMS.App.DTO;
using LMS.App.DTO.Core;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// Turns the CategoryDTO picked in a list into the SimpleDataDTO (Id, Text) a view model keeps;
    /// meant for OneWayToSource bindings, so only ConvertBack does work.
    /// </summary>
    public class CategoryToSimpleDataValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var category = value as CategoryDTO;

            return category == null ? null : new SimpleDataDTO { Id = category.CategoryId, Text = category.Name };
        }
    }
}
