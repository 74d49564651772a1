/*
 * Maps a URL in the web view to a native page plus navigation parameters, falling back to a web
 * view page when no mapping exists. The constructor does all the parsing: it unwraps a
 * /redirect.asp deep link, parses the URI, then runs five fill steps whose order matters, since
 * the skin picks the regex table, the regex matches feed the page choice, and the chosen page
 * decides which parameters are built. A menu entry matched from the path, or from the original
 * URL, makes navigation rebuild the stack from the master-detail root and mark that entry selected
 * in the app context menu.
 */
using LMS.App.Application.Core.Adapters;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Enum.Core;
using LMS.App.Domain.Enum.Training;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Media;
using LMS.App.UI.Views.Training;
using LMS.App.UI.Views.Training.Course;
using LMS.App.UI.Views.Training.Trail;
using Prism.Navigation;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Forms;
using MenuItem = LMS.App.Domain.Entities.Core.Menu.MenuItem;
using MasterDetailPage = LMS.App.UI.Views.MasterDetailPage;

namespace LMS.App.UI.Helpers
{
    public class WebViewUrlInterceptor
    {
        public string Url { get; }
        public string OriginalUrl { get; }
        public System.Uri ParsedUri { get; }
        public string UrlPath { get; }
        public NameValueCollection UrlQuery { get; }
        public MenuItem UrlMenuItem { get; protected set; }
        public LMSSkin UrlSkin { get; protected set; }
        /// <summary>
        /// Keyed by page type full name, with one Match per regex of the current skin's table,
        /// failed matches included; a key from the other skin's table is absent and indexing it
        /// throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Match> NativePageRegexMatches { get; set; }
        public System.Type NativePage { get; protected set; }
        /// <summary>
        /// Null when no native page was mapped; otherwise it always starts with the encoded url and
        /// may add page-specific ids.
        /// </summary>
        public NavigationParameters NativePageParameters { get; set; }

        protected readonly System.Lazy<IConnectivityService> _connectivityService;
        protected readonly System.Lazy<IAppContext> _appContext;
        /// <summary>
        /// Capture groups feed the parameter step: for the course pattern group 1 is courseId and
        /// group 2 classId, e.g. /Atena/Training/Course/12/34 gives 12 and 34. The patterns are not
        /// anchored at the start, so a prefix such as /Skin before /Atena still matches, and both
        /// trail patterns reject a path with live anywhere after the id.
        /// </summary>
        protected readonly Dictionary<string, Regex> atenaNativePageRegex = new Dictionary<string, Regex>()
        {
            { typeof(CourseDetailPage).FullName, new Regex(@"\/Atena\/Training\/Course\/([0-9]+)\/([0-9]+)", RegexOptions.IgnoreCase) },
            { typeof(TrailItemPage).FullName, new Regex(@"\/Atena\/Training\/Trail\/([0-9]*)\/activity\/([0-9]+)((?!live).)*$", RegexOptions.IgnoreCase) },
            { typeof(TrailDetailPage).FullName, new Regex(@"\/Atena\/Training\/Trail\/([0-9]+)((?!live).)*$", RegexOptions.IgnoreCase) }
        };
        /// <summary>
        /// Needs two path segments, then /media/view/modal/ and a numeric id in group 1, e.g.
        /// /x/y/media/view/modal/42 yields mediaId 42.
        /// </summary>
        protected readonly Dictionary<string, Regex> priveTraNativePageRegex = new Dictionary<string, Regex>()
        {
            { typeof(MediaViewPage).FullName, new Regex(@"\/[a-zA-Z0-9-]+\/[a-zA-Z0-9-]+\/media\/view\/modal\/([0-9]+)", RegexOptions.IgnoreCase) },
        };

