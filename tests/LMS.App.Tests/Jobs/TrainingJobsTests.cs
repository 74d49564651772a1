using System.Linq;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// The training jobs, each from the start, signed in as ana.souza (user 1), through the
    /// pages a user passes.
    /// </summary>
    [Collection("Host")]
    public class TrainingJobsTests
    {
        /// <summary>
        /// ana.souza's user id in the server state.
        /// </summary>
        private const int ANA = 1;

        private readonly AppFixture _app;

        public TrainingJobsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void Trainings_TabsFilterCategoryAndClear()
        {
            Assert.Contains("/MasterDetailPage/NavigationPage/", _app.SignIn());
            var online = _app.Run("tap ItemTappedCommand MenuItems[1]", "show");
            Assert.Contains("page: TrainingPage", online);
            // Four trainings show in the first tab when no filter is set.
            Assert.Contains("vm: Items = 4 [", online);
            // Tab 2 shows trails only.
            var trails = _app.Run("tap MenuButtonCommand MenuButtons[2]", "show");
            Assert.Contains("label: Integração de novos colaboradores", trails);
            Assert.DoesNotContain("label: Segurança da informação", trails);

            // The test returns to tab 0 before filtering.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/TrainingPage/TrainingFilterPage",
                _app.Run("tap MenuButtonCommand MenuButtons[0]", "tap FilterButtonCommand"));
            // The filter combines text, status and progress; the category is picked on its own
            // page.
            _app.Run("set FilterText informação", "tap SelectFilterStatusCommand Status[0]", "tap SelectFilterProgressStatusCommand ProgressStatus[2]");
            var categories = _app.Run("tap SelectFilterCategoryCommand", "show");
            Assert.Contains("page: TrainingFilterCategoryPage", categories);
            Assert.Contains("vm: Categories = 3 [", categories);
            // Category 2 of the three is "Segurança".
            Assert.Contains("label: Segurança", _app.Run("tap SelectCategoryCommand Categories[2]", "show"));

            var filtered = _app.Run("tap FilterButtonCommand", "show");
            Assert.Contains("page: TrainingPage", filtered);
            Assert.Contains("button: [informação ✕]", filtered);
            Assert.Contains("button: [Segurança ✕]", filtered);
            // Only one training matches all four filters.
            Assert.Contains("vm: Items = 1 [TrainingDTO{Name=\"Segurança da informação\"}]", filtered);

            // Each filter is cleared by its own key, and the category filter is left in place.
            var cleared = _app.Run("tap ClearFilterCommand text", "tap ClearFilterCommand status", "tap ClearFilterCommand progressStatus", "show");
            Assert.DoesNotContain("informação ✕", cleared);
            Assert.Contains("button: [Segurança ✕]", cleared);
            Assert.Contains("label: Proteção de dados pessoais", cleared);
            // With only the category left, both trainings in "Segurança" return.
            Assert.Contains("vm: Items = 2 [", cleared);
        }

        [Fact]
        public void Course_TopicsResourcesClassroomEnrolAndCancel()
        {
            _app.SignIn();
            // Item 0 of the first tab is "Segurança da informação", training 101.
            var course = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap OpenTrainingCommand Items[0]", "show");
            Assert.Contains("page: CourseDetailPage \"Segurança da informação\"", course);
            Assert.Contains("label: Título: Senhas seguras", course);
            Assert.Contains("label: Título: Engenharia social", course);
            Assert.Contains("label: Guia de segurança", _app.Run("tap ToggleExternalResourcesMenuCommand", "show"));
            // The resource is fetched from the server.
            Assert.Contains("/files/resource-guide.pdf (200)", _app.Run("tap OpenExternalResourcesCommand OthersResources[0]"));
            // "back" leaves the resource. On an enrolled course, the header action opens the
            // classroom in a dialog.
            var classroom = _app.Run("back", "tap HeaderActionCommand");
            Assert.Contains("popup: WebViewDialog", classroom);
            // The classroom address carries the training id and the class id, 101 and 111.
            Assert.Contains("/App/Student/Training/Classroom/101/111 (200", classroom);

            // A course that needs approval: enrolling puts it on hold, cancelling removes it.
            var enrolled = _app.Run("back", "back", "tap OpenTrainingCommand Items[2]", "tap HeaderActionCommand", "choose CONFIRMAR", "show");
            Assert.Contains("page: CourseDetailPage \"Liderança de equipes\"", enrolled);
            Assert.Contains("button: [Solicitação de inscrição em aprovação]", enrolled);
            lock (_app.State.Lock)
                Assert.Equal(4, _app.State.FindUserTraining(ANA, 103).Status);
            var cancelled = _app.Run("tap HeaderActionCommand", "choose CONFIRMAR", "show");
            Assert.Contains("button: [Aguardando inscrição]", cancelled);
            // Cancelling deletes the enrolment record rather than changing its status.
            lock (_app.State.Lock)
                Assert.Null(_app.State.FindUserTraining(ANA, 103));
        }

        [Fact]
        public void Trail_StepsItemsCancelEnrolAndResume()
        {
            _app.SignIn();
            // Puts Ana's enrolment in trail 301 into the awaiting-approval status, so the page
            // offers to cancel it.
            lock (_app.State.Lock)
                _app.State.FindUserTraining(ANA, 301).Status = 4;
            var trail = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[0]",
                                 "tap ToggleTrailStepMenuCommand TrailSteps[0]", "show");
            Assert.Contains("page: TrailDetailPage \"Integração de novos colaboradores\"", trail);
            Assert.Contains("label: Aprofundamento", trail);
            Assert.Contains("label: Manual do colaborador", trail);
            Assert.DoesNotContain("label: Atividade prática", trail);
            Assert.Contains("button: [Solicitação de inscrição em aprovação]", trail);

            // Cancelling deletes the record.
            Assert.Contains("button: [Aguardando inscrição]", _app.Run("tap HeaderActionCommand", "choose CONFIRMAR", "show"));
            lock (_app.State.Lock)
                Assert.Null(_app.State.FindUserTraining(ANA, 301));
            // Enrolling in this trail again goes straight to status 2 and shows "Acessar", with no
            // approval step.
            Assert.Contains("button: [Acessar]", _app.Run("tap HeaderActionCommand", "choose CONFIRMAR", "show"));
            lock (_app.State.Lock)
                Assert.Equal(2, _app.State.FindUserTraining(ANA, 301).Status);

            // Access resumes at the item the user opened last.
            Assert.Contains("page: TrailItemPage \"Comunicação assertiva\"", _app.Run("tap HeaderActionCommand", "show"));
        }

        [Fact]
        public void TrailItems_HostedPagesPreviousNextPickerAndInformalComplete()
        {
            _app.SignIn();
            // Item 2 of step 0 is the informal item "Manual do colaborador", id 3203.
            var informal = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[0]",
                                    "tap ToggleTrailStepMenuCommand TrailSteps[0]", "tap OpenTrainingTrailStepItemCommand TrailSteps[0].Items[2].Data", "show");
            Assert.Contains("page: TrailItemPage \"Manual do colaborador\"", informal);
            Assert.Contains("-- TrainingTrailItemInformalPage", informal);
            Assert.Contains("label: Descrição: Leia o manual.", informal);

            // The item is completed only after the confirmation.
            var completed = _app.Run("tap WarnCompleteItemCommand", "choose CONFIRMAR");
            Assert.Contains("popup: AlertDialog | AVISO | Concluído | [OK]", completed);
            Assert.DoesNotContain("ERRO", completed);
            // Once the item is completed, the completion button is gone.
            Assert.DoesNotContain("button: [Conclusão]", _app.Run("choose OK", "show"));
            lock (_app.State.Lock)
                Assert.True(_app.State.FindUserTrailItem(ANA, 3203).Completed);

            // "Next" opens the activity in the web view, at class 311, item 3204.
            Assert.Contains("/App/Student/Training/Activity/311/3204 (200", _app.Run("tap GoNextTrailItemCommand"));
            // Two steps back from the activity reach "Comunicação assertiva", which is hosted in a
            // course page.
            var previous = _app.Run("tap GoBackTrailItemCommand", "tap GoBackTrailItemCommand", "show");
            Assert.Contains("page: TrailItemPage \"Comunicação assertiva\"", previous);
            Assert.Contains("-- CourseDetailPage", previous);

            var picker = _app.Run("tap OpenTrailItemMenuCommand", "show");
            Assert.Contains("popup: TrailDetailDialog", picker);
            Assert.Contains("label: Livro: cultura organizacional", picker);
            // Item 0 of the picker is a media item. It opens in place and the picker closes.
            var media = _app.Run("tap SelectItemCommand Items[0].Data", "show");
            Assert.Contains("popup closed: TrailDetailDialog", media);
            Assert.Contains("-- MediaViewPage", media);
            Assert.Contains("label: Mensagem da diretoria para quem chega.", media);
        }

        [Fact]
        public void Prerequisites_ListedAndOpenThePrerequisiteTrail()
        {
            _app.SignIn();
            // Trail 1 of the tab has a trail prerequisite, so its header action lists the
            // prerequisites instead of enrolling.
            var prerequisites = _app.Run("tap ItemTappedCommand MenuItems[1]", "tap MenuButtonCommand MenuButtons[2]", "tap OpenTrainingCommand Items[1]",
                                         "tap HeaderActionCommand", "show");
            Assert.Contains("page: TrainingPrerequisitesPage", prerequisites);
            Assert.Contains("label: Integração de novos colaboradores", prerequisites);
            Assert.Contains("label: Em andamento", prerequisites);
            // Listing the prerequisites doesn't enrol Ana in trail 302.
            lock (_app.State.Lock)
                Assert.Null(_app.State.FindUserTraining(ANA, 302));

            var trail = _app.Run("tap NavigateToTrailCommand TrailPrerequisites[0].Data", "show");
            Assert.Contains("page: TrailDetailPage \"Integração de novos colaboradores\"", trail);
            // Ana is enrolled in the prerequisite trail, so it opens ready to access.
            Assert.Contains("button: [Acessar]", trail);
        }

        [Fact]
        public void QrAttendance_ScannedAndTypedCodesRecordAttendance()
        {
            _app.SignIn();
            // Toolbar item 2 opens the scanner.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/WebViewPage/QRCodeScannerPage", _app.Run("tap PageButtonCommand ToolbarItems[2].CommandParameter"));
            // The scanned payload carries the class and topic ids, plus the names the messages
            // show.
            var confirm = _app.Run("scan {\"Action\":0,\"ClassId\":5001,\"TopicId\":9002,\"Course\":\"Atendimento ao cliente\",\"Class\":\"Turma sala 3\",\"Topic\":\"Aula 02\"}");
            Assert.Contains("popup: ConfirmDialog | AVISO | Deseja confirmar a sua presença nesta atividade? Atendimento ao cliente Turma sala 3 Aula 02", confirm);
            Assert.Contains("popup: AlertDialog | AVISO | Presença confirmada Atendimento ao cliente - Turma sala 3 - Aula 02", _app.Run("choose CONFIRMAR"));

            // A typed code has the form action.class.topic; this one is topic 9001 of the same
            // class.
            var typed = _app.Run("choose OK", "tap EnterCodeManuallyCommand", "set InputText 0.5001.9001", "choose CONFIRMAR");
            Assert.Contains("popup: AlertDialog | AVISO | Presença confirmada Atendimento ao cliente - Turma sala 3 - Aula 01", typed);
            // Records are kept in order: the scanned code first, then the typed one.
            lock (_app.State.Lock)
                Assert.Equal(new[] { 9002, 9001 }, _app.State.Attendance.Where(x => x.UserId == ANA && x.ClassId == 5001).Select(x => x.TopicId));
        }
    }
}
