/*
 * Checks the training catalog, course enrolment, trail steps and items, typed attendance codes and
 * deep links by scripting the app through AppFixture. Tests read or seed the fake server's State
 * only under State.Lock. Seeding happens after sign-in but before the screen that fetches the data
 * opens, so the app sees the seeded rows on its first load. Most tests run as user ANA. Tests that
 * need a learner new to the trails sign in with a second login and first dismiss its opening
 * prompt with "choose Confirmar".
 */
using System.Linq;
using LmsServer;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// The rules, branches and error paths the training jobs rest on, signed in as
    /// ana.souza (user 1), or as bruno.lima where a learner new to the trails is needed.
    /// </summary>
    [Collection("Host")]
    public class TrainingRulesTests
    {
        /// <summary>
        /// The user id of the default sign-in, used to find that user's rows in the server state.
        /// </summary>
        private const int ANA = 1;

        private readonly AppFixture _app;

        public TrainingRulesTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void GetMore_LoadsTheNextPageOfTrainings()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                // Three extra courses, 121 to 123, each with a ClassId 10 above its own id.
                foreach (var id in new[] { 121, 122, 123 })
                    _app.State.Courses.Add(new CourseData { Id = id, Type = 2, Name = "Curso extra " + id, CategoryId = 1, ClassId = id + 10, ClassName = "Turma extra", PreInscriptionType = "class" });
            }

            var first = _app.Run("tap ItemTappedCommand MenuItems[1]", "show");
            // The first request shows 6 items and the load-more button.
            Assert.Contains("vm: Items = 6 [", first);
            Assert.Contains("button: [Carregar mais]", first);
            var more = _app.Run("tap GetMoreButtonCommand", "show");
            // The second request adds the last course, 123, and the button disappears because
            // nothing remains.
            Assert.Contains("vm: Items = 7 [", more);
            Assert.Contains("label: Curso extra 123", more);
            Assert.DoesNotContain("button: [Carregar mais]", more);
        }

        [Fact]
        public void CourseWithoutApproval_EnrolsStraightInAndOpensTheClassroom()
        {
            _app.SignIn();
            // Items[1] is course 102, which has no approval step, so the header action asks only
            // for confirmation.
            var confirm = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap OpenTrainingCommand Items[1]", "tap HeaderActionCommand");
            Assert.Contains("popup: ConfirmDialog | INSCRIÇÃO | Deseja realmente fazer a inscrição?", confirm);
            Assert.Contains("button: [Acessar]", _app.Run("choose CONFIRMAR", "show"));
            lock (_app.State.Lock)
            {
                // After confirming, user ANA's row for 102 has Status 2, and the enrolment event
                // records class 112.
                Assert.Equal(2, _app.State.FindUserTraining(ANA, 102).Status);
                Assert.Equal(112, _app.State.EnrolmentEvents.Single(x => x.UserId == ANA && x.TrainingId == 102).ClassId);
            }
            // The same header action now opens the classroom URL for training 102 and class 112,
            // and the runner shows its 200 answer.
            Assert.Contains("/App/Student/Training/Classroom/102/112 (200", _app.Run("tap HeaderActionCommand"));
        }

        [Fact]
        public void CourseWithPendingPrerequisites_OpensThePrerequisitesInsteadOfEnrolling()
        {
            _app.SignIn();
            // Removing user ANA's row for training 101 leaves a prerequisite of course 102
            // unfinished.
            lock (_app.State.Lock)
                _app.State.UserTrainings.Remove(_app.State.FindUserTraining(ANA, 101));

            var course = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap OpenTrainingCommand Items[1]", "show");
            Assert.Contains("page: CourseDetailPage \"Proteção de dados pessoais\"", course);
            // The header action must open the prerequisites page without a confirm dialog and must
            // create no enrolment row for 102.
            var prerequisites = _app.Run("tap HeaderActionCommand", "show");
            Assert.DoesNotContain("ConfirmDialog", prerequisites);
            Assert.Contains("page: TrainingPrerequisitesPage", prerequisites);
            Assert.Contains("label: Segurança da informação", prerequisites);
            lock (_app.State.Lock)
                Assert.Null(_app.State.FindUserTraining(ANA, 102));
        }

        [Fact]
        public void GetMore_LoadsTheNextItemsOfAStep()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                var trail = _app.State.Trails.Single(x => x.Id == 301);
                // Adds eight items, 3301 to 3308, to the second step of trail 301. Offset is
                // recomputed from the trail's items on each pass.
                foreach (var id in Enumerable.Range(3301, 8))
                    trail.Steps[1].Items.Add(new TrailItemData { Id = id, Type = 10, Name = "Atividade extra " + id, StepId = 3102, Offset = trail.Items.Count() });
            }

            var step = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[0]",
                                "tap ToggleTrailStepMenuCommand TrailSteps[1]", "show");
            // The first load of the step ends at 3307 and keeps the load-more button.
            Assert.Contains("label: Atividade extra 3307", step);
            Assert.DoesNotContain("label: Atividade extra 3308", step);
            Assert.Contains("button: [Carregar mais]", step);
            // Load-more for that step brings in 3308, and the button goes because the step is
            // exhausted.
            var more = _app.Run("tap GetMoreButtonCommand TrailSteps[1]", "show");
            Assert.Contains("label: Atividade extra 3308", more);
            Assert.DoesNotContain("button: [Carregar mais]", more);
        }

        [Fact]
        public void FreshEnrolment_StartsAtTheTrailsFirstItem()
        {
            // This login has no trail progress, so the first item after enrolment is the trail's
            // first item.
            _app.SignIn("bruno.lima", "Trilha77x");
            var enrolled = _app.Run("choose Confirmar", "tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[0]",
                                    "tap HeaderActionCommand", "choose CONFIRMAR", "show");
            Assert.Contains("button: [Acessar]", enrolled);

            var started = _app.Run("tap HeaderActionCommand", "show");
            // The navigation path shows the item page opened on top of the trail detail, with the
            // first item's title and no error alert.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/TrainingPage/TrailDetailPage/TrailItemPage", started);
            Assert.Contains("vm: Title = \"Vídeo de boas-vindas\"", started);
            Assert.DoesNotContain("ERRO", started);
        }

        [Fact]
        public void MediaItemHeardBefore_IsCompletedWhenPlayedFromTheTrail()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                // Seeds progress for trail 301 and an enrolment in trail 302 so that the podcast
                // item can be opened from the trail.
                _app.State.FindUserTraining(ANA, 301).ProgressStatus = 4;
                _app.State.UserTrainings.Add(new UserTrainingData { UserId = ANA, TrainingId = 302, Status = 2, ProgressStatus = 7 });
            }
            // The media at index 2 is first played to the end in the media section, as a listen
            // made before the trail.
            Assert.Contains("player: finished at 10 s", _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[2]", "play 0 10 10"));

            var item = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[1]",
                                "tap HeaderActionCommand", "show");
            Assert.Contains("page: TrailItemPage \"Podcast: atendimento\"", item);
            // Playing it again from the trail must mark item 3207 completed. A missing row gives
            // null, which fails Assert.True.
            _app.Run("play 0 10 10");
            lock (_app.State.Lock)
                Assert.True(_app.State.FindUserTrailItem(ANA, 3207)?.Completed);
        }

        [Fact]
        public void LockedItemInThePicker_ShowsTheServerReasonAndStays()
        {
            _app.SignIn();
            var picker = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[0]",
                                  "tap HeaderActionCommand", "tap OpenTrailItemMenuCommand", "show");
            Assert.Contains("popup: TrailDetailDialog", picker);
            // Items[4] in the picker is locked. The alert carries the server's reason and stacks
            // above the picker, which stays open underneath.
            var locked = _app.Run("tap SelectItemCommand Items[4].Data", "show");
            Assert.Contains("popup: AlertDialog | AVISO | Conclua antes: Manual do colaborador.", locked);
            Assert.Contains("page: AlertDialog", locked);
            Assert.Contains("popups: TrailDetailDialog > AlertDialog", locked);
        }

        [Fact]
        public void ItemWithPendingPrerequisite_OpensThePrerequisitesPage()
        {
            _app.SignIn();
            // Opens the second item of the second step, whose prerequisite is pending, so the
            // prerequisites page opens instead of the item page.
            var prerequisites = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[0]",
                                         "tap ToggleTrailStepMenuCommand TrailSteps[1]", "tap OpenTrainingTrailStepItemCommand TrailSteps[1].Items[1].Data", "show");
            Assert.Contains("page: TrainingPrerequisitesPage", prerequisites);
            Assert.Contains("label: Manual do colaborador", prerequisites);
            Assert.DoesNotContain("TrailItemPage", prerequisites);
        }

        [Fact]
        public void PrerequisiteTrailNotEnrolledIn_WarnsInsteadOfOpeningIt()
        {
            _app.SignIn("bruno.lima", "Trilha77x");
            _app.Run("choose Confirmar", "tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[1]", "tap HeaderActionCommand");

            // The prerequisite trail is one this learner is not enrolled in, so the tap warns and
            // no navigation happens.
            var warned = _app.Run("tap NavigateToTrailCommand TrailPrerequisites[0].Data");
            Assert.Contains("popup: AlertDialog | AVISO | Você precisa estar inscrito em Integração de novos colaboradores", warned);
            Assert.DoesNotContain("navigated:", warned);
        }

        [Fact]
        public void UnknownQrClass_ShowsTheServersMessageAndRecordsNothing()
        {
            _app.SignIn();
            // The code has the form 0.class.topic with class 7777, which the server does not know.
            // Its message is shown and no attendance is stored.
            var answer = _app.Run("tap PageButtonCommand ToolbarItems[2].CommandParameter", "tap EnterCodeManuallyCommand", "set InputText 0.7777.9001", "choose CONFIRMAR");
            Assert.Contains("popup: AlertDialog | ERRO | Turma 7777 não encontrada.", answer);
            lock (_app.State.Lock)
                Assert.Empty(_app.State.Attendance);
        }

        [Fact]
        public void TypedCodeNotOfTheForm0ClassTopic_IsRefusedWithoutAsking()
        {
            _app.SignIn();
            // A code with only two parts is refused with an error, and no attendance is stored.
            var answer = _app.Run("tap PageButtonCommand ToolbarItems[2].CommandParameter", "tap EnterCodeManuallyCommand", "set InputText 5001.9001", "choose CONFIRMAR");
            Assert.Contains("popup: AlertDialog | ERRO | Token invalido", answer);
            lock (_app.State.Lock)
                Assert.Empty(_app.State.Attendance);
        }

        [Fact]
        public void AtenaTrailLinks_WithAFurtherSegmentOpenTheTrailAndItsItem()
        {
            _app.SignIn();
            var platform = System.Environment.GetEnvironmentVariable("LMS_PLATFORM_URL");

            // A trail link with an extra "ranking" segment still opens the trail detail page.
            Assert.Contains("page: TrailDetailPage \"Integração de novos colaboradores\"", _app.Run("link " + platform + "/Skin/Atena/Training/Trail/311/ranking", "show"));
            // After going back, an activity link with a trailing "comments" segment opens the item
            // page without an unhandled exception.
            var item = _app.Run("back", "link " + platform + "/Skin/Atena/Training/Trail/311/activity/3204/comments", "show");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage/TrailItemPage", item);
            Assert.DoesNotContain("! unhandled exception", item);
        }

        [Fact]
        public void TrailWithoutItems_ClosesTheItemPageWithAnError()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                // Trail 309 has no steps, and user ANA is enrolled in it.
                _app.State.Trails.Add(new TrailData { Id = 309, ClassId = 319, Name = "Trilha vazia", CategoryId = 1, ClassName = "Turma vazia" });
                _app.State.UserTrainings.Add(new UserTrainingData { UserId = ANA, TrainingId = 309, Status = 2, ProgressStatus = 7 });
            }

            // The hash is built by the server program from classId 319 and escaped for the query
            // string.
            var hash = System.Uri.EscapeDataString(LmsServer.Program.BuildHash(new System.Collections.Generic.Dictionary<string, int> { ["classId"] = 319 }));
            var opened = _app.Run("link " + System.Environment.GetEnvironmentVariable("LMS_PLATFORM_URL") + "/App/Student/Training/ActivityDetail?hash=" + hash, "choose OK", "show");
            Assert.Contains("popup: AlertDialog", opened);
            Assert.DoesNotContain("! unhandled exception", opened);
            // After the error alert is dismissed, the item page closes and the web view page is
            // left on top.
            Assert.Contains("page: WebViewPage", opened);
        }

        [Fact]
        public void LiveItemPage_FollowsTheOrientationOnlyWhileShown()
        {
            _app.SignIn();
            lock (_app.State.Lock)
                _app.State.Trails.Single(t => t.ClassId == 311).Steps[1].Items.Add(new TrailItemData { Id = 3209, Type = 8, Name = "Transmissão ao vivo", StepId = 3102, Offset = 2 });
            _app.Run("rotate portrait", "link " + System.Environment.GetEnvironmentVariable("LMS_PLATFORM_URL") + "/Skin/Atena/Training/Trail/311/activity/3209");
            // Keeps a reference to the item page's view model so it can be checked after the page
            // is closed.
            var itemPage = (LMS.App.UI.ViewModels.Training.Trail.TrailItemPageViewModel)_app.Host.CurrentViewModel;

            _app.Run("tap OpenTrailItemMenuCommand", "back", "rotate landscape");
            // While the page is shown, a landscape turn must reach it even after its menu was
            // opened and closed.
            Assert.False(itemPage.IsPortraitMode);

            // The closed page stays as it was when a video later turns the screen.
            _app.Run("rotate portrait", "back", "tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[3]", "tap CloseModalCommand", "rotate landscape");
            Assert.True(itemPage.IsPortraitMode);
            // Restores portrait so later tests sharing the host start in that orientation.
            _app.Run("rotate portrait");
        }
    }
}