        public WebViewUrlInterceptor(
            System.Lazy<IConnectivityService> connectivityService,
            System.Lazy<IAppContext> appContext,
            string url,
            string originalUrl = ""
            )
        {
            _connectivityService = connectivityService;
            _appContext = appContext;

            // Unwrapping happens first, so every property below describes the redirect target
            // rather than the redirect.asp link itself.
            url = ParseDeepLinkUrl(url);

            Url = url;
            OriginalUrl = originalUrl;
            // A non-blank url that is not an absolute URI makes this constructor throw; a blank
            // one leaves ParsedUri, UrlPath and UrlQuery null and skips all fill steps.
            ParsedUri = !string.IsNullOrWhiteSpace(Url) ? new System.Uri(Url) : null;
            // Trailing slashes are trimmed so /Atena/Training/ compares equal to /Atena/Training;
            // a root path / becomes empty, which also skips the fill steps.
            UrlPath = ParsedUri?.AbsolutePath.TrimEnd('/');
            UrlQuery = ParsedUri != null ? HttpUtility.ParseQueryString(ParsedUri.Query) : null;

            if (ParsedUri != null && !string.IsNullOrWhiteSpace(UrlPath))
            {
                ParseAndFillMenuItemForUrl();
                ParseAndFillSkinForUrl();
                // Must run after the skin step and before the page step, which indexes
                // NativePageRegexMatches directly and would hit a null dictionary otherwise.
                ParseAndFillRegexMatchesForUrl();
                ParseAndFillNativePageForUrl();
                ParseAndFillNativePageParametersForUrl();
            }
        }

        /// <summary>
        /// Determines whether we are able to map the Url to a native Page
        /// </summary>
        /// <returns>true or false</returns>
        public bool ShouldIntercept()
        {
            // True only when the page step mapped the path; a blank or root URL never intercepts.
            return NativePage != null;
        }

        /// <summary>
        /// Navigates to the native Page mapped from the Url, or to the default WebView when there is none
        /// </summary>
        public async Task Navigate(INavigationService navigationService, bool forceClearStack = false)
        {
            if (this.ShouldIntercept())
            {
                await NavigateToCorrespondentPageAsync(navigationService, forceClearStack);
            }
            else
            {
                await NavigateToDefaultWebView(navigationService, forceClearStack);
            }
        }

        public async Task NavigateToCorrespondentPageAsync(INavigationService navigationService, bool forceClearStack = false)
        {
            // A matched menu entry or forceClearStack rebuilds the stack as master-detail, then
            // navigation page, then the native page, instead of pushing onto the current stack.
            if (forceClearStack || UrlMenuItem != null)
            {
                await navigationService.ClearStackAndNavigateAsync(new System.Type[]
                {
                    typeof(MasterDetailPage),
                    typeof(NavigationPage),
                    this.NativePage
                }, this.NativePageParameters);

                // Selection is updated only on the clear-stack path, after the new stack is in
                // place.
                this.UpdateSelectedMenuItem();
            }
            else
            {
                // The native page is pushed on the current stack with the same parameters as
                // above.
                await navigationService.NavigateAsync(new System.Type[] { this.NativePage }, this.NativePageParameters);
            }
        }

        public async Task NavigateToDefaultWebView(INavigationService navigationService, bool forceClearStack = false)
        {
            // The url is encoded so its own query string, with its ampersands and equals signs,
            // survives as a single value inside the parameter string.
            var urlEncoded = WebUtility.UrlEncode(this.Url);
            var navParams = new NavigationParameters($"url={urlEncoded}");

            if (forceClearStack || UrlMenuItem != null)
            {
                // A case-insensitive /training/classroom/ path opens WebViewDialog, and any other
                // URL opens WebViewPage; the same split repeats in the push branch below.
                if (Url.ToLower().Contains("/training/classroom/"))
                {
                    await navigationService.ClearStackAndNavigateAsync<MasterDetailPage, NavigationPage, WebViewDialog>(navParams);
                }
                else
                {
                    await navigationService.ClearStackAndNavigateAsync<MasterDetailPage, NavigationPage, WebViewPage>(navParams);
                }

                this.UpdateSelectedMenuItem();
            }
            else
            {
                if (Url.ToLower().Contains("/training/classroom/"))
                {
                    await navigationService.NavigateAsync<WebViewDialog>(navParams);
                }
                else
                {
                    await navigationService.NavigateAsync<WebViewPage>(navParams);
                }
            }
            
        }

        public void UpdateSelectedMenuItem()
        {
            var menuItems = _appContext.Value.Menu;

            // Called before IsSelected is set, so the matched entry's flag is written last; it
            // also runs when no entry matched.
            menuItems?.Unselect();

            if (UrlMenuItem != null)
            {
                UrlMenuItem.IsSelected = true;
            }
        }

