/*
 * Searches each internal child of a page for a named element of type T and returns the first
 * match, or null when none is found.
 */
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.Extensions
{
    public static class PageExtensions
    {
        public static T FindTemplateElementByName<T>(this Page page,string name) where T : Element
        {
            IPageController controller = page;

            if (controller == null)
                return default(T);

            // Children are searched in order, so the earliest child holding the name wins.
            foreach (var child in controller.InternalChildren)
            {
                var element = child.FindByName<T>(name);
                if (element != null)
                    return element;
            }
            return default(T);
        }
    }
}
