/*
 * Walks an element's Parent chain upward and returns true at the first parent that is an LMSApp or
 * a subclass of it. It returns false for a null element or on reaching a null parent.
 */
using System;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.Extensions
{
    public static class ElementExtensions
    {
        public static Boolean IsDescendantOfAppPage(this Element value)
        {
            if (value == null || value.Parent == null)
            {
                return false;
            }

            if (typeof(LMSApp).IsAssignableFrom(value.Parent.GetType()))
            {
                return true;
            }

            return value.Parent.IsDescendantOfAppPage();
        }
    }
}