        protected string ParseDeepLinkUrl(string url)
        {
            if (System.Uri.TryCreate(url, System.UriKind.Absolute, out var deepLinkUri))
            {
                if (deepLinkUri.AbsolutePath == "/redirect.asp")
                {
                    var deepLinkQueryString = HttpUtility.ParseQueryString(deepLinkUri.Query);
                    // The key lookup is case-sensitive, so URL= is not unwrapped.
                    if (deepLinkQueryString.AllKeys.Contains("url"))
                    {
                        return HttpUtility.UrlDecode(deepLinkQueryString["url"]);
                    }
                }
            }

            return url;
        }

        protected void ParseAndFillMenuItemForUrl()
        {
            if (_appContext.Value.Menu == null || !_appContext.Value.Menu.Any() || string.IsNullOrWhiteSpace(UrlPath))
                return;

            var matchedMenu = _appContext.Value.Menu.Where(x =>
            {
                bool isValidUri = System.Uri.TryCreate(x.Url, System.UriKind.RelativeOrAbsolute, out var menuUri);

                // Entries whose path is just / never match; otherwise the whole path must equal
                // UrlPath, ignoring case, so a deeper URL under a menu path does not match it.
                return isValidUri && menuUri.AbsolutePath.Length > 1 && UrlPath.ToLower() == menuUri.AbsolutePath.ToLower();
            });

            // FirstOrDefault leaves UrlMenuItem null when nothing matched, and that null triggers
            // the fallback below.
            UrlMenuItem = matchedMenu.OrderByDescending(x => new System.Uri(x.Url).AbsolutePath.Length).FirstOrDefault();

            // Check for the originalUrl
            if (UrlMenuItem == null && !string.IsNullOrWhiteSpace(OriginalUrl) && System.Uri.TryCreate(OriginalUrl, System.UriKind.RelativeOrAbsolute, out var originalUri))
            {
                // Fallback applies the same exact-path rule to OriginalUrl, whose path is not
                // trailing-trimmed.
                matchedMenu = _appContext.Value.Menu.Where(x =>
                {
                    bool isValidUri = System.Uri.TryCreate(x.Url, System.UriKind.RelativeOrAbsolute, out var menuUri);

                    return isValidUri && menuUri.AbsolutePath.Length > 1 && originalUri.AbsolutePath.ToLower() == menuUri.AbsolutePath.ToLower();
                });

                UrlMenuItem = matchedMenu.OrderByDescending(x => new System.Uri(x.Url).AbsolutePath.Length).FirstOrDefault();
            }
        }

        /// <summary>
        /// A path starting with "/skin/atena" (case-insensitive) is Atena. Everything else,
        /// including foreign hosts, is PriveTra.
        /// </summary>
        protected void ParseAndFillSkinForUrl()
        {
            var url = new System.Uri(this.Url);

            // This is a plain prefix test on the trimmed, lower-cased path, so /skin/atenax also
            // selects Atena.
            if (url.AbsolutePath.TrimEnd('/').ToLower().StartsWith("/Skin/Atena".ToLower()))
            {
                UrlSkin = LMSSkin.Atena;
                return;
            }

            UrlSkin = LMSSkin.PriveTra;
        }

        protected void ParseAndFillRegexMatchesForUrl()
        {
            var url = new System.Uri(this.Url);
            // Same trimmed path as UrlPath, recomputed from Url.
            var urlPath = url.AbsolutePath.TrimEnd('/');

            NativePageRegexMatches = new Dictionary<string, Match>();

            var pagesRegex = UrlSkin == LMSSkin.Atena ? atenaNativePageRegex : priveTraNativePageRegex;

            // Every regex of the table runs and its Match is stored even on failure, so the page
            // step can read Success for any key of that table without a ContainsKey check.
            foreach (var regexEntry in pagesRegex)
            {
                NativePageRegexMatches.Add(regexEntry.Key, regexEntry.Value.Match(urlPath));
            }
        }

