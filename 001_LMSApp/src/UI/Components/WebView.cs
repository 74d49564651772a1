/*
 * Extends the Xamarin.Forms WebView with a page-title property and three command slots for
 * navigation and script events, plus two plain info types that carry a URL and its navigation
 * state. The properties only hold values, and no member of these classes runs the commands.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class WebView : Xamarin.Forms.WebView
    {
        /// <summary>
        /// OneWayToSource, so a value set on the control flows out to the bound source, which is
        /// never pushed back into the control. The default is an empty string.
        /// </summary>
        public static readonly BindableProperty PageTitleProperty = BindableProperty.Create(
            nameof(PageTitle), typeof(string), typeof(WebView), "", BindingMode.OneWayToSource);

        public string PageTitle
        {
            get => (string)GetValue(PageTitleProperty);
            set
            {
                // Ordinal comparison, so the store is skipped only for an exact, case-sensitive
                // match: "Home" and "home" count as different titles.
                if (String.Equals(PageTitle, value, StringComparison.Ordinal)) return;
                SetValue(PageTitleProperty, value);
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// Command slots default to null and are one-way, so bindings can supply them but the
        /// control never writes them back.
        /// </summary>
        public static readonly BindableProperty NavigatingCommandProperty = BindableProperty.Create(
            nameof(NavigatingCommand), typeof(ICommand), typeof(WebView), null, BindingMode.OneWay);

        public ICommand NavigatingCommand
        {
            get => (ICommand)GetValue(NavigatingCommandProperty);
            set
            {
                if (object.Equals(NavigatingCommand, value)) return;
                SetValue(NavigatingCommandProperty, value);
                OnPropertyChanged(nameof(NavigatingCommand));
            }
        }

        public static readonly BindableProperty NavigatedCommandProperty = BindableProperty.Create(
            nameof(NavigatedCommand), typeof(ICommand), typeof(WebView), null, BindingMode.OneWay);

        public ICommand NavigatedCommand
        {
            get => (ICommand)GetValue(NavigatedCommandProperty);
            set
            {
                if (object.Equals(NavigatedCommand, value)) return;
                SetValue(NavigatedCommandProperty, value);
                OnPropertyChanged(nameof(NavigatedCommand));
            }
        }

        public static readonly BindableProperty JsActionExecutedCommandProperty = BindableProperty.Create(
            nameof(JsActionExecutedCommand), typeof(ICommand), typeof(WebView), null, BindingMode.OneWay);

        public ICommand JsActionExecutedCommand
        {
            get => (ICommand)GetValue(JsActionExecutedCommandProperty);
            set
            {
                if (object.Equals(JsActionExecutedCommand, value)) return;
                SetValue(JsActionExecutedCommandProperty, value);
                OnPropertyChanged(nameof(JsActionExecutedCommand));
            }
        }
    }

    /// <summary>
    /// Cancel is writable, so a receiver of this object can set it after inspecting Url.
    /// </summary>
    public class WebViewNavigatingInfo
    {
        public string Url { get; set; }
        public bool Cancel { get; set; }
    }

    public class WebViewNavigatedInfo
    {
        public string Url { get; set; }
        /// <summary>
        /// Uses the Xamarin.Forms WebNavigationResult enum to record how the navigation to Url
        /// ended.
        /// </summary>
        public WebNavigationResult Result { get; set; }
    }
}
