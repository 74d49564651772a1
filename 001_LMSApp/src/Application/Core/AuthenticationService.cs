/*
 * Signs a user in against the remote services, or offline against the locally stored user, and
 * then fills the shared app context with the user, menu, skin, search item, terms-of-use flag and
 * cookies. AuthenticateAsync runs a fixed chain: legacy login with the decrypted credentials,
 * exchange of the access token taken from the returned URL, cookie injection, context download,
 * platform update, user save, menu replacement and skin lookup. Any failed step or exception goes
 * through LogoutAndDispatchFailedResult, which clears the context before returning the failed
 * status. RefreshAuthenticateAsync repeats only the login, token, save and cookie steps, and
 * LogoutAsync resets the per-session context fields and the native cookie store.
 */
using LMS.App.Application.Core.Adapters;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.DistributedServices.Security;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.Security;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Enum.Core;
using LMS.App.Domain.Identifiers.Configuration;
using LMS.App.DTO.Core;
using LMS.App.Infrastructure.Helper.Encryption;
using LMS.App.UI.I18N;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Entity = LMS.App.Domain.Entities.Core.Menu;

namespace LMS.App.Application.Core
{
    /// <summary>
    /// Most dependencies are wrapped in Lazy, so each service is resolved only on its first .Value
    /// access; the push notification service is the only one taken directly.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Name of the cookie that BuildAndInjectCookies adds, with value App, to each cookie
        /// domain that does not already have one.
        /// </summary>
        private const string ORIGIN_COOKIE = "Origin";

        protected readonly Lazy<IConfigurationRemoteService> _configurationRemoteService;
        protected readonly Lazy<IConnectivityService> _connectivityService;
        protected readonly Lazy<ICookieNativeService> _cookieNativeService;
        protected readonly Lazy<IMenuItemService> _menuItemService;
        protected readonly Lazy<INotificationSentService> _notificationSentService;
        protected readonly Lazy<IPlatformService> _platformService;
        protected readonly IPushNotificationService _pushNotificationService;
        protected readonly Lazy<IUserService> _userService;
        protected readonly Lazy<IUserRemoteService> _userRemoteService;
        protected readonly Lazy<IContextRemoteService> _contextRemoteService;
        protected readonly Lazy<ITermsOfUseRemoteService> _termsOfUseRemoteService;
        protected readonly Lazy<IAppContext> _appContext;

        private Lazy<ILocalizeNativeService> _localizeNativeService;

        public AuthenticationService(Lazy<IConfigurationRemoteService> configurationRemoteService,
                                                        Lazy<IConnectivityService> connectivityService,
                                                        Lazy<ICookieNativeService> cookieNativeService,
                                                        Lazy<IMenuItemService> menuItemService,
                                                        Lazy<INotificationSentService> notificationSentService,
                                                        Lazy<IPlatformService> platformService,
                                                        IPushNotificationService pushNotificationService,
                                                        Lazy<IUserService> userService,
                                                        Lazy<IUserRemoteService> userRemoteService,
                                                        Lazy<IContextRemoteService> contextRemoteService,
                                                        Lazy<ITermsOfUseRemoteService> termsOfUseRemoteService,
                                                        Lazy<IAppContext> appContext,
                                                        Lazy<ILocalizeNativeService> localizeNativeService)
        {

            _configurationRemoteService = configurationRemoteService;
            _connectivityService = connectivityService;
            _cookieNativeService = cookieNativeService;
            _menuItemService = menuItemService;
            _notificationSentService = notificationSentService;
            _platformService = platformService;
            _pushNotificationService = pushNotificationService;
            _userService = userService;
            _userRemoteService = userRemoteService;
            _contextRemoteService = contextRemoteService;
            _termsOfUseRemoteService = termsOfUseRemoteService;
            _appContext = appContext;
            _localizeNativeService = localizeNativeService;
        }