        protected void ParseAndFillNativePageForUrl()
        {
            var isValidPlatformUri = System.Uri.TryCreate(_appContext.Value.Platform.Url, System.UriKind.Absolute, out var platformUri);
            var isValidSecurePlatformUri = System.Uri.TryCreate(_appContext.Value.Platform.Url, System.UriKind.Absolute, out var securePlatformUri);

            // Login mapping applies only when the URL's host equals the platform URL's host,
            // ignoring case, and it is checked before any skin rule.
            if (
                (isValidPlatformUri && ParsedUri.Host.ToLower() == platformUri.Host.ToLower()) ||
                (isValidSecurePlatformUri && ParsedUri.Host.ToLower() == securePlatformUri.Host.ToLower())
               )
            {
                // A substring test, so any platform path containing login or logon anywhere, e.g.
                // /Account/Logon, goes to LoginPage.
                if (UrlPath.ToLower().Contains("login") || UrlPath.ToLower().Contains("logon"))
                {
                    NativePage = typeof(LoginPage);
                    return;
                }
            }

            // Rules are tried in order and the first hit returns, so the order is the priority: a
            // path containing /Atena/Media never reaches the regex checks.
            if (UrlSkin == LMSSkin.Atena)
            {
                // The home path maps to the native HomePage only while offline; online it falls
                // through to the rules below.
                if (UrlPath.ToLower().Contains("/Atena/Home".ToLower()) && !_connectivityService.Value.IsConnected())
                {
                    NativePage = typeof(Views.Home.HomePage);
                    return;
                }
                if (UrlPath.ToLower().Contains("/Atena/Media".ToLower()))
                {
                    NativePage = typeof(Views.Media.MediaPage);
                    return;
                }
                if (NativePageRegexMatches[typeof(CourseDetailPage).FullName].Success) 
                { 
                    NativePage = typeof(CourseDetailPage);
                    return;
                }
                // Tested before TrailDetailPage because the trail detail pattern also matches item
                // paths, e.g. /Atena/Training/Trail/5/activity/7 passes both.
                if (NativePageRegexMatches[typeof(TrailItemPage).FullName].Success)
                {
                    NativePage = typeof(TrailItemPage);
                    return;
                }
                if (NativePageRegexMatches[typeof(TrailDetailPage).FullName].Success)
                {
                    NativePage = typeof(TrailDetailPage);
                    return;
                }
                // EndsWith keeps deeper paths out: /Atena/Training/Trail/5 was already taken by
                // TrailDetailPage, while /Atena/Training/Trail lands here.
                if (UrlPath.ToLower().EndsWith("/Atena/Training".ToLower()) || 
                    UrlPath.ToLower().EndsWith("/Atena/Training/Online".ToLower()) ||
                    UrlPath.ToLower().EndsWith("/Atena/Training/Presential".ToLower()) ||
                    UrlPath.ToLower().EndsWith("/Atena/Training/Trail".ToLower()))
                {
                    NativePage = typeof(TrainingPage);
                    return;
                }
            }
            else
            {
                // Exact, case-sensitive comparison, unlike the Atena home rule, and again only
                // while offline.
                if (UrlPath == "/App/Student/Home" && !_connectivityService.Value.IsConnected())
                {
                    NativePage = typeof(Views.Home.HomePage);
                    return;
                }

                // Both the regex and the substring must hold; the regex also guarantees the
                // numeric id the parameter step parses.
                if (NativePageRegexMatches[typeof(Views.Media.MediaViewPage).FullName].Success && UrlPath.ToLower().Contains("media/view/modal"))
                {
                    NativePage = typeof(Views.Media.MediaViewPage);
                    return;
                }

                if (UrlPath.ToLower().Contains($"/{_appContext.Value.Platform?.Alias}/media".ToLower()) ||
                    UrlPath.ToLower().Contains($"/{_appContext.Value.Platform?.Alias}/media/home/modal".ToLower()))
                {
                    // A media view modal path that failed the MediaViewPage regex, e.g. with a
                    // non-numeric id, is kept out of MediaPage and falls through.
                    if (!UrlPath.ToLower().Contains("media/view/modal"))
                    {
                        NativePage = typeof(Views.Media.MediaPage);
                        return;
                    }
                }
                // Panel/Details URLs are split by the training query value: training=1 or 2 opens
                // the course page and training=3 the trail page below, while any other value
                // reaches the TrainingPage rule, since the path also contains
                // /App/Student/Training/Panel.
                if (
                    UrlPath.ToLower().Contains("/App/Student/Training/CourseDetail".ToLower()) ||
                    (UrlPath.ToLower().Contains("/App/Student/Training/Panel/Details".ToLower()) &&
                        (ParsedUri.Query.ToLower().Contains("training=1") || ParsedUri.Query.ToLower().Contains("training=2"))) ||
                    UrlPath.ToLower().Contains("/Portal/Modules/Training/CourseDetails.asp".ToLower())
                   )
                {
                    NativePage = typeof(CourseDetailPage);
                    return;
                }
                if (UrlPath.ToLower().Contains("/App/Student/Training/ActivityDetail".ToLower()))
                {
                    NativePage = typeof(TrailItemPage);
                    return;
                }
                if (
                    UrlPath.ToLower().Contains("/App/Student/Training/TrailDetail".ToLower()) ||
                    (UrlPath.ToLower().Contains("/App/Student/Training/Panel/Details".ToLower()) && ParsedUri.Query.ToLower().Contains("training=3")) ||
                    (UrlPath.ToLower().Contains("/Portal/Modules/Training/TrailDetails.asp".ToLower()))
                   )
                {
                    NativePage = typeof(TrailDetailPage);
                    return;
                }
                // Checked after the detail rules because those paths contain these list prefixes
                // too.
                if (UrlPath.ToLower().Contains("/App/Student/Training/Panel".ToLower()) ||
                    UrlPath.ToLower().Contains("/Portal/Modules/Training/List.asp".ToLower()))
                {
                    NativePage = typeof(TrainingPage);
                    return;
                }
                // Exact, case-sensitive path matches; a path matching no rule leaves NativePage
                // null and the URL stays in the web view.
                if (UrlPath == "/qrcode")
                {
                    NativePage = typeof(Views.Core.QRCodeScannerPage);
                    return;
                }
                if (UrlPath == "/settings")
                {
                    NativePage = typeof(Views.Core.SettingsPage);
                    return;
                }
            }
        }

