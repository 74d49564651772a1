/*
 * Turns a domain menu item into the bracketed icon string the menu binds to. The MenuItem alias
 * picks the domain type over the Xamarin.Forms class of the same name, and ConvertBack always
 * yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using MenuItem = LMS.App.Domain.Entities.Core.Menu.MenuItem;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Core.Menu
{
    public class MenuItemValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                MenuItem menuItem = value as MenuItem;

                if (menuItem != null)
                {
                    // Only the "iconString" key is handled, in any letter case. An icon that is
                    // null, blank or whitespace becomes "[[fa-link]]", while an icon "abc" becomes
                    // "[[abc]]".
                    if (parameter.ToString().ToLower() == "iconString".ToLower())
                    {
                        return string.IsNullOrWhiteSpace(menuItem.Icon) ? "[[fa-link]]" : $"[[{menuItem.Icon}]]";
                    }
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

    }
}