        /// <summary>
        /// On success Data is null. On failure Data carries the legacy error message when the first
        /// step supplied one, otherwise null. Without connectivity the result comes entirely from
        /// AuthenticateOffline and no remote call is made.
        /// </summary>
        public async Task<OperationResult<string>> AuthenticateAsync(User user, CancellationToken cancellationToken = default)
        {
            try
            {
                if (!_connectivityService.Value.IsConnected())
                {
                    return AuthenticateOffline(user);
                }

                // Login and Password are held encrypted on the User, so they are decrypted only
                // for this call. A result flagged Error counts as a failure even when its status
                // is Success.
                OperationResult<AuthLegacyResultDTO> legacyResult = await _userRemoteService.Value.LegacyAuthenticateAsync(SimpleEncryption.Decrypt(user.Login), SimpleEncryption.Decrypt(user.Password), cancellationToken);
                if (legacyResult.Status != OperationResultStatus.Success
                    || legacyResult.Data == null
                    || legacyResult.Data.Error)
                {
                    return await LogoutAndDispatchFailedResult(legacyResult.Status, legacyResult.Data?.ErrorMessage);
                }

                // The access token for the second step is the accessToken query parameter of the
                // ActionURL returned by the legacy call; e.g. an ActionURL ending in
                // ?accessToken=abc&x=1 gives abc. A missing parameter gives null, which is passed
                // on unchanged.
                var url = new Uri(legacyResult.Data.ActionURL);
                var parsedQueryString = HttpUtility.ParseQueryString(url.Query);
                var accessToken = parsedQueryString.Get("accessToken");


                var authResult = await _userRemoteService.Value.AuthenticateAsync(accessToken, cancellationToken);
                if (authResult.Status != OperationResultStatus.Success
                    || authResult.Data == null)
                {
                    return await LogoutAndDispatchFailedResult(authResult.Status);
                }

                // Whatever cookies the app context holds at this point are completed and pushed to
                // the native cookie store before the context request is made.
                BuildAndInjectCookies();

                OperationResult<ContextDTO> contextResult = await _contextRemoteService.Value.GetAsync(cancellationToken);
                if (contextResult.Status != OperationResultStatus.Success
                    || contextResult.Data == null)
                {
                    return await LogoutAndDispatchFailedResult(contextResult.Status);
                }


                // The platform service returning false is treated as a failure, just like a status
                // other than Success.
                OperationResult<bool> updateByContextResult = await _platformService.Value.UpdateByContextAsync(contextResult.Data);
                if (updateByContextResult.Status != OperationResultStatus.Success
                    || updateByContextResult.Data == false)
                {
                    return await LogoutAndDispatchFailedResult(updateByContextResult.Status);
                }

                // A stored user with the same login, compared in its encrypted form, is used as
                // the base when one exists; otherwise the incoming user is used. Its properties
                // are then overwritten from the user DTO in the server context.
                User currentUser = _userService.Value.List().Where(x => x.Login == user.Login).FirstOrDefault() ?? user;
                user = currentUser.UpdatePropertiesFromDTO(contextResult.Data.User);

                // IsLogged is set before saving, so the stored user is marked as signed in. The
                // saved instance becomes the context user only after a successful save.
                user.IsLogged = true;
                OperationResult<User> saveUserResult = await _userService.Value.SaveOrUpdateAsync(user);
                if (saveUserResult.Status == OperationResultStatus.Success
                    && saveUserResult.Data != null)
                {
                    user = saveUserResult.Data;
                    _appContext.Value.User = user;
                }
                else
                {
                    return await LogoutAndDispatchFailedResult(saveUserResult.Status);
                }

                // DeleteAll removes the items of the platform and user now held in the context,
                // which is why it runs after the context user is set above. Clearing first leaves
                // the stored menu with only the items from this sign-in.
                _menuItemService.Value.DeleteAll();

                // Only items whose identifier appears in MainMenuIdentifiers become the main menu.
                // They are converted with the context platform id and the user id, and the saved
                // items become the context menu.
                var menuItems = contextResult.Data.MenuItems.Where(x => contextResult.Data.MainMenuIdentifiers.Contains(x.Identifier))
                                                                                                   .ToDomain(_appContext.Value.Platform.Id, user.Id);
                _appContext.Value.Menu = _menuItemService.Value.SaveOrUpdate(menuItems);

                // Only the skin setting of the LMS section is requested. Its value is parsed as an
                // integer and cast to LMSSkin; a missing key or a non-numeric value throws and
                // ends in the catch below, which logs out with Error.
                OperationResult<Dictionary<string, string>> configurationsResult = await _configurationRemoteService.Value.GetAsync(new string[] { ConfigurationIdentifier.Skin },
                                                                                                                                    ConfigurationIdentifier.Sections.LMS,
                                                                                                                                    cancellationToken);
                if (configurationsResult.Status == OperationResultStatus.Success
                    && configurationsResult.Data != null)
                {
                    _appContext.Value.Skin = (LMSSkin)int.Parse(configurationsResult.Data[ConfigurationIdentifier.Skin]);
                }
                else
                {
                    return await LogoutAndDispatchFailedResult(configurationsResult.Status);
                }

                // The search item is taken from all returned menu items, not only the main ones,
                // and is null when no item has the identifier Pesquisa.
                _appContext.Value.SearchItem = contextResult.Data.MenuItems.Where(x => x.Identifier == "Pesquisa")
                                                                            .FirstOrDefault()
                                                                            ?.ToDomain(_appContext.Value.Platform.Id, user.Id);

                // Terms of use do not block sign-in: a failed check only leaves
                // TermOfUseIsAccepted false.
                OperationResult<bool> termsOfUseResult = await _termsOfUseRemoteService.Value.Check(cancellationToken);
                _appContext.Value.TermOfUseIsAccepted = termsOfUseResult.Status == OperationResultStatus.Success && termsOfUseResult.Data;

                // The unread count update is not awaited and the push token registration result is
                // not checked, so neither can change the outcome of sign-in.
                _notificationSentService.Value.UpdateUnreadCountAsync();
                _pushNotificationService.TryRegisterTokenForUser();

                // Every earlier failure has already returned, so authResult.Status here is
                // Success.
                return new OperationResult<string>() { Status = authResult.Status, Data = null };
            }
            catch (Exception)
            {
                // Any exception from the steps above, such as a failure to parse the skin value,
                // is reported as Error after logging out.
                return await LogoutAndDispatchFailedResult(OperationResultStatus.Error);
            }
        }

