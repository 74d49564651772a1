using System;
using System.Linq;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// The jobs of the start and the shell, each from the program's start.
    /// </summary>
    [Collection("Host")]
    public class StartAndShellTests
    {
        private readonly AppFixture _app;

        public StartAndShellTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void Start_SetsTheDefaultPlatformAndOpensTheLoginPage()
        {
            var start = _app.Start();

            Assert.Contains("navigated: /SplashScreenPage", start);
            Assert.Contains("navigated: /NavigationPage/LoginPage", start);
            var screen = _app.Run("show");
            Assert.Contains("page: LoginPage", screen);
            Assert.Contains("logo-academia-demo.png", screen);     // the platform's logo, fetched from the server
            Assert.Contains("button: [Acessar] (disabled)", screen);
        }

        [Fact]
        public void VersionUpdateGate_MandatoryUpdateOffersOnlyTheStore()
        {
            var installed = typeof(LMS.App.UI.PriviTec.App).Assembly.GetName().Version;
            // Raising the major version makes the update mandatory: an installed 1.4.2 reads 2.0.0
            // as the latest.
            var start = StartWithLatestVersion($"{installed.Major + 1}.0.0");

            Assert.Contains("navigated: /NavigationPage/VersionUpdatePage", start);
            Assert.DoesNotContain("LoginPage", start);
            var screen = _app.Run("show");
            Assert.Contains("Existe uma nova versão para baixar", screen);
            // A mandatory update offers no "Agora não", so the start can't go on to the login
            // page.
            Assert.DoesNotContain("[Agora não]", screen);
            Assert.Contains("open browser: https://play.google.com/store/apps/details?id=LMS.App.UI.PriviTec", _app.Run("choose Baixar a Versão"));
        }

        [Fact]
        public void SignIn_OpensTheMainPageWithTheUsersSession()
        {
            var signIn = _app.SignIn();

            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage", signIn);
            // Signing in loads the student home in the web view.
            Assert.Contains("/App/Student/Home (200", signIn);
            Assert.Contains("label: Ana Souza", _app.Run("show"));
            lock (_app.State.Lock)
            {
                // A sign-in both opens a session and registers the device token for user 1,
                // ana.souza.
                Assert.Contains(_app.State.Sessions, x => x.UserId == 1);
                Assert.Contains(_app.State.DeviceTokens, x => x.UserId == 1);
            }
        }

        [Fact]
        public void TermsOfUse_AcceptIsRecordedAndNotAskedAgain()
        {
            // bruno.lima hasn't accepted the terms yet, so his sign-in stops at the dialog.
            Assert.Contains("popup: TermsOfUseDialog", _app.SignIn("bruno.lima", "Trilha77x"));
            Assert.Contains("label: Termos de uso da Academia Demo", _app.Run("show"));

            Assert.Contains("popup closed: TermsOfUseDialog", _app.Run("choose Confirmar"));
            // The acceptance is stored on the user, and that stored value is what keeps the dialog
            // from coming back.
            lock (_app.State.Lock)
                Assert.True(_app.State.Users.Single(x => x.Login == "bruno.lima").TermsAccepted);

            // The next main-page navigation of the session (here, to the offline home) doesn't ask again.
            var again = _app.Run("offline", "choose Continuar offline");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/HomePage", again);
            Assert.DoesNotContain("TermsOfUseDialog", again);
        }

        [Fact]
        public void MainShell_MenuFromTheServerOpensNativeAndWebPages()
        {
            _app.SignIn();
            var menu = _app.Run("show");
            // The line break after each label makes the match exact, so a longer label with the
            // same start doesn't count.
            foreach (var item in new[] { "Início", "Treinamentos", "Mídia digital", "Notícias", "Sair" })
                Assert.Contains("label: " + item + Environment.NewLine, menu);
            Assert.DoesNotContain("label: Pesquisa" + Environment.NewLine, menu);   // not a main menu item

            // Menu indexes follow the order above. Index 1 is "Treinamentos", a native page, and
            // index 3 is "Notícias", a web page.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/TrainingPage", _app.Run("tap ItemTappedCommand MenuItems[1]"));
            var news = _app.Run("tap ItemTappedCommand MenuItems[3]");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage", news);
            Assert.Contains("/App/Student/News (200", news);
        }

        [Fact]
        public void HomePage_OfflineTilesOpenTheirPages()
        {
            _app.SignIn();
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/HomePage", _app.Run("offline", "choose Continuar offline"));
            var home = _app.Run("show");
            Assert.Contains("page: HomePage", home);
            // Offline, "Notícias" stands alone as the single tile and the other two share the tile
            // list, so the home's indexes differ from the side menu's.
            Assert.Contains("SingleMenuItem = 1 [HomePageMenuItem{Item=MenuItem{Text=\"Notícias\"}}]", home);
            Assert.Contains("MenuItems = 2 [HomePageMenuItem{Item=MenuItem{Text=\"Treinamentos\"}}, HomePageMenuItem{Item=MenuItem{Text=\"Mídia digital\"}}]", home);

            // Tile 1 here is "Mídia digital".
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/MediaPage", _app.Run("tap SelectMenuItemCommand MenuItems[1]"));
        }

        [Fact]
        public void Search_OpensTheResultsOfTheTypedText()
        {
            _app.SignIn();
            Assert.Contains("popup: PromptDialog | PESQUISAR", _app.Run("tap SearchButtonCommand"));

            var results = _app.Run("set InputText boas-vindas", "choose Pesquisar");
            Assert.Contains("popup closed: PromptDialog", results);
            // The typed text becomes the term in the search address.
            Assert.Contains("/App/Student/Search?term=boas-vindas (200, \"Pesquisa\")", results);
            Assert.Contains("page: WebViewPage", _app.Run("show"));

            // The media result's link opens the native media view.
            var media = _app.Run("link " + ServerUrl() + "/lms/demo/media/view/modal/1", "show");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage/MediaViewPage", media);
            Assert.Contains("label: Mensagem da diretoria para quem chega.", media);
        }

        [Fact]
        public void Logout_ConfirmedReturnsToTheLoginPage()
        {
            _app.SignIn();
            Assert.Contains("popup: ConfirmDialog | AVISO", _app.Run("tap LogoutCommand"));

            Assert.Contains("navigated: /NavigationPage/LoginPage", _app.Run("choose Sim"));
            var login = _app.Run("show");
            // After logout the login stays filled in and the password is cleared.
            Assert.Contains("entry: \"ana.souza\"", login);
            Assert.Contains("entry: (empty: Senha)", login);
            // A confirmed logout removes the device token; declining keeps it.
            lock (_app.State.Lock)
                Assert.DoesNotContain(_app.State.DeviceTokens, x => x.UserId == 1);
        }

        [Fact]
        public void Connectivity_EachChangeAsksAndOfflineGoesToTheOfflinePage()
        {
            _app.SignIn();
            // Every change of connection asks first, and the navigation happens only after the
            // choice.
            var offline = _app.Run("offline");
            Assert.Contains("popup: ConnectionChangeDialog | Alguns arquivos não serão mostrados ou baixados | [Continuar offline]", offline);
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/HomePage", _app.Run("choose Continuar offline"));
            Assert.DoesNotContain("Pesquisar", _app.Run("show"));        // no search while offline

            // Back online, the dialog asks again, and after the choice the search returns to the
            // toolbar.
            Assert.Contains("popup: ConnectionChangeDialog | Todas mídias estão disponíveis | [Continuar online]", _app.Run("online"));
            Assert.Contains("popup closed: ConnectionChangeDialog", _app.Run("choose Continuar online"));
            Assert.Contains("ToolbarMenuItem{Text=\"Pesquisar\"}", _app.Run("show"));
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/TrainingPage", _app.Run("tap ItemTappedCommand MenuItems[1]"));
        }

        [Fact]
        public void Platforms_IntroTourAndPlatformPageLeadToTheLogin()
        {
            _app.Start();
            Assert.Contains("navigated: /IntroTourPage", _app.Run("go /IntroTourPage"));
            // The intro tour has three slides.
            Assert.Contains("list(3): {Login |", _app.Run("show"));
            // Positions start at 0, so one "Próximo" moves to position 1.
            Assert.Contains("CurrentPosition = 1", _app.Run("choose Próximo", "show"));

            Assert.Contains("navigated: /NavigationPage/PlatformPage", _app.Run("go /NavigationPage/PlatformPage"));
            // The button stays off until an address is typed.
            Assert.Contains("button: [Acessar Plataforma] (disabled)", _app.Run("show"));
            var login = _app.Run("set PlatformUrl " + ServerUrl(), "tap PlatformLoginCommand");
            Assert.Contains("navigated: /NavigationPage/LoginPage", login);
            // The logo comes from the platform at the typed address.
            Assert.Contains("logo-academia-demo.png", _app.Run("show"));
        }

        [Fact]
        public void Platforms_ChangeDialogListsAddsSelectsAndKeepsTheOneInUse()
        {
            _app.Start();
            var dialog = _app.Run("go PlatformChangeDialog");
            // At the start only the default platform is listed, at the address the tests use.
            Assert.Contains("popup: PlatformChangeDialog | Trocar de plataforma | Academia Demo | " + ServerUrl(), dialog);

            // Platforms[0] is the platform in use, so deleting it is refused with a warning and
            // the list keeps its one entry.
            Assert.Contains("popup: AlertDialog | AVISO", _app.Run("tap DeletePlatformCommand Platforms[0]"));
            Assert.Contains("Platforms = 1", _app.Run("choose OK", "show"));

            // Another address for the same server, so the platform added is again "Academia Demo".
            var other = ServerUrl().Replace("127.0.0.1", "localhost");
            var added = _app.Run("tap AddNewPlatformCommand", "set InputText " + other, "choose Incluir");
            Assert.Contains("popup closed: PlatformChangeDialog", added);
            // Adding a reachable address raises no error, and the dialog closes back to the login
            // page.
            Assert.DoesNotContain("popup: AlertDialog", added);
            Assert.Contains("page: LoginPage", _app.Run("show"));

            // The list now holds the platform at the new address.
            Assert.Contains("Academia Demo | " + other + " |", _app.Run("go PlatformChangeDialog"));
            Assert.Contains("popup closed: PlatformChangeDialog", _app.Run("tap SelectPlatformCommand Platforms[0]"));
        }

        [Fact]
        public void Dialogs_ACancelledPromptReturnsToThePageReadyForTheNext()
        {
            _app.SignIn();
            // Cancelling a prompt with text typed in it loads nothing.
            var cancelled = _app.Run("tap SearchButtonCommand", "set InputText segurança", "choose Cancelar");

            Assert.Contains("popup closed: PromptDialog", cancelled);
            Assert.DoesNotContain("web view:", cancelled);
            Assert.Contains("page: WebViewPage", _app.Run("show"));
            // The next prompt opens with its field empty.
            Assert.Contains("popup: PromptDialog | PESQUISAR | (empty: Sua pesquisa)", _app.Run("tap SearchButtonCommand"));
        }

        /// <summary>
        /// Starts the app with LMS_LATEST_VERSION set to latest and always restores the previous
        /// value, because the variable is process-wide and the collection's tests share it.
        /// </summary>
        private string StartWithLatestVersion(string latest)
        {
            var previous = Environment.GetEnvironmentVariable("LMS_LATEST_VERSION");
            Environment.SetEnvironmentVariable("LMS_LATEST_VERSION", latest);
            try
            {
                return _app.Start();
            }
            finally
            {
                Environment.SetEnvironmentVariable("LMS_LATEST_VERSION", previous);
            }
        }

        /// <summary>
        /// The platform address the tests use; the start lists it as the default platform.
        /// </summary>
        private static string ServerUrl() => Environment.GetEnvironmentVariable("LMS_PLATFORM_URL");
    }
}
