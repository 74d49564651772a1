// Stands in for Prism.Forms' PageNavigationService.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigation from the page it is bound to (or, when that page is not shown any more or there
    /// is none, from the page the application shows). Failures are returned in the result, never
    /// thrown.
    /// </summary>
    internal class PageNavigationService : INavigationService
    {
        private readonly IContainerExtension _container;

        public PageNavigationService(IContainerExtension container)
        {
            _container = container;
        }

        /// <summary>
        /// The page this service belongs to; null for the application's own service.
        /// </summary>
        public Page Page { get; set; }

        public Task<INavigationResult> GoBackAsync()
        {
            return GoBackAsync(null);
        }

        public virtual async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            try
            {
                // Unlike Prism.Forms, which asks the leaving page and its view model through
                // IConfirmNavigation before going back and can refuse, this stub pops without
                // asking, and the parameters it passes on carry no navigation mode.
                var page = GetPageBelowPopups();
                var navigationParameters = CreateParameters(null, parameters);
                var navigationPage = PageUtilities.GetNavigationPage(page);
                var modalStack = Application.Current.MainPage.Navigation.ModalStack;

                Page poppedPage;
                Page previousPage;
                if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    poppedPage = await navigationPage.PopAsync();
                    previousPage = PageUtilities.GetDisplayedPage(navigationPage);
                }
                else if (modalStack.Count > 0)
                {
                    poppedPage = await Application.Current.MainPage.Navigation.PopModalAsync();
                    previousPage = PageUtilities.GetDisplayedPage();
                }
                else
                {
                    return new NavigationResult { Success = false };
                }

                PageUtilities.OnNavigatedFrom(PageUtilities.GetDisplayedPage(poppedPage), navigationParameters);
                PageUtilities.OnNavigatedTo(previousPage, navigationParameters);
                PageUtilities.DestroyPage(poppedPage);

                return new NavigationResult { Success = true };
            }
            catch (Exception exception)
            {
                return Failed(exception);
            }
        }

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                var isAbsolute = name.StartsWith("/");
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                var pages = new List<Page>();
                var segmentParameters = new List<INavigationParameters>();
                foreach (var segment in segments)
                {
                    var queryStart = segment.IndexOf('?');
                    var pageName = queryStart < 0 ? segment : segment.Substring(0, queryStart);
                    var query = queryStart < 0 ? null : segment.Substring(queryStart + 1);

                    pages.Add(CreatePage(pageName));
                    segmentParameters.Add(CreateParameters(query, parameters));
                }

                var fromPage = GetCurrentPage();
                var oldMainPage = Application.Current.MainPage;
                // An absolute navigation releases the old main page and its modal pages.
                var oldPages = new List<Page>();
                if (isAbsolute && oldMainPage != null)
                    oldPages.Add(oldMainPage);

                // Modal pages and popups of an absolute navigation wait until the new main page
                // is in place.
                var pendingPushes = new List<Func<Task>>();
                async Task PushOrDeferAsync(Func<Task> push)
                {
                    if (isAbsolute)
                        pendingPushes.Add(push);
                    else
                        await push();
                }

                var navigationPage = isAbsolute ? null : PageUtilities.GetNavigationPage(GetPageBelowPopups());
                Page previousPage = null;
                for (var i = 0; i < pages.Count; i++)
                {
                    var page = pages[i];

                    if (IsPopupPage(page))
                    {
                        await PushOrDeferAsync(() => PushPopupAsync(page, animated));
                    }
                    else if (isAbsolute && i == 0)
                    {
                        // The first page of an absolute navigation becomes the main page below.
                    }
                    else if (previousPage is FlyoutPage flyoutPage)
                    {
                        flyoutPage.Detail = page;
                    }
                    else if (navigationPage != null && !(i == 0 && useModalNavigation == true))
                    {
                        await navigationPage.PushAsync(page, animated && !isAbsolute);
                    }
                    else
                    {
                        await PushOrDeferAsync(() => Application.Current.MainPage.Navigation.PushModalAsync(page, animated));
                        navigationPage = null;
                    }

                    // A navigation page takes the pages after it.
                    if (page is NavigationPage pageAsNavigationPage)
                        navigationPage = pageAsNavigationPage;

                    previousPage = page;
                }

                if (isAbsolute)
                {
                    while (oldMainPage != null && oldMainPage.Navigation.ModalStack.Count > 0)
                        oldPages.Add(await oldMainPage.Navigation.PopModalAsync(false));

                    Application.Current.MainPage = pages[0];

                    foreach (var push in pendingPushes)
                        await push();
                }

                // The page left and the page shown get the same parameters; the other new pages
                // get their own, innermost first.
                var shownParameters = segmentParameters[segmentParameters.Count - 1];
                // Unlike Prism.Forms, no IConfirmNavigation check can cancel this navigation and
                // the parameters carry no navigation mode. New pages also get no initializing call
                // before they are shown; they only get OnNavigatedTo here, after being pushed.
                PageUtilities.OnNavigatedFrom(fromPage, shownParameters);
                var notified = new HashSet<INavigatedAware>();
                for (var i = pages.Count - 1; i >= 0; i--)
                    PageUtilities.OnNavigatedTo(pages[i], segmentParameters[i], notified);

                foreach (var oldPage in oldPages)
                    PageUtilities.DestroyPage(oldPage);

                return new NavigationResult { Success = true };
            }
            catch (Exception exception)
            {
                return Failed(exception);
            }
        }

        /// <summary>
        /// The page a navigation leaves.
        /// </summary>
        protected virtual Page GetCurrentPage()
        {
            return GetPageBelowPopups();
        }

        /// <summary>
        /// The bound page while the application still holds it (in any stack), else the page the
        /// application shows.
        /// </summary>
        protected Page GetPageBelowPopups()
        {
            if (Page != null && !IsPopupPage(Page) && PageUtilities.IsAttached(Page))
                return Page;

            return PageUtilities.GetDisplayedPage();
        }

        protected virtual bool IsPopupPage(Page page)
        {
            return false;
        }

        protected virtual Task PushPopupAsync(Page page, bool animated)
        {
            throw new NotSupportedException();
        }

        protected static INavigationParameters CreateParameters(string query, INavigationParameters parameters)
        {
            var segmentParameters = new NavigationParameters(query);

            if (parameters is IEnumerable<KeyValuePair<string, object>> entries)
            {
                foreach (var entry in entries)
                    segmentParameters.Add(entry.Key, entry.Value);
            }

            return segmentParameters;
        }

        protected static INavigationResult Failed(Exception exception)
        {
            System.Diagnostics.Trace.TraceError("Navigation failed: {0}", exception);

            return new NavigationResult { Success = false, Exception = exception };
        }

        private Page CreatePage(string name)
        {
            var page = _container.Resolve(typeof(object), name) as Page;
            if (page == null)
                throw new InvalidOperationException($"No page is registered for navigation as '{name}'.");

            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);

            return page;
        }
    }
}