        /// <summary>
        /// Renews the remote session for a user who is already signed in. It repeats the legacy
        /// login and token exchange, then saves the user as passed in, sets it as the context user
        /// and re-injects cookies. Context, menu, skin and terms are not fetched again. There is no
        /// try/catch here, so exceptions propagate to the caller.
        /// </summary>
        public async Task<OperationResult<string>> RefreshAuthenticateAsync(User user, CancellationToken cancellationToken = default)
        {

            OperationResult<AuthLegacyResultDTO> legacyResult = await _userRemoteService.Value.LegacyAuthenticateAsync(SimpleEncryption.Decrypt(user.Login), SimpleEncryption.Decrypt(user.Password), cancellationToken);
            if (legacyResult.Status != OperationResultStatus.Success
                || legacyResult.Data == null
                || legacyResult.Data.Error)
            {
                return await LogoutAndDispatchFailedResult(legacyResult.Status, legacyResult.Data?.ErrorMessage);
            }

            var url = new Uri(legacyResult.Data.ActionURL);
            var parsedQueryString = HttpUtility.ParseQueryString(url.Query);
            var accessToken = parsedQueryString.Get("accessToken");

            var authResult = await _userRemoteService.Value.AuthenticateAsync(accessToken, cancellationToken);
            if (authResult.Status != OperationResultStatus.Success
                || authResult.Data == null)
            {
                return await LogoutAndDispatchFailedResult(authResult.Status);
            }

            OperationResult<User> saveUserResult = await _userService.Value.SaveOrUpdateAsync(user);
            if (saveUserResult.Status == OperationResultStatus.Success
                && saveUserResult.Data != null)
            {
                user = saveUserResult.Data;
            }
            else
            {
                return new OperationResult<string>() { Status = authResult.Status, Data = null };
            }

            _appContext.Value.User = user;

            // Cookies are injected last here, whereas AuthenticateAsync injects them before it
            // requests the context.
            BuildAndInjectCookies();

            return new OperationResult<string>() { Status = OperationResultStatus.Success, Data = null };

        }

        /// <summary>
        /// The given login and password are compared, as held on the User and without decryption,
        /// with the single stored user returned by Get. Sign-in fails when there is no stored user,
        /// the credentials differ, or no menu items are stored for the context platform and this
        /// user. Offline, the terms of use are treated as accepted.
        /// </summary>
        public OperationResult<string> AuthenticateOffline(User user)
        {
            var currentUser = _userService.Value.Get();
            if (currentUser == null || user.Login != currentUser.Login || user.Password != currentUser.Password)
            {
                return new OperationResult<string>() { Status = OperationResultStatus.Error, Data = null };
            }

            // The context user has to be set before the menu is listed, because
            // MenuItemService.List filters by the context user's id and returns nothing for an id
            // of zero or less.
            _appContext.Value.User = currentUser;

            var menuItems = _menuItemService.Value.List();
            if (menuItems == null || !menuItems.Any())
            {
                return new OperationResult<string>() { Status = OperationResultStatus.Error, Data = null };
            }

            _appContext.Value.Menu = menuItems;//Buscar os itens de menu do usuário offline

            _appContext.Value.TermOfUseIsAccepted = true;

            return new OperationResult<string>() { Status = OperationResultStatus.Success, Data = null };
        }

        /// <summary>
        /// When the context holds a user, that user is first saved with IsLogged false. Every
        /// per-session field is then cleared, along with the native cookie store.
        /// </summary>
        public async Task LogoutAsync()
        {
            if (_appContext.Value.User != null)
            {
                _appContext.Value.User.IsLogged = false;
                await _userService.Value.SaveOrUpdateAsync(_appContext.Value.User);
            }

            _appContext.Value.SearchItem = null;
            _appContext.Value.User = null;
            _appContext.Value.Menu = null;
            _appContext.Value.MenuConversions = null;
            _appContext.Value.TermOfUseIsAccepted = null;
            _appContext.Value.Cookies = null;

            _cookieNativeService.Value.Clear();
        }

