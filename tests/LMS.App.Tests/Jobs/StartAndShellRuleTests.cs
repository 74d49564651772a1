/*
 * Checks the single rules and branches of the start and the shell through the same Host fixture.
 * Every test begins with Start or SignIn, so it gets a fresh server, app and data folder. Some
 * tests steer the start through environment variables that are read when it runs, and restore them
 * afterwards. Others check the server's State under its lock to confirm what the app sent or left
 * alone.
 */
using System;
using System.Linq;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// The rules and branches the start and shell jobs rest on: the update gate, the automatic
    /// sign-in, the sign-in's checks, the terms' rejection, links to a course or trail, the search's
    /// trail result and minimum, the logout's confirmation, a page kept offline, the platform
    /// address check.
    /// </summary>
    [Collection("Host")]
    public class StartAndShellRuleTests
    {
        /// <summary>
        /// The shared "Host" collection fixture. Each Start or SignIn replaces its server and app.
        /// </summary>
        private readonly AppFixture _app;

        public StartAndShellRuleTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void VersionUpdateGate_NotNowOnAMinorUpdateContinuesTheStart()
        {
            // The installed version is read from the app's assembly, the same one the version
            // check compares against.
            var installed = typeof(LMS.App.UI.PriviTec.App).Assembly.GetName().Version;
            // The earlier value is kept so the variable can be restored and later starts are not
            // affected.
            var previous = Environment.GetEnvironmentVariable("LMS_LATEST_VERSION");
            // Only the build number goes up, for example 1.4.7 to 1.4.8. The version rules treat
            // this as an update that is not mandatory, which is why "Agora não" is offered.
            Environment.SetEnvironmentVariable("LMS_LATEST_VERSION", $"{installed.Major}.{installed.Minor}.{installed.Build + 1}");
            try
            {
                // The start runs inside the try so the variable is restored even when this
                // assertion fails.
                Assert.Contains("navigated: /NavigationPage/VersionUpdatePage", _app.Start());
            }
            finally
            {
                // Setting the saved value back, which removes the variable if it was null before.
                Environment.SetEnvironmentVariable("LMS_LATEST_VERSION", previous);
            }
            Assert.Contains("Atualizar a versão", _app.Run("show"));

            // Declining the update continues the start to the login page.
            Assert.Contains("navigated: /NavigationPage/LoginPage", _app.Run("choose Agora não"));
        }

        [Fact]
        public void Start_AStoredLoggedInUserIsSignedInAutomatically()
        {
            _app.SignIn();

            // Restart keeps the same server and data folder, so the stored signed-in user is still
            // there.
            var restart = _app.Restart();

            Assert.Contains("navigated: /SplashScreenPage", restart);
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage", restart);
            // The restart goes from the splash screen straight to the web view, without passing
            // the login page.
            Assert.DoesNotContain("LoginPage", restart);
            Assert.Contains("label: Ana Souza", _app.Run("show"));
        }

        [Fact]
        public void SignIn_AWrongPasswordShowsTheMessageAndStaysOnTheLoginPage()
        {
            // A wrong password for the known login.
            var signIn = _app.SignIn(AppFixture.LOGIN, "Senha2023");

            Assert.Contains("popup: AlertDialog | ERRO | Usuário ou senha inválidos. | [OK]", signIn);
            Assert.DoesNotContain("MasterDetailPage", signIn);
            Assert.Contains("popup closed: AlertDialog", _app.Run("choose OK"));
            Assert.Contains("page: LoginPage", _app.Run("show"));
            // The failed sign-in must leave no session on the server.
            lock (_app.State.Lock)
                Assert.Empty(_app.State.Sessions);
        }

        [Fact]
        public void SignIn_AnEmptyFieldTurnsTheCommandOff()
        {
            _app.Start();
            // Only the login is filled in, so the password field is still empty.
            _app.Run("set Login " + AppFixture.LOGIN);

            Assert.Contains("button: [Acessar] (disabled)", _app.Run("show"));
            // Tapping the disabled command is refused by the Host.
            Assert.Contains("the command can't run now", _app.Run("tap UserLoginCommand"));
            // The line ends right after the button text, so it no longer carries "(disabled)".
            Assert.Contains("button: [Acessar]" + Environment.NewLine, _app.Run("set Password " + AppFixture.PASSWORD, "show"));
        }

        [Fact]
        public void TermsOfUse_RejectLogsOut()
        {
            // Signs in as the other seeded user, whose sign-in brings up the terms dialog.
            _app.SignIn("bruno.lima", "Trilha77x");

            // "Cancelar" rejects the terms, which closes the dialog and signs out.
            var rejected = _app.Run("choose Cancelar");

            Assert.Contains("popup closed: TermsOfUseDialog", rejected);
            Assert.Contains("navigated: /NavigationPage/LoginPage", rejected);
            lock (_app.State.Lock)
                Assert.False(_app.State.Users.Single(x => x.Login == "bruno.lima").TermsAccepted);
            // The rejected sign-in is not remembered: a restart goes back to the login page.
            Assert.Contains("navigated: /NavigationPage/LoginPage", _app.Restart());
        }

        [Fact]
        public void MainShell_LinksToACourseOrTrailByIdOpenTheirPages()
        {
            _app.SignIn();
            // The training value is taken from the link's query. Each value below leads to a
            // different detail page.
            var details = Environment.GetEnvironmentVariable("LMS_PLATFORM_URL") + "/App/Student/Training/Panel/Details?training=";

            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage/CourseDetailPage", _app.Run("link " + details + "1|101|111"));
            Assert.Contains("page: CourseDetailPage \"Segurança da informação\"", _app.Run("show"));
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage/TrailDetailPage", _app.Run("back", "link " + details + "3|301|311"));
            Assert.Contains("page: TrailDetailPage \"Integração de novos colaboradores\"", _app.Run("show"));
        }

        [Fact]
        public void Search_ATrailResultOpensTheTrailPage()
        {
            _app.SignIn();
            // The search must request the student search page for "vendas", and the Host prints
            // that request with its status.
            Assert.Contains("/App/Student/Search?term=vendas (200", _app.Run("tap SearchButtonCommand", "set InputText vendas", "choose Pesquisar"));

            // The hash is built by the server's own helper from classId 312 and escaped to fit in
            // the query string.
            var hash = Uri.EscapeDataString(LmsServer.Program.BuildHash(new System.Collections.Generic.Dictionary<string, int> { ["classId"] = 312 }));
            var trail = _app.Run("link " + Environment.GetEnvironmentVariable("LMS_PLATFORM_URL") + "/App/Student/Training/TrailDetail?hash=" + hash, "show");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage/TrailDetailPage", trail);
            Assert.Contains("page: TrailDetailPage \"Trilha de vendas\"", trail);
        }

        [Fact]
        public void Search_UnderThreeCharactersIsRefused()
        {
            _app.SignIn();
            // Opens the search prompt used below.
            _app.Run("tap SearchButtonCommand");

            // Two characters are one fewer than the minimum, so SubmitCommand is refused and the
            // button stays disabled.
            var refused = _app.Run("set InputText se", "tap SubmitCommand", "show");

            Assert.Contains("the command can't run now", refused);
            Assert.Contains("button: [PESQUISAR] (disabled)", refused);
            // No search request is sent.
            Assert.DoesNotContain("Search?term", refused);
        }

        [Fact]
        public void Logout_AnsweredNoKeepsTheSession()
        {
            _app.SignIn();

            // Answering "Não" to the logout confirmation.
            var kept = _app.Run("tap LogoutCommand", "choose Não");

            Assert.Contains("popup closed: ConfirmDialog", kept);
            // Nothing navigates, and the web view stays on top.
            Assert.DoesNotContain("navigated:", kept);
            Assert.Contains("page: WebViewPage", _app.Run("show"));
            lock (_app.State.Lock)
                Assert.Contains(_app.State.DeviceTokens, x => x.UserId == 1);
        }

        [Fact]
        public void Connectivity_ADownloadedMediaStaysOfflineAndIsRebuiltOnline()
        {
            _app.SignIn();
            // The audio is downloaded, left, and then opened again, so its page is open when
            // connectivity changes.
            _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[2]", "choose Baixar", "back", "tap SelectMediaCommand AllMedias[2]");

            // Going offline and choosing to continue offline keeps the downloaded item's page as
            // it is, with no navigation.
            Assert.DoesNotContain("navigated:", _app.Run("offline", "choose Continuar offline"));
            var online = _app.Run("online", "choose Continuar online", "show");
            // Coming back online rebuilds the page directly under the NavigationPage, which is why
            // the path no longer goes through MediaPage.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/MediaViewPage", online);
            Assert.Contains("page: MediaViewPage \"Podcast: atendimento\"", online);
        }

        [Fact]
        public void PlatformPage_AnUnknownAddressShowsTheMessage()
        {
            _app.Start();
            // "go" opens the platform page directly from the fresh start.
            _app.Run("go /NavigationPage/PlatformPage");

            // No platform answers at this address, so PlatformLoginCommand cannot find one.
            var unknown = _app.Run("set PlatformUrl http://127.0.0.1:9/", "tap PlatformLoginCommand");

            Assert.Contains("popup: AlertDialog | ERRO | URL da plataforma não encontrada", unknown);
            // The app stays on the platform page and does not move on to the login page.
            Assert.DoesNotContain("LoginPage", unknown);
        }
    }
}
