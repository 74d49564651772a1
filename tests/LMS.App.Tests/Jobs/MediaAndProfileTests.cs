/*
 * Drives the app end to end through the Host's text commands, with the server's state as the
 * second witness. Each test signs in on a new server and app, then sends commands such as tap,
 * set, choose, pick, play and crop, and checks the printed output lines. Where the server must
 * hold or record data, the test reads or writes AppFixture.State while holding State.Lock. Tests
 * in the "Host" xUnit collection run one after another, so they never share a running app at the
 * same time.
 */
using System;
using System.IO;
using System.Linq;
using LmsServer;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// The media library, a media item, media creation, settings and downloads,
    /// notifications and the profile, each from the start as a user of the Host reaches them.
    /// </summary>
    [Collection("Host")]
    public class MediaAndProfileTests
    {
        /// <summary>A 100 x 100 PNG: the picture the gallery or camera hands over.</summary>
        private const string PICTURE = "iVBORw0KGgoAAAANSUhEUgAAAGQAAABkCAIAAAD/gAIDAAAAoklEQVR42u3QMQ0AAAgDsJlAIj6RhgU+niZV0FQPR1EgS5YsWbJkKZAlS5YsWbIUyJIlS5YsWQpkyZIlS5YsBbJkyZIlS5YCWbJkyZIlS4EsWbJkyZKlQJYsWbJkyVIgS5YsWbJkKZAlS5YsWbIUyJIlS5YsWQpkyZIlS5YsBbJkyZIlS5YCWbJkyZIlS4EsWbJkyZKlQJYsWbJkyVIgS9a3BQlc7GJdHmxmAAAAAElFTkSuQmCC";

        /// <summary>
        /// The shared fixture. Every SignIn or Start replaces both its server and its app.
        /// </summary>
        private readonly AppFixture _app;

        /// <summary>
        /// xUnit supplies the fixture through the collection's definition.
        /// </summary>
        public MediaAndProfileTests(AppFixture app) { _app = app; }

        [Fact]
        public void MediaLibrary_TabsGetMoreFilterAndCategory()
        {
            // SignIn starts a fresh server, so the media added below comes on top of that server's
            // starting data only.
            Assert.Contains("/MasterDetailPage/NavigationPage/", _app.SignIn());
            // The lock is held while editing the server's lists, because the server's request
            // threads read them.
            lock (_app.State.Lock)
            {
                // Six extra media items are added, each with its own id, name and creation day,
                // enough that the library no longer fits on its first page.
                for (var i = 0; i < 6; i++)
                    _app.State.Media.Add(new MediaData { MediaId = 100 + i, Name = "Extra " + i, Description = "", TypeId = 5, Link = "{app}/App/Student/Support", CreatedOn = new DateTime(2026, 1, 1 + i) });
            }

            // MenuItems[2] opens the media library. The first page lists 10 items, and "Extra 0"
            // is not among them until GetMoreContentCommand loads more.
            var all = _app.Run("tap ItemTappedCommand MenuItems[2]", "show");
            Assert.Contains("page: MediaPage \"Todos\"", all);
            Assert.Contains("vm: AllMedias = 10 ", all);
            Assert.DoesNotContain("label: Extra 0", all);
            Assert.Contains("label: Extra 0", _app.Run("tap GetMoreContentCommand", "show"));

            // MenuButtons[1] is the highlighted tab, which lists 2 items, one of them "Guia do
            // aluno".
            var highlighted = _app.Run("tap SelectMenuItemCommand MenuButtons[1]", "show");
            Assert.Contains("vm: HighlightedMedias = 2 ", highlighted);
            Assert.Contains("label: Guia do aluno", highlighted);

            // MenuButtons[2] and then FilterButtonCommand open the filter page. The second
            // FilterButtonCommand, on that page, applies the text and the type index.
            Assert.Contains("page: MediaFilterPage", _app.Run("tap SelectMenuItemCommand MenuButtons[2]", "tap FilterButtonCommand", "show"));
            // The filter "guia" with type index 2 narrows the list to the single "Guia do aluno"
            // item.
            var filtered = _app.Run("set FilterText guia", "set FilterTypeIndex 2", "tap FilterButtonCommand", "show");
            Assert.Contains("vm: AllMedias = 1 ", filtered);
            Assert.Contains("label: Guia do aluno", filtered);

            // MenuButtons[0] is the categories tab.
            var categories = _app.Run("tap SelectMenuItemCommand MenuButtons[0]", "show");
            Assert.Contains("label: Atendimento", categories);
            // Categories[1] opens "Institucional", which has one child category and four media
            // items.
            var category = _app.Run("tap SelectCategoryCommand Categories[1]", "show");
            Assert.Contains("page: MediaCategoryPage \"Institucional\"", category);
            Assert.Contains("vm: ChildCategories = 1 [CategoryDTO{Name=\"Boas-vindas\"}]", category);
            Assert.Contains("vm: Medias = 4 ", category);
            // The pattern accepts either line ending. Each item prints its name label and then its
            // type label.
            Assert.Matches(@"label: Mapa do campus\r?\n  label: Imagem\r?\n  label: Vídeo", category);

            // A media item downloaded from the category keeps its mark there.
            var marked = _app.Run("tap SelectMediaCommand Medias[0]", "choose Baixar", "back", "show");
            // After the download the item's type label is replaced by the download icon, while the
            // name label above it stays the same.
            Assert.Matches(@"label: Mapa do campus\r?\n  label: Imagem\r?\n  label: \[\[fa-download\]\]", marked);
        }

        [Fact]
        public void MediaView_VideoTourDetailsAndComments()
        {
            _app.SignIn();
            // AllMedias[3] is a video. Opening it shows the video tour popup on top of the media
            // page.
            var opened = _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[3]");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/MediaPage/MediaViewPage", opened);
            Assert.Contains("popup: MediaViewVideoTourDialog", opened);

            // Checking "don't show again" and then going back closes only the popup. The details
            // that follow still belong to the media page.
            var details = _app.Run("tap ToggleDontOpenModalAnymoreCheckCommand", "back", "show");
            Assert.Contains("popup closed: MediaViewVideoTourDialog", details);
            Assert.DoesNotContain("? back", details);
            Assert.Contains("label: Vídeo de boas-vindas", details);
            Assert.Contains("label: 13 Visualizações", details);
            Assert.Contains("label: em Boas-vindas", details);
            Assert.Contains("label: Mensagem da diretoria para quem chega.", details);

            // MediaViewPageMenuButtons[1] switches to the comments tab.
            var comments = _app.Run("tap TabMenuCommand MediaViewPageMenuButtons[1]", "show");
            Assert.Contains("label: Ótimo vídeo!", comments);
            // Creating a comment opens a text prompt. Its SubmitCommand sends the text typed into
            // InputText.
            Assert.Contains("popup: PromptAreaDialog", _app.Run("tap CreateCommentCommand"));
            var added = _app.Run("set InputText Gostei muito", "tap SubmitCommand", "show");
            // The count reads 3 after the new comment, and the new text is listed.
            Assert.Contains("label: 3 Comentários", added);
            Assert.Contains("label: Gostei muito", added);
            // The server must have stored the comment against media 1 and user 1.
            lock (_app.State.Lock)
                Assert.Contains(_app.State.Comments, c => c.MediaId == 1 && c.UserId == 1 && c.Text == "Gostei muito");

            // The tour was dismissed for good: opening the video again shows no popup.
            var again = _app.Run("back", "tap SelectMediaCommand AllMedias[3]");
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/MediaPage/MediaViewPage", again);
            Assert.DoesNotContain("popup: MediaViewVideoTourDialog", again);
        }

        [Fact]
        public void MediaView_ImageOpensInImageViewDialog()
        {
            _app.SignIn();
            // AllMedias[1] is an image, so its page shows ContentType Image and offers
            // ViewImageCommand.
            var image = _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[1]", "show");
            Assert.Contains("page: MediaViewPage \"Mapa do campus\"", image);
            Assert.Contains("vm: ContentType = Image", image);
            Assert.Contains("popup: ImageViewDialog", _app.Run("tap ViewImageCommand"));
        }

        [Fact]
        public void MediaView_AudioDownloadedPlayedAndDeleted()
        {
            _app.SignIn();
            // AllMedias[2] is the audio item. "Baixar" downloads it, and the button then offers
            // "Excluir".
            _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[2]");
            var downloaded = _app.Run("choose Baixar", "show");
            Assert.Contains("button: [Excluir]", downloaded);
            // The download must appear under the downloads folder of the data directory, with
            // exactly this file name.
            var file = Path.Combine(Environment.GetEnvironmentVariable("LMS_DATA_DIR"), "downloads", "media-academia-demo-1-2.wav");
            Assert.True(File.Exists(file));

            // The phone's player reports its position second by second while the audio plays.
            Assert.Contains("player: finished at 10 s", _app.Run("play 0 10 10"));
            // The server must have recorded the playback for user 1 and media 2 as 100 percent at
            // 10 s.
            lock (_app.State.Lock)
                Assert.Contains(_app.State.PlaybackStats, s => s.UserId == 1 && s.MediaId == 2 && s.Percentage == 100 && s.Time == 10);

            // Deleting asks for confirmation first. Only "CONFIRMAR" removes the file and brings
            // back the "Baixar" button.
            Assert.Contains("popup: ConfirmDialog", _app.Run("choose Excluir"));
            Assert.Contains("button: [Baixar]", _app.Run("choose CONFIRMAR", "show"));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void MediaCreate_GalleryImageUploadedWithNameCategoryAndDescription()
        {
            // A new PNG file is written to the temp folder for this test.
            var picture = Picture();
            _app.SignIn();
            // Gallery, photo and, as the server allows ana.souza video uploads, record video.
            Assert.Contains("vm: FloatingActionButtons = 3 [", _app.Run("tap ItemTappedCommand MenuItems[2]", "show"));
            // The picture is handed to the Host before the gallery command, so it is ready when
            // the app asks for a file.
            _app.Run("pick " + picture);
            Assert.Contains("action sheet: Selecionar", _app.Run("tap PickFileFromGalleryCommand"));
            // Choosing "Imagem" in the action sheet opens the creation page for the picked
            // picture.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/MediaPage/MediaCreatePage", _app.Run("choose Imagem"));

            _app.Run("set Name Foto do evento", "set Description Abertura da semana");
            // Selecting "Boas-vindas" sets the media item's category. The server later shows it as
            // category id 11.
            Assert.Contains("selected: Boas-vindas", _app.Run("select Boas-vindas"));
            Assert.Contains("popup: AlertDialog | Salvo com sucesso!", _app.Run("tap SaveAndSendMediaCommand"));
            // Acknowledging the success alert returns to the media library.
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/MediaPage", _app.Run("choose OK"));

            lock (_app.State.Lock)
            {
                // Single fails the test if the upload created no media item with this name, or
                // more than one.
                var media = _app.State.Media.Single(m => m.Name == "Foto do evento");
                Assert.Equal("Abertura da semana", media.Description);
                Assert.Equal(new[] { 11 }, media.CategoryIds);
                // The bytes the server received must equal the picked file byte for byte.
                Assert.Equal(File.ReadAllBytes(picture), _app.State.Uploads.Single(u => u.Name == media.Upload).Content);
            }
        }

        [Fact]
        public void SettingsAndDownloads_SwitchSavedResetVersionAndDownloadManager()
        {
            _app.SignIn();
            // Two items are downloaded first: the audio at AllMedias[2] and the PDF at
            // AllMedias[4], whose files are measured below.
            _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[2]", "choose Baixar", "back",
                     "tap SelectMediaCommand AllMedias[4]", "choose Baixar", "back");

            // ToolbarItems[4] opens the settings page. Its "download only using Wi-Fi" switch
            // starts on.
            var settings = _app.Run("tap PageButtonCommand ToolbarItems[4].CommandParameter", "show");
            Assert.Contains("page: SettingsPage", settings);
            Assert.Contains("switch: on", settings);
            // The version label must show the running app assembly's version.
            Assert.Contains("label: " + _app.Host.App.GetType().Assembly.GetName().Version, settings);
            // Leaving the page and opening it again shows that switching it off was saved.
            Assert.Contains("switch: off", _app.Run("set DownloadOnlyUsingWifi False", "back", "tap PageButtonCommand ToolbarItems[4].CommandParameter", "show"));
            // ClearSettingsCommand puts the switch back on.
            Assert.Contains("switch: on", _app.Run("tap ClearSettingsCommand", "show"));

            var downloads = Path.Combine(Environment.GetEnvironmentVariable("LMS_DATA_DIR"), "downloads");
            // The download manager's total must equal the two files' sizes on disk added together.
            var sizes = new FileInfo(Path.Combine(downloads, "media-academia-demo-1-2.wav")).Length + new FileInfo(Path.Combine(downloads, "media-academia-demo-1-3.pdf")).Length;
            var manager = _app.Run("tap AccessDownloadManagerCommand", "show");
            Assert.Contains("page: DownloadManagerPage", manager);
            Assert.Contains("label: Guia do aluno", manager);
            Assert.Contains("vm: TotalMediaSize = " + sizes, manager);

            // Medias[0] is "Guia do aluno", the PDF, whose file must be gone after confirming.
            Assert.Contains("popup: ConfirmDialog", _app.Run("tap DeleteMediaCommand Medias[0].Media"));
            var one = _app.Run("choose CONFIRMAR", "show");
            Assert.DoesNotContain("label: Guia do aluno", one);
            Assert.Contains("label: Podcast: atendimento", one);
            Assert.False(File.Exists(Path.Combine(downloads, "media-academia-demo-1-3.pdf")));

            // Deleting everything leaves no media items and removes the audio file too.
            Assert.Contains("vm: HasMedias = False", _app.Run("tap DeleteAllMediasCommand", "choose CONFIRMAR", "show"));
            Assert.False(File.Exists(Path.Combine(downloads, "media-academia-demo-1-2.wav")));
        }

        [Fact]
        public void Notifications_ListSearchGetMoreOpenReadBadgeAndDelete()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                // Eight notifications are added for user 1, all with ReadOn set. The badge
                // expected right after is 2.
                for (var i = 0; i < 8; i++)
                    _app.State.Notifications.Add(new NotificationData { NotificationSentId = 100 + i, UserId = 1, NotificationId = 100 + i, Title = "Aviso " + i, Text = "Texto " + i, Target = 1, CreatedOn = new DateTime(2026, 1, 1 + i), ReadOn = new DateTime(2026, 1, 1 + i) });
            }
            Assert.Contains("ToolbarMenuItem{Icon=\"icon_notification.svg\", Badge=2}", _app.Run("show"));

            var list = _app.Run("tap PageButtonCommand ToolbarItems[0].CommandParameter", "show");
            Assert.Contains("page: NotificationPage", list);
            // The first page holds 10 notifications. GetMoreNotificationsCommand brings the total
            // to 12.
            Assert.Contains("vm: Notifications = 10 ", list);
            Assert.Contains("vm: Notifications = 12 ", _app.Run("tap GetMoreNotificationsCommand", "show"));
            // The search "aula" leaves only "Lembrete de aula".
            var found = _app.Run("set FilterText aula", "tap SearchNotificationCommand", "show");
            Assert.Contains("vm: Notifications = 1 ", found);
            Assert.Contains("label: Lembrete de aula", found);

            // "set FilterText" with no value clears the search, so Notifications[1] is picked from
            // the full list.
            var detail = _app.Run("set FilterText", "tap OpenNotificationCommand Notifications[1]", "show");
            Assert.Contains("page: NotificationDetailPage \"Nova trilha disponível\"", detail);
            // Opening the notification must mark notification 2 as read on the server.
            lock (_app.State.Lock)
                Assert.NotNull(_app.State.Notifications.Single(n => n.NotificationSentId == 2).ReadOn);

            // Deleting from the detail page returns to the list without that notification, and the
            // server flags it Deleted.
            var deleted = _app.Run("tap DeleteNotificationCommand", "show");
            Assert.Contains("page: NotificationPage", deleted);
            Assert.DoesNotContain("label: Nova trilha disponível", deleted);
            lock (_app.State.Lock)
                Assert.True(_app.State.Notifications.Single(n => n.NotificationSentId == 2).Deleted);
            // After notification 2 was opened and deleted, the badge drops from 2 to 1.
            Assert.Contains("ToolbarMenuItem{Icon=\"icon_notification.svg\", Badge=1}", _app.Run("back", "show"));
        }

        [Fact]
        public void Profile_AvatarCroppedAndUploaded()
        {
            var picture = Picture();
            _app.SignIn();
            Assert.Contains("label: Ana Souza", _app.Run("tap NavigateToUserProfilePageCommand", "show"));
            // The picture is picked first. CropImageCommand then opens the dialog that offers the
            // gallery.
            Assert.Contains("popup: UserProfileChangePhotoDialog", _app.Run("pick " + picture, "tap CropImageCommand"));
            Assert.Contains("navigated: /MasterDetailPage/NavigationPage/UserProfilePage/ImageCropperPage", _app.Run("tap SelectFromGalleryCommand"));

            // The phone's cropper is asked for the profile's 100 x 100; the cropped picture is uploaded
            // and the phone's copy of the avatar is the new one.
            var crop = _app.Run("crop");
            Assert.Contains("crop: 100 x 100", crop);
            // The line must end right after the profile page, so the cropper page has been left
            // and nothing is stacked above the profile.
            Assert.Matches(@"navigated: /MasterDetailPage/NavigationPage/UserProfilePage\r?\n", crop);

            lock (_app.State.Lock)
            {
                var user = _app.State.Users.Single(u => u.UserId == 1);
                // The avatar is found through the upload name stored on the user, and it must be
                // of kind "avatar".
                var upload = _app.State.Uploads.Single(u => u.Name == user.AvatarUpload && u.Kind == "avatar").Content;
                // The upload must start with the PNG signature bytes.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, upload.Take(4));
                // The app's local avatar copy in the downloads folder must match the uploaded
                // bytes.
                Assert.Equal(upload, File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("LMS_DATA_DIR"), "downloads", "avatar-1-1.png")));
            }
        }

        [Fact]
        public void Profile_PasswordPolicyShownThenPasswordChanged()
        {
            _app.SignIn();
            // A weak new password is enough to show the policy text, without tapping any command.
            var weak = _app.Run("tap NavigateToUserProfilePageCommand", "set CurrentPassword Senha2024", "set NewPassword abc", "show");
            Assert.Contains("label: A senha deve conter no mínimo de 8 caracteres, letras maiúsculas, números.", weak);

            // A valid, confirmed password makes ChangePasswordCommand ask for a reminder before
            // the change is sent.
            Assert.Contains("popup: PromptAreaDialog", _app.Run("set NewPassword Nova2025x", "set NewPasswordConfirmation Nova2025x", "tap ChangePasswordCommand"));
            Assert.Contains("Senha alterada com sucesso!", _app.Run("set InputText meu lembrete", "tap SubmitCommand"));
            lock (_app.State.Lock)
            {
                var user = _app.State.Users.Single(u => u.UserId == 1);
                // The server must hold both the new password and the reminder typed into the
                // prompt.
                Assert.Equal("Nova2025x", user.Password);
                Assert.Equal("meu lembrete", user.PasswordReminder);
            }
        }

        /// <summary>
        /// Each call writes a new uniquely named PNG in the temp folder and returns its path. The
        /// file is not removed afterwards.
        /// </summary>
        internal static string Picture()
        {
            var path = Path.Combine(Path.GetTempPath(), "lms-picture-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(path, Convert.FromBase64String(PICTURE));
            return path;
        }
    }
}