        public KeyValuePair<string, string> ParseCookiesForRequest(string url)
        {
            string domain;

            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult))
            {
                domain = uriResult.Host;
            }
            else
            {
                domain = url;
            }

            var cookiesForRequest = _appContext.Value.Cookies?.Where(x => x.Domain == domain)
                                                                            .Select(x => x.Name + "=" + x.Value);

            return new KeyValuePair<string, string>("Cookie", string.Join("; ", cookiesForRequest ?? Enumerable.Empty<string>()));
        }

        /// <summary>
        /// Every failure path goes through here, so the context and cookies are cleared before the
        /// caller sees the status; the optional message becomes Data.
        /// </summary>
        protected async Task<OperationResult<string>> LogoutAndDispatchFailedResult(OperationResultStatus status, string message = null)
        {
            await LogoutAsync();
            return new OperationResult<string>() { Status = status, Data = message };
        }

        /// <summary>
        /// Works in three passes over the context cookies. The first adds missing Origin cookies,
        /// the second mirrors cookies between the two domain suffixes checked below, and the third
        /// copies everything into the native store. Cookies is reassigned after each of the first
        /// two passes, so later passes see the cookies added earlier.
        /// </summary>
        protected virtual void BuildAndInjectCookies()
        {
            var originCookies = new List<Cookie>();
            // Every domain that has cookies but no Origin cookie gets one Origin=App.
            foreach (var domain in _appContext.Value.Cookies.Select(x => x.Domain).Distinct())
            {
                if (!_appContext.Value.Cookies.Any(x => x.Domain == domain && x.Name == ORIGIN_COOKIE))
                    originCookies.Add(new Cookie(ORIGIN_COOKIE, "App", "/", domain));
            }
            _appContext.Value.Cookies = _appContext.Value.Cookies.Concat(originCookies);


            // Each cookie on a domain ending in one suffix gets a copy with the same name and
            // value, and path /, on the same domain with the other suffix, unless a cookie of that
            // name already exists there. Origin cookies added above are mirrored as well.
            var translatedCookies = new List<Cookie>();
            foreach (var cookie in _appContext.Value.Cookies)
            {
                if (cookie.Domain.EndsWith("portal-one.example") || cookie.Domain.EndsWith("portal-two.example"))
                {
                    string changedDomain = cookie.Domain.EndsWith("portal-one.example") ? cookie.Domain.Replace("portal-one.example", "portal-two.example") : cookie.Domain.Replace("portal-two.example", "portal-one.example");

                    if (!_appContext.Value.Cookies.Any(x => x.Domain == changedDomain && x.Name == cookie.Name))
                    {
                        translatedCookies.Add(new Cookie(cookie.Name, cookie.Value, "/", changedDomain));
                    }
                }
            }
            _appContext.Value.Cookies = _appContext.Value.Cookies.Concat(translatedCookies);

            // The native store receives new Cookie objects built from name, value, path and domain
            // only, so no other attribute of the context cookies is copied onto them.
            var cookieCollection = new CookieCollection();
            foreach (var cookie in _appContext.Value.Cookies)
            {
                cookieCollection.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain));

                //Roda a Sincronização de idioma somente quando há a atualização do cookie para evitar improdutividade
                if (cookie.Name == "Idioma")
                {
                    // The value is URL-unescaped and split on ';', and its second part,
                    // lower-cased, is the culture; e.g. an unescaped value x;pt-BR selects pt-br.
                    // Only the four listed cultures change the language, and any other value is
                    // ignored.
                    var cookieValueSplit = Uri.UnescapeDataString(cookie.Value)?.Split(new char[] { ';' });
                    if (cookieValueSplit.Length >= 2 && !string.IsNullOrEmpty(cookieValueSplit[1]))
                    {
                        switch (cookieValueSplit[1].ToLower())
                        {
                            case "es-es":
                            case "en-us":
                            case "fr":
                            case "pt-br":
                                UpdateLanguageByName(cookieValueSplit[1].ToLower());
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // The store is cleared first so that it ends up holding exactly the context cookies.
            _cookieNativeService.Value.Clear();
            _cookieNativeService.Value.Add(cookieCollection);
        }

        /// <summary>
        /// Applies the culture to the localized expressions, the native locale and the context. The
        /// context stores the name as normalized by CultureInfo, e.g. pt-br becomes pt-BR.
        /// </summary>
        private void UpdateLanguageByName(string culture)
        {
            var selectedCulture = new System.Globalization.CultureInfo(culture);

            Expressions.Culture = selectedCulture;
            _localizeNativeService.Value.SetLocale(selectedCulture);

            _appContext.Value.Culture = selectedCulture.Name;
        }
    }
}
