// Part of the phone stand-in: reads what the screen holds (pages, visible texts, lists) and the
// view models' properties, as the Host's show command prints them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LMS.Host
{
    public static class ScreenReader
    {
        private const int MAX_ITEMS = 10;

        private const int MAX_TEXT = 160;

        /// <summary>
        /// The page and the pages it shows, outermost first (NavigationPage → its current page,
        /// flyout page (MasterDetailPage too) → its detail, tabbed page → its current tab).
        /// </summary>
        public static IEnumerable<Page> Chain(Page page)
        {
            while (page != null)
            {
                yield return page;
                switch (page)
                {
                    case NavigationPage navigationPage:
                        page = navigationPage.CurrentPage;
                        break;
                    case FlyoutPage flyoutPage:
                        page = flyoutPage.Detail;
                        break;
                    case TabbedPage tabbedPage:
                        page = tabbedPage.CurrentPage;
                        break;
                    case CarouselPage carouselPage:
                        page = carouselPage.CurrentPage;
                        break;
                    default:
                        page = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Every page on screen, bottom first: the main page's chain, the modal pages' chains, the
        /// popups; a page hosted in another comes just before its host.
        /// </summary>
        public static List<Page> Screen(Application app)
        {
            var pages = new List<Page>();
            if (app?.MainPage == null)
                return pages;

            pages.AddRange(Chain(app.MainPage));
            foreach (var modal in app.MainPage.Navigation.ModalStack)
                pages.AddRange(Chain(modal));
            pages.AddRange(PopupNavigation.Instance.PopupStack);
            return pages.SelectMany(p => Hosted(p).Append(p)).ToList();
        }

        /// <summary>
        /// The pages a page shows inside itself (a FragmentPage's page), each before its host.
        /// </summary>
        private static IEnumerable<Page> Hosted(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                if (child is Page)
                    continue;
                if (child is LMS.App.UI.Components.FragmentPage fragment && fragment.Content != null)
                {
                    foreach (var page in Hosted(fragment.Content))
                        yield return page;
                    yield return fragment.Content;
                }
                foreach (var page in Hosted(child))
                    yield return page;
            }
        }

        /// <summary>
        /// The binding contexts of the items a bindable layout on screen shows for this source, top
        /// page first; null when no layout shows it.
        /// </summary>
        public static IList ShownItems(Application app, IEnumerable source)
        {
            foreach (var page in Enumerable.Reverse(Screen(app)))
            {
                var layout = Layouts(page).FirstOrDefault(l => ReferenceEquals(BindableLayout.GetItemsSource(l), source));
                if (layout != null)
                    return layout.Children.Select(c => c.BindingContext).ToList();
            }
            return null;
        }

        private static IEnumerable<Layout<View>> Layouts(Element element)
        {
            if (element is Layout<View> layout)
                yield return layout;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                if (child is Page)
                    continue;
                foreach (var found in Layouts(child))
                    yield return found;
            }
        }

        /// <summary>
        /// The top page: the last popup, else the innermost page of the top modal or main page.
        /// </summary>
        public static Page Current(Application app) => Screen(app).LastOrDefault();

        /// <summary>
        /// The navigation as a URI of page type names, e.g. /MasterDetailPage/NavigationPage/WebViewPage
        /// (a NavigationPage lists its whole stack).
        /// </summary>
        public static string NavigationPath(Application app)
        {
            if (app?.MainPage == null)
                return "/";

            var segments = new List<string>();
            AddPath(app.MainPage, segments);
            foreach (var modal in app.MainPage.Navigation.ModalStack)
                AddPath(modal, segments);
            return "/" + string.Join("/", segments);
        }

        private static void AddPath(Page page, List<string> segments)
        {
            while (page != null)
            {
                segments.Add(page.GetType().Name);
                if (page is NavigationPage navigationPage)
                {
                    var stack = navigationPage.Navigation.NavigationStack;
                    segments.AddRange(stack.Take(Math.Max(0, stack.Count - 1)).Select(p => p.GetType().Name));
                    page = navigationPage.CurrentPage;
                }
                else
                {
                    page = Chain(page).Skip(1).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// One line each for the visible labels, entries, buttons, lists and web views of an element.
        /// </summary>
        public static List<string> VisibleTexts(Element root)
        {
            var lines = new List<string>();
            Walk(root, lines, true);
            return lines;
        }

        /// <summary>
        /// The texts of the visible labels and buttons, joined (a popup's message, a list item).
        /// </summary>
        public static string Summary(Element root)
        {
            var lines = new List<string>();
            Walk(root, lines, false);
            return string.Join(" | ", lines);
        }

        private static void Walk(Element element, List<string> lines, bool detailed)
        {
            // Only IsVisible counts: an element with zero opacity or outside the visible area is
            // still listed, though a phone would not show it.
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            switch (element)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                        lines.Add(detailed ? "label: " + Clip(text) : Clip(text));
                    return;
                case Entry entry:
                    lines.Add(InputText("entry", entry.Text, entry.Placeholder, entry.IsPassword, detailed));
                    return;
                case Editor editor:
                    lines.Add(InputText("editor", editor.Text, editor.Placeholder, false, detailed));
                    return;
                case Button button:
                    lines.Add((detailed ? "button: " : "") + "[" + Clip(button.Text) + "]" + (button.IsEnabled ? "" : " (disabled)"));
                    return;
                case Switch toggle:
                    if (detailed)
                        lines.Add("switch: " + (toggle.IsToggled ? "on" : "off"));
                    return;
                case CheckBox check:
                    if (detailed)
                        lines.Add("check box: " + (check.IsChecked ? "checked" : "unchecked"));
                    return;
                case WebView webView:
                    if (detailed)
                        lines.Add("web view: " + ((webView.Source as UrlWebViewSource)?.Url ?? (webView.Source is HtmlWebViewSource ? "(html)" : "(empty)")));
                    return;
                case ListView listView:
                    lines.Add(ListText(listView.ItemsSource, listView.ItemTemplate, listView, detailed));
                    return;
                case ItemsView itemsView:
                    lines.Add(ListText(itemsView.ItemsSource, itemsView.ItemTemplate, itemsView, detailed));
                    return;
            }

            if (element is IElementController controller)
            {
                foreach (var child in controller.LogicalChildren.ToList())
                {
                    if (child is Page)
                        continue;
                    Walk(child, lines, detailed);
                }
            }
        }

        private static string InputText(string kind, string text, string placeholder, bool password, bool detailed)
        {
            var shown = string.IsNullOrEmpty(text) ? "(empty" + (string.IsNullOrEmpty(placeholder) ? "" : ": " + placeholder) + ")"
                      : password ? new string('•', text.Length)
                      : "\"" + Clip(text) + "\"";
            return detailed ? kind + ": " + shown : shown;
        }

        private static string ListText(IEnumerable items, DataTemplate template, BindableObject container, bool detailed)
        {
            // Counts every item of the source, not only the rows a phone would have scrolled into
            // view; at most the first ten are shown.
            var list = items?.Cast<object>().ToList() ?? new List<object>();
            var texts = list.Take(MAX_ITEMS).Select(item => ItemText(item, template, container));
            var more = list.Count > MAX_ITEMS ? " | …" : "";
            return (detailed ? "list" : "") + "(" + list.Count + ")" + (list.Count > 0 ? ": " + string.Join(" | ", texts) + more : "");
        }

        /// <summary>
        /// The item as its template shows it (the template is made for it, headless), else a short
        /// form of the item.
        /// </summary>
        private static string ItemText(object item, DataTemplate template, BindableObject container)
        {
            try
            {
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, container);

                var content = template?.CreateContent();
                if (content is TextCell textCell)
                {
                    textCell.BindingContext = item;
                    return Clip(textCell.Text);
                }

                var view = content is ViewCell viewCell ? viewCell.View : content as View;
                if (view != null)
                {
                    view.BindingContext = item;
                    var summary = Summary(view);
                    if (!string.IsNullOrWhiteSpace(summary))
                        return "{" + summary + "}";
                }
            }
            catch (Exception)
            {
            }
            return Short(item);
        }

        /// <summary>
        /// The view model's public properties (collections as count and first items), then its commands.
        /// </summary>
        public static List<string> Properties(object viewModel)
        {
            var lines = new List<string>();
            if (viewModel == null)
                return lines;

            var commands = new List<string>();
            foreach (var property in viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                                        .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                                                        .GroupBy(p => p.Name)
                                                        .Select(g => g.First()))
            {
                if (typeof(ICommand).IsAssignableFrom(property.PropertyType))
                {
                    commands.Add(property.Name);
                    continue;
                }

                string value;
                try
                {
                    value = Format(property.GetValue(viewModel));
                }
                catch (Exception e)
                {
                    value = "(" + (e.InnerException ?? e).GetType().Name + ")";
                }
                lines.Add(property.Name + " = " + value);
            }

            if (commands.Count > 0)
                lines.Add("commands: " + string.Join(", ", commands));
            return lines;
        }

        public static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return "\"" + Clip(text) + "\"";
                case IEnumerable items:
                    var list = items.Cast<object>().Take(MAX_ITEMS + 1).ToList();
                    var count = items is ICollection collection ? collection.Count : items.Cast<object>().Count();
                    return count + (count > 0 ? " [" + string.Join(", ", list.Take(3).Select(Short)) + (count > 3 ? ", …" : "") + "]" : "");
                default:
                    return Short(value);
            }
        }

        private static readonly string[] DISPLAY_PROPERTIES = { "Name", "Title", "Text", "Description", "Label", "Login", "Identifier", "Url" };

        private static readonly string[] WRAPPER_PROPERTIES = { "Item", "Value", "Data" };

        /// <summary>
        /// A short form: the value itself for simple types, an overridden ToString, else the type
        /// name with its first display property.
        /// </summary>
        public static string Short(object value)
        {
            if (value == null)
                return "null";

            var type = value.GetType();
            if (value is string text)
                return "\"" + Clip(text) + "\"";
            if (type.IsPrimitive || type.IsEnum || value is decimal || value is DateTime || value is DateTimeOffset || value is TimeSpan || value is Guid)
                return Clip(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (value is Color color)
                return color.ToHex();
            // A toolbar button with a badge (the notifications' unread count) shows its icon and badge.
            if (value is LMS.App.UI.Models.ToolbarMenuItem toolbarItem && toolbarItem.Badge > 0)
                return $"{type.Name}{{Icon=\"{toolbarItem.Icon}\", Badge={toolbarItem.Badge}}}";

            var toString = type.GetMethod("ToString", Type.EmptyTypes);
            if (toString != null && toString.DeclaringType != typeof(object) && toString.DeclaringType != typeof(ValueType))
                return Clip(value.ToString());

            foreach (var name in DISPLAY_PROPERTIES.Concat(WRAPPER_PROPERTIES))
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || property.GetIndexParameters().Length > 0)
                    continue;

                object inner;
                try
                {
                    inner = property.GetValue(value);
                }
                catch (Exception)
                {
                    continue;
                }
                if (inner == null || (inner is string s && string.IsNullOrWhiteSpace(s)))
                    continue;
                if (inner is string innerText)
                    return type.Name + "{" + name + "=\"" + Clip(innerText) + "\"}";
                if (WRAPPER_PROPERTIES.Contains(name) && !(inner is IEnumerable))
                    return type.Name + "{" + name + "=" + Short(inner) + "}";
            }
            return type.Name;
        }

        private static string Clip(string text)
        {
            if (text == null)
                return "";
            text = text.Replace("\r", " ").Replace("\n", " ");
            return text.Length > MAX_TEXT ? text.Substring(0, MAX_TEXT) + "…" : text;
        }
    }
}
