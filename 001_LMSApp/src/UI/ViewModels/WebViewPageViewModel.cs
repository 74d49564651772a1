/*
 * Hosts a web view for platform pages and decides, on each navigation, whether the page loads in
 * place, opens a native page through a URL interceptor, or opens in the device browser.
 * OnNavigatedTo chooses a URL, sets screen orientation from it, maps it through the menu
 * conversions and either hands it to the interceptor or assigns Url for the view to load. The view
 * reports back through the navigating, navigated and JS action commands. _currentNavigatingUrl
 * links them as the last URL allowed to load in place, and _navigatedOutside cancels further loads
 * once the page has handed off a navigation.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Enum.Core;
using LMS.App.UI.Components;
using LMS.App.UI.Helpers;
using LMS.App.UI.Helpers.Extensions;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using WebView = LMS.App.UI.Components.WebView;

namespace LMS.App.UI.ViewModels
{
    public class WebViewPageViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Builds interceptors that decide whether a URL maps to a native page and perform that
        /// navigation.
        /// </summary>
        protected readonly WebViewUrlInterceptorFactory _urlInterceptorFactory;
        private string _title;
        private string _url;
        private bool _hasError;

        /// <summary>
        /// Assigned once by SetWebView; the go-back error command depends on it.
        /// </summary>
        protected WebView _webView;
        /// <summary>
        /// Last URL accepted to load inside the view; used by the redirect checks, the error check
        /// and the retry reload.
        /// </summary>
        protected string _currentNavigatingUrl;
        /// <summary>
        /// Once true, every navigating event is cancelled until OnNavigatedTo resets it.
        /// </summary>
        protected bool _navigatedOutside;

        #endregion

        public string Title
        {
            get
            {
                // Blank titles, titles containing "login" (any case) and the exact title "lms"
                // (any case) display as empty; otherwise only the text before the first '|' is
                // kept, so "Courses | Portal" becomes "Courses".
                if (string.IsNullOrWhiteSpace(this._title) || this._title.ToLower().Contains("login") || this._title.ToLower() == "lms")
                    return string.Empty;

                return this._title.Split('|').First().Trim();
            }
            set
            {
                if (string.Equals(this._title, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref this._title, value);
            }
        }

        public string Url
        {
            get => this._url;
            set
            {
                if (string.Equals(this._url, value, StringComparison.Ordinal))
                    return;

                this._url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        public bool HasError
        {
            get => this._hasError;
            set
            {
                if (this._hasError == value)
                    return;

                this._hasError = value;
                OnPropertyChanged(nameof(HasError));
            }
        }

        public WebViewPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext,
            WebViewUrlInterceptorFactory urlInterceptorFactory)
            : base(
                  connectivityService,
                  dialogService,
                  downloadService,
                  navigationService,
                  notificationSentService,
                  pushNotificationService,
                  appContext)
        {
            this._urlInterceptorFactory = urlInterceptorFactory;
            InitializeCommands();
        }

        #region Commands

        private DelegateCommand<WebViewNavigatingInfo> _webViewNavigatingCommand;
        public DelegateCommand<WebViewNavigatingInfo> WebViewNavigatingCommand
        {
            get => this._webViewNavigatingCommand;
            private set
            {
                if (object.Equals(this._webViewNavigatingCommand, value))
                    return;

                this._webViewNavigatingCommand = value;
                OnPropertyChanged(nameof(WebViewNavigatingCommand));
            }
        }

        private DelegateCommand<WebViewNavigatedInfo> _webViewNavigatedCommand;
        public DelegateCommand<WebViewNavigatedInfo> WebViewNavigatedCommand
        {
            get => this._webViewNavigatedCommand;
            private set
            {
                if (object.Equals(this._webViewNavigatedCommand, value))
                    return;

                this._webViewNavigatedCommand = value;
                OnPropertyChanged(nameof(WebViewNavigatedCommand));
            }
        }

        private DelegateCommand<string> _webViewJsActionExecutedCommand;
        public DelegateCommand<string> WebViewJsActionExecutedCommand
        {
            get => this._webViewJsActionExecutedCommand;
            private set
            {
                if (object.Equals(this._webViewJsActionExecutedCommand, value))
                    return;

                this._webViewJsActionExecutedCommand = value;
                OnPropertyChanged(nameof(WebViewJsActionExecutedCommand));
            }
        }

        private DelegateCommand _errorViewTryAgainCommand;
        public DelegateCommand ErrorViewTryAgainCommand
        {
            get => this._errorViewTryAgainCommand;
            private set
            {
                if (object.Equals(this._errorViewTryAgainCommand, value))
                    return;

                this._errorViewTryAgainCommand = value;
                OnPropertyChanged(nameof(ErrorViewTryAgainCommand));
            }
        }

        private DelegateCommand _errorViewGoBackCommand;
        public DelegateCommand ErrorViewGoBackCommand
        {
            get => this._errorViewGoBackCommand;
            private set
            {
                if (object.Equals(this._errorViewGoBackCommand, value))
                    return;

                this._errorViewGoBackCommand = value;
                OnPropertyChanged(nameof(ErrorViewGoBackCommand));
            }
        }

        protected virtual void InitializeCommands()
        {
            WebViewNavigatingCommand = this.CreateCommand<WebViewNavigatingInfo>(this.ExecuteWebViewNavigatingCommand);
            WebViewNavigatedCommand = this.CreateCommand<WebViewNavigatedInfo>(this.ExecuteWebViewNavigatedCommand);
            WebViewJsActionExecutedCommand = this.CreateCommand<string>(this.ExecuteWebViewJsActionExecutedCommandAsync);

            // Retry is enabled only after a URL has been accepted; it reloads with a cache-busting
            // query.
            this.ErrorViewTryAgainCommand = CreateCommand(
                () => { this.ReloadUrlWithAntiCache(); },
                () => { return this._currentNavigatingUrl != null; });

            // Go-back is disabled when no web view is set or it cannot go back.
            this.ErrorViewGoBackCommand = CreateCommand(
                () => { this._webView.GoBack(); },
                () => { return (this._webView?.CanGoBack) ?? false; });
        }

        #endregion

        #region  Life cycle

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Reset each time the page is shown, so a handoff from an earlier visit does not keep
            // cancelling navigations.
            this._navigatedOutside = false;
            this.IsWaiting = false;

            // Any non-null "ForceBackButton" value turns on the back button on the page instance.
            if (parameters["ForceBackButton"] != null)
            {
                this._pageInstance.HasBackButton = true;
                this._pageInstance.ForceBackButton = true;
            }

            // Precedence: an explicit "url" parameter; otherwise, if a URL is already loaded
            // (returning to this page), url becomes null and nothing reloads; otherwise the
            // default menu URL.
            string url = ParseDefaultUrl();
            if (parameters["url"] != null)
                url = parameters["url"]?.ToString();
            else if (!string.IsNullOrWhiteSpace(this.Url))
                url = null;

            if (!string.IsNullOrWhiteSpace(url))
            {
                // Classroom and student training pages may rotate and get an orientation handler;
                // every other URL is locked to portrait.
                if (url.ToLower().Contains("/training/classroom/") ||
                    url.ToLower().Contains("/app/student/training/"))
                {
                    TryUnlockOrientation();
                    TryWatchOrientationChanges();
                }
                else
                    TryLockOrientation();

                // Decoded before conversion so an encoded URL passed as a parameter can match menu
                // paths.
                url = WebUtility.UrlDecode(url);
                // The interceptor receives the converted URL (possibly a mapped route) along with
                // the decoded original.
                var urlInterceptor = this._urlInterceptorFactory.Create(TryConvertUrl(url), url);
                if (urlInterceptor.ShouldIntercept())
                {
                    // Native navigation is posted to the main thread, and Url is not set, so the
                    // view loads nothing for this URL.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await urlInterceptor.NavigateToCorrespondentPageAsync(
                            navigationService: this._navigationService,
                            forceClearStack: false);
                    });
                }
                else
                {
                    this.IsWaiting = true;
                    // Normalizing removes doubled and trailing slashes, so later comparisons with
                    // URLs reported by the view line up.
                    var uri = ClearUri(new Uri(urlInterceptor.Url));
                    this._currentNavigatingUrl = WebUtility.UrlDecode(uri.AbsoluteUri);
                    urlInterceptor.UpdateSelectedMenuItem();

                    ErrorViewCommandsRaiseCanExecuteChanged();
                    // Set after _currentNavigatingUrl and the command states are updated, so
                    // anything reacting to Url sees them current.
                    this.Url = this._currentNavigatingUrl;
                }
            }
        }

        #endregion

        public void SetWebView(WebView webView)
        {
            // Can be set only once; a second call throws.
            if (this._webView != null)
                throw new InvalidOperationException("WebView is already setted.");

            this._webView = webView;
        }

        protected void ReloadUrlWithAntiCache()
        {
            if (this._currentNavigatingUrl != null)
                this.Url = this._currentNavigatingUrl + (this._currentNavigatingUrl.Contains("?") ? "&" : "?") + String.Format("_{0}={1}", new Random().Next(10000), DateTime.Now.Ticks % 1000000000);
        }

        /// <summary>
        /// Both commands' CanExecute read _currentNavigatingUrl or the web view, so they are
        /// refreshed whenever those change.
        /// </summary>
        protected void ErrorViewCommandsRaiseCanExecuteChanged()
        {
            ErrorViewTryAgainCommand.RaiseCanExecuteChanged();
            ErrorViewGoBackCommand.RaiseCanExecuteChanged();
        }

        protected virtual void ExecuteWebViewNavigatingCommand(WebViewNavigatingInfo info)
        {
            // After a handoff, every load inside the view is cancelled.
            if (this._navigatedOutside)
            {
                info.Cancel = true;
                return;
            }

            // True means the URL was handled elsewhere (native page or browser), so the in-view
            // load is cancelled and later ones are blocked.
            if (TryNavigateToUrl(info.Url))
            {
                this._navigatedOutside = true;
                info.Cancel = true;
            }
        }

        protected void ExecuteWebViewNavigatedCommand(WebViewNavigatedInfo info)
        {
            this.IsWaiting = false;

            // Only a failed load of the accepted URL shows the error view; a navigation for any
            // other URL clears the flag.
            this.HasError = info.Url == this._currentNavigatingUrl
                    && info.Result != WebNavigationResult.Success;

            ErrorViewCommandsRaiseCanExecuteChanged();
        }

        protected async Task ExecuteWebViewJsActionExecutedCommandAsync(
            string info,
            CancellationToken cancellationToken)
        {
            // A message carrying the identifier-to-route map replaces MenuConversions with those
            // pairs and restarts at the main page; a repeated identifier makes Dictionary.Add
            // throw.
            if (info.Contains("atenaMenuIdentifierToRoute"))
            {
                JObject jObject = JsonConvert.DeserializeObject<JObject>(info);

                this._appContext.Value.MenuConversions = new System.Collections.Generic.Dictionary<string, string>();
                foreach (JToken item in jObject["atenaMenuIdentifierToRoute"])
                {
                    this._appContext.Value.MenuConversions.Add(
                        item["identifier"].ToString(),
                        item["route"].ToString());
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this._navigationService.ClearStackAndNavigateToMainPageAsync(
                        this._connectivityService,
                        this._appContext);
                });
            }
            else if (info.Contains("spaNavigationData"))
            {
                // An SPA route change is handled only when its URL differs from Url, by passing it
                // to TryNavigateToUrl on the main thread.
                JObject jObject = JsonConvert.DeserializeObject<JObject>(info);
                string url = jObject["spaNavigationData"]["url"].ToString();

                if (url != this.Url)
                {
                    Device.BeginInvokeOnMainThread(() => TryNavigateToUrl(url));
                }
            }
            else if (info == "close")
            {
                // A "close" message goes back and tells the previous page through "webViewClosed".
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("webViewClosed", true);
                await this._navigationService.GoBackAsync(parameters);
            }
        }

        private string ParseDefaultUrl()
        {
            // Picks the first menu URL containing "home", then "panel", then the first menu item;
            // returns null when the menu is null or empty.
            string url = this._appContext.Value.Menu?.Where(x => x.Url
                .ToLower()
                .Contains("home"))
                    ?.FirstOrDefault()
                ?.Url;

            if (string.IsNullOrWhiteSpace(url))
                url = this._appContext.Value.Menu?.Where(x => x.Url
                    .ToLower()
                    .Contains("panel"))
                        ?.FirstOrDefault()
                    ?.Url;

            if (string.IsNullOrWhiteSpace(url))
                url = this._appContext.Value.Menu?.FirstOrDefault()
                    ?.Url;

            return url;
        }

        protected string TryConvertUrl(string url)
        {
            // Mapping applies only when both the menu and the conversions are non-empty and the
            // URL parses; otherwise the input is returned unchanged.
            if ((this._appContext.Value.Menu?.Any() ?? false)
                && (this._appContext.Value.MenuConversions?.Any() ?? false)
                && Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out Uri newUri))
            {
                var newUriAbsolutePath = ClearAbsolutePath(newUri.AbsolutePath);
                if (this._appContext.Value.SearchItem != null &&
                    Uri.TryCreate(this._appContext.Value.SearchItem.Url, UriKind.RelativeOrAbsolute, out Uri searchItemUri))
                {
                    var searchItemUriAbsolutePath = ClearAbsolutePath(searchItemUri.AbsolutePath);
                    // A URL whose cleaned path matches the search item's path goes to that item's
                    // mapped route plus the search text from the navigation parameters.
                    if (newUriAbsolutePath == searchItemUriAbsolutePath
                        && this._appContext.Value.MenuConversions.ContainsKey(this._appContext.Value.SearchItem.Identifier))
                    {
                        string queryString = !string.IsNullOrWhiteSpace(this._navigationParameters["search"]?.ToString())
                            ? this._navigationParameters["search"].ToString()
                            : string.Empty;

                        // For this skin the search text becomes a "?term=" query; otherwise it is
                        // appended as is.
                        queryString = this._appContext.Value.Skin == LMSSkin.Atena
                            ? $"?term={queryString}"
                            : queryString;

                        return this._appContext.Value.MenuConversions[this._appContext.Value.SearchItem.Identifier] + queryString;
                    }
                }

                foreach (var menuItem in this._appContext.Value.Menu)
                {
                    if (Uri.TryCreate(menuItem.Url, UriKind.RelativeOrAbsolute, out Uri menuItemUri))
                    {
                        var menuItemUriAbsolutePath = ClearAbsolutePath(menuItemUri.AbsolutePath);
                        if (newUriAbsolutePath == menuItemUriAbsolutePath
                            && this._appContext.Value.MenuConversions.ContainsKey(menuItem.Identifier))
                        {
                            return this._appContext.Value.MenuConversions[menuItem.Identifier];
                        }
                    }
                }
            }

            return url;
        }

        protected Uri ClearUri(Uri value)
        {
            var scheme = value.Scheme + "://";
            var port = value.Port != 80 ? string.Format(":{0}", value.Port) : string.Empty;
            var path = ClearAbsolutePath(value.AbsolutePath);
            var query = !string.IsNullOrWhiteSpace(value.Query) ? value.Query : string.Empty;
            return new Uri(scheme + value.Host + port + path + query);
        }

        protected string ClearAbsolutePath(string value)
        {
            // One Replace pass merges each "//" pair, and one trailing slash is removed: "/a//b/"
            // becomes "/a/b".
            value = value.Replace("//", "/");
            value = value.EndsWith("/") ? value.Substring(0, value.Length - 1) : value;

            return value;
        }

        protected bool TryNavigateToUrl(string url)
        {
            var externalContent = this.IsExternalContent(url);

            // True when the URL leaves the view: any external content, or a URL that differs from
            // the current one and is neither a login page nor one of the known in-page redirects.
            // Example: current ".../training/classroom/1" and new ".../training/classroom/2" is a
            // classroom redirect, so it stays in the view.
            var result = (_currentNavigatingUrl != url && !IsLoginUrl(url)
                        && !IsClassroomRedirectInteraction(this._currentNavigatingUrl, url)
                        && !IsForumRedirectInteraction(this._currentNavigatingUrl, url)
                        && !IsHistoryRedirectInteraction(this._currentNavigatingUrl, url)
                        && !IsTrainingRedirectInteraction(this._currentNavigatingUrl, url)
                        && !IsDirectTalk(this._currentNavigatingUrl, url))
                        || externalContent;

            if (result)
            {
                if (!externalContent)
                {
                    // Leaving a login page clears the navigation stack, so going back does not
                    // return to it.
                    bool forceClearStack = IsLoginUrl(this._currentNavigatingUrl);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this._urlInterceptorFactory
                            .Create(url, string.Empty)
                            .Navigate(this._navigationService, forceClearStack);
                    });
                }
                else
                    Device.OpenUri(new Uri(url));
            }
            else
            {
                // A URL that stays in the view becomes the accepted one, which the navigated
                // handler then checks for errors.
                this._currentNavigatingUrl = url;
                ErrorViewCommandsRaiseCanExecuteChanged();
            }

            return result;
        }

        private bool IsExternalContent(string url)
        {
            // Requires both URLs to parse as absolute and the host to differ from the platform
            // host (case-insensitive); if UrlLmsNet does not parse, the result is false.
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && Uri.TryCreate(this._appContext.Value.Platform.Url, UriKind.Absolute, out Uri platformUri)
                && uri.Host.ToLower() != platformUri.Host.ToLower()
                && Uri.TryCreate(this._appContext.Value.Platform.UrlLmsNet, UriKind.Absolute, out Uri platformUriInternalSso))
            {
                // External when the host also differs from the UrlLmsNet host, or when the URL
                // contains its own lowercased host followed by "/courses/".
                return uri.Host.ToLower() != platformUriInternalSso.Host.ToLower()
                    || uri.AbsoluteUri.Contains(uri.Host.ToLower() + "/courses/");
            }

            return false;
        }

        private bool IsLoginUrl(string value)
        {
            // A login URL has the platform or UrlLmsNet host and a path containing "login" or
            // "logon", in any case.
            if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri)
                && (Uri.TryCreate(this._appContext.Value.Platform.Url, UriKind.Absolute, out Uri platformUri)
                && uri.Host.ToLower() == platformUri.Host.ToLower()
                || (Uri.TryCreate(this._appContext.Value.Platform.UrlLmsNet, UriKind.Absolute, out Uri platformUriInternalSso)
                && uri.Host.ToLower() == platformUriInternalSso.Host.ToLower())))
            {
                return uri.AbsolutePath.ToLower().Contains("login") || uri.AbsolutePath.ToLower().Contains("logon");
            }

            return false;
        }

        private bool IsClassroomRedirectInteraction(string oldValue, string newValue)
        {
            // Moving between classroom pages counts as an in-page redirect.
            return oldValue.ToLower().Contains("/training/classroom/")
                && newValue.ToLower().Contains("/training/classroom/");
        }

        private bool IsForumRedirectInteraction(string oldValue, string newValue)
        {
            // A topic page redirecting to the topic list stays in the view.
            return oldValue.ToLower().Contains("/forum/topics/")
                && newValue.ToLower().Contains("/forum/topic/list/");
        }

        private bool IsHistoryRedirectInteraction(string oldValue, string newValue)
        {
            return oldValue.ToLower().Contains("/portal/modules/historysubjects")
                && newValue.ToLower().Contains("/portal/modules/historysubjects/");
        }

        private bool IsTrainingRedirectInteraction(string oldValue, string newValue)
        {
            // The panel details page redirecting to a trail or course detail page stays in the
            // view.
            return oldValue.ToLower().Contains("/app/student/training/panel/details?training=")
                && (newValue.ToLower().Contains("/app/student/training/traildetail?hash=")
                    || newValue.ToLower().Contains("/app/student/training/coursedetail?hash="));
        }

        private bool IsDirectTalk(string oldValue, string newValue)
        {
            // Case-sensitive, unlike the other checks: both URLs must contain the same literal
            // host text.
            return oldValue.Contains("directtalk.com.br")
                && newValue.Contains("directtalk.com.br");
        }

        private void TryUnlockOrientation()
        {
            CrossDeviceOrientation.Current.UnlockOrientation();
        }

        private void TryLockOrientation()
        {
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }

        private void TryWatchOrientationChanges()
        {
            // Removing before adding keeps repeated calls from subscribing the handler more than
            // once.
            CrossDeviceOrientation.Current.OrientationChanged -= OnDeviceOrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += OnDeviceOrientationChanged;
        }

        private void OnDeviceOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
        }
    }
}