        public void ParseAndFillNativePageParametersForUrl()
        {
            if (this.NativePage != null)
            {
                NativePageParameters = new NavigationParameters();
                // Every native page receives the URL-encoded Url under url before any
                // page-specific keys.
                NativePageParameters.Add("url", WebUtility.UrlEncode(Url));

                if (UrlSkin == LMSSkin.Atena)
                {
                    if (NativePage.FullName == typeof(CourseDetailPage).FullName)
                    {
                        // Group values are digit runs, since the regex had to succeed to pick this
                        // page; a run too large for int makes int.Parse throw OverflowException.
                        NativePageParameters.Add("courseId", int.Parse(NativePageRegexMatches[NativePage.FullName].Groups[1].Value));
                        NativePageParameters.Add("classId", int.Parse(NativePageRegexMatches[NativePage.FullName].Groups[2].Value));

                        return;
                    }

                    if (NativePage.FullName == typeof(TrailItemPage).FullName)
                    {
                        // Group 1 is the trail class and group 2 the item, e.g.
                        // /Atena/Training/Trail/5/activity/7 gives trailClassId 5 and trailItemId
                        // 7.
                        NativePageParameters.Add("trailClassId", int.Parse(NativePageRegexMatches[NativePage.FullName].Groups[1].Value));
                        NativePageParameters.Add("trailItemId", int.Parse(NativePageRegexMatches[NativePage.FullName].Groups[2].Value));

                        return;
                    }

                    if (NativePage.FullName == typeof(TrailDetailPage).FullName)
                    {
                        NativePageParameters.Add("classId", int.Parse(NativePageRegexMatches[NativePage.FullName].Groups[1].Value));

                        return;
                    }

                    if (NativePage.FullName == typeof(TrainingPage).FullName)
                    {
                        // The type comes from the path suffix; a bare /Atena/Training adds no
                        // type.
                        if (UrlPath.ToLower().EndsWith("online".ToLower()))
                        {
                            NativePageParameters.Add("type", TrainingType.Online);
                        }
                        else if (UrlPath.ToLower().EndsWith("presential".ToLower()))
                        {
                            NativePageParameters.Add("type", TrainingType.Presential);
                        }
                        else if (UrlPath.ToLower().EndsWith("trail".ToLower()))
                        {
                            NativePageParameters.Add("type", TrainingType.Trail);
                        }

                        // A numeric groupId switches the list into filtering mode with that value
                        // as categoryId; a non-numeric or missing one only skips the filter.
                        if (UrlQuery.AllKeys.Contains("groupId") && int.TryParse(UrlQuery["groupId"],  out var groupId))
                        {
                            NativePageParameters.Add("isFiltering", true);
                            NativePageParameters.Add("categoryId", groupId);

                            return;
                        }
                    }
                }
                else
                {
                    if (NativePage.FullName == typeof(MediaViewPage).FullName)
                    {
                        // Regex success was required to pick MediaViewPage, so group 1 holds the
                        // id's digits here.
                        NativePageParameters.Add("mediaId", int.Parse(NativePageRegexMatches[NativePage.FullName].Groups[1].Value));

                        return;
                    }

                    // Only MediaPage URLs with a numeric class value get legacyClassId; any other
                    // MediaPage gets just url.
                    if (NativePage.FullName == typeof(MediaPage).FullName && UrlQuery.AllKeys.Contains("class") && int.TryParse(UrlQuery["class"], out var classId))
                    {
                        NativePageParameters.Add("legacyClassId", classId);

                        return;
                    }

                    if (NativePage.FullName == typeof(CourseDetailPage).FullName)
                    {
                        // Course ids come from the first source present, in order: hash, then
                        // training split on '|', then numeric CodCurso with CodTurma. E.g.
                        // training=1|12|34 gives courseId 12 and classId 34, and the first segment
                        // is not read.
                        if (UrlQuery.AllKeys.Contains("hash"))
                        {
                            NativePageParameters.Add("hash", UrlQuery["hash"]);

                            return;
                        }
                        else if (UrlQuery.AllKeys.Contains("training"))
                        {
                            var trainingStringSplitted = UrlQuery["training"].Split('|');

                            NativePageParameters.Add("courseId", int.Parse(trainingStringSplitted[1]));
                            NativePageParameters.Add("classId", int.Parse(trainingStringSplitted[2]));

                            return;
                        }

                        else if (UrlQuery.AllKeys.Contains("CodCurso") && int.TryParse(UrlQuery["CodCurso"], out var courseId) &&
                            UrlQuery.AllKeys.Contains("CodTurma") && int.TryParse(UrlQuery["CodTurma"], out var courseClassId))
                        {
                            NativePageParameters.Add("courseId", courseId);
                            NativePageParameters.Add("classId", courseClassId);

                            return;
                        }
                    }
                    else
                    {
                        // A trail item takes only a hash; without one it gets just url.
                        if (NativePage.FullName == typeof(TrailItemPage).FullName && UrlQuery.AllKeys.Contains("hash"))
                        {
                            NativePageParameters.Add("hash", UrlQuery["hash"]);

                            return;
                        }
                        else if (NativePage.FullName == typeof(TrailDetailPage).FullName)
                        {
                            // Same order of precedence as for courses, but from training only the
                            // third segment is read, as classId, e.g. training=3|9|21 gives 21;
                            // ActivityCollectionClassId is the last source.
                            if (UrlQuery.AllKeys.Contains("hash"))
                            {
                                NativePageParameters.Add("hash", UrlQuery["hash"]);

                                return;
                            }
                            else if (UrlQuery.AllKeys.Contains("training"))
                            {
                                var trainingStringSplitted = UrlQuery["training"].Split('|');

                                NativePageParameters.Add("classId", int.Parse(trainingStringSplitted[2]));

                                return;
                            }
                            else if (UrlQuery.AllKeys.Contains("ActivityCollectionClassId") && int.TryParse(UrlQuery["ActivityCollectionClassId"], out var activityCollectionClassId))
                            {
                                NativePageParameters.Add("classId", activityCollectionClassId);

                                return;
                            }
                        }
                        else
                        {
                            if (NativePage.FullName == typeof(TrainingPage).FullName)
                            {
                                if (UrlQuery.AllKeys.Contains("TrainingType"))
                                {
                                    // Values are compared case-sensitively, so TrainingType=Online
                                    // adds no type.
                                    if (UrlQuery["TrainingType"] == "online")
                                    {
                                        NativePageParameters.Add("type", TrainingType.Online);
                                    }
                                    else if (UrlQuery["TrainingType"] == "presential")
                                    {
                                        NativePageParameters.Add("type", TrainingType.Presential);
                                    }
                                    else if (UrlQuery["TrainingType"] == "trail")
                                    {
                                        NativePageParameters.Add("type", TrainingType.Trail);
                                    }
                                }

                                // The bracketed key is matched literally after ParseQueryString
                                // has decoded the query keys; a non-numeric value adds no filter.
                                if (UrlQuery.AllKeys.Contains("rd[searchFormData][ActivityGroupId]") && int.TryParse(UrlQuery["rd[searchFormData][ActivityGroupId]"], out var categoryId))
                                {
                                    NativePageParameters.Add("isFiltering", true);
                                    NativePageParameters.Add("categoryId", categoryId);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
