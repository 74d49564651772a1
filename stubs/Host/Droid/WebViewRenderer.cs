// Stands in for the Android head's renderer of the app's WebView (LMS.App.UI.Components.WebView):
// a web view on screen loads its address over HTTP with the web view's cookies, then reports the
// page loaded (NavigatedCommand, PageTitle) or the failure, as the phone's web view client does;
// a link tapped in it (the Host's `link`) goes to its NavigatingCommand first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LMS.App.UI.Components;
using Xamarin.Forms;
using WebView = LMS.App.UI.Components.WebView;

namespace LMS.Host.Droid
{
    public class WebViewRenderer
    {
        private static readonly Regex TITLE = new Regex(@"<title[^>]*>(?<title>.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly ConditionalWeakTable<WebView, string> _loaded = new ConditionalWeakTable<WebView, string>();

        private readonly CookieNativeService _cookies;

        private readonly Action<string> _print;

        public WebViewRenderer(CookieNativeService cookies, Action<string> print)
        {
            _cookies = cookies;
            _print = print;
        }

        /// <summary>
        /// Loads the address of each web view in the pages whose address changed. Runs on the UI thread.
        /// </summary>
        public void Update(IEnumerable<Page> pages)
        {
            foreach (var page in pages)
                Find(page);
        }

        /// <summary>
        /// A link tapped in the top web view on screen: its NavigatingCommand decides first, as the
        /// phone's web view client asks; a navigation it doesn't cancel loads in that web view.
        /// Runs on the UI thread; false when no web view is on screen.
        /// </summary>
        public bool Follow(IEnumerable<Page> pages, string url)
        {
            var webView = pages.Reverse().Select(WebViewIn).FirstOrDefault(w => w != null);
            if (webView == null)
                return false;

            var info = new WebViewNavigatingInfo { Url = url };
            webView.NavigatingCommand?.Execute(info);
            if (!info.Cancel)
                webView.Source = url;
            return true;
        }

        private static WebView WebViewIn(Element element) =>
            element as WebView
            ?? ((IElementController)element).LogicalChildren.Where(c => !(c is Page)).Select(WebViewIn).FirstOrDefault(w => w != null);

        private void Find(Element element)
        {
            if (element is WebView webView)
            {
                var url = (webView.Source as UrlWebViewSource)?.Url;
                if (string.IsNullOrEmpty(url) || (_loaded.TryGetValue(webView, out var loaded) && loaded == url))
                    return;

                _loaded.AddOrUpdate(webView, url);
                _ = LoadAsync(webView, url);
                return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (!(child is Page))
                    Find(child);
            }
        }

        private async Task LoadAsync(WebView webView, string url)
        {
            WebViewNavigatedInfo info;
            string title = null;
            try
            {
                // A blank page loads at once; other schemes than HTTP(S) are not web pages.
                if (url.StartsWith("about:", StringComparison.OrdinalIgnoreCase))
                {
                    webView.NavigatedCommand?.Execute(new WebViewNavigatedInfo { Url = url, Result = WebNavigationResult.Success });
                    return;
                }

                using (var handler = new HttpClientHandler { CookieContainer = _cookies.Cookies })
                using (var http = new HttpClient(handler))
                using (var response = await http.GetAsync(url))
                {
                    var body = await response.Content.ReadAsStringAsync();
                    var match = TITLE.Match(body);
                    title = match.Success ? WebUtility.HtmlDecode(match.Groups["title"].Value.Trim()) : "";
                    info = new WebViewNavigatedInfo { Url = response.RequestMessage.RequestUri.ToString(), Result = WebNavigationResult.Success };
                    _print($"web view: {info.Url} ({(int)response.StatusCode}" + (string.IsNullOrEmpty(title) ? ")" : $", \"{title}\")"));
                }
            }
            catch (Exception e)
            {
                info = new WebViewNavigatedInfo { Url = url, Result = e is TaskCanceledException ? WebNavigationResult.Timeout : WebNavigationResult.Failure };
                _print($"web view: {url} failed ({e.Message})");
            }

            // Back on the UI thread (the await resumed there): the page finished.
            webView.NavigatedCommand?.Execute(info);
            if (title != null)
                ((IElementController)webView).SetValueFromRenderer(WebView.PageTitleProperty, title);
        }
    }
}
