/*
 * Drives the app through the AppFixture script runner and checks both the rendered output text and
 * the fake server's State. Every read or change of that State happens inside State.Lock, since the
 * server can write it from another thread. Each test signs in (or only starts the host) so it
 * begins from the fixture's session. Server-side changes such as configuration, permissions or
 * seeded rows are made before the step that reads them. The "Host" collection makes xUnit share
 * one AppFixture across these classes and run them one after another, so state left on the device,
 * such as orientation, carries into later tests.
 */
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Prism.Ioc;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// The rules the media and profile jobs rest on: no media creation inside a class, a comment
    /// like toggles, more comments load whole after one is posted, a video sent to the other upload
    /// target, a media item without a name is never sent, downloads only on Wi-Fi, every download
    /// listed, a remote image falls back or shows its latest source, a new password must match its
    /// confirmation.
    /// </summary>
    [Collection("Host")]
    public class MediaAndProfileRuleTests
    {
        private readonly AppFixture _app;

        public MediaAndProfileRuleTests(AppFixture app) { _app = app; }

        [Fact]
        public void CommentLike_TogglesOnTheServer()
        {
            _app.SignIn();
            // Opens the media section, selects the media at index 3, closes its modal and switches
            // to the second tab, where comment 2's text is followed two lines further on by its
            // like button.
            var comments = _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[3]", "tap CloseModalCommand",
                                    "tap TabMenuCommand MediaViewPageMenuButtons[1]", "show");
            // The regex allows exactly one line of any content between the label and the button,
            // and \r?\n accepts either line ending.
            Assert.Matches(@"label: Muito útil para começar\.\r?\n.*\r?\n  button: \[Curtir\]", comments);

            // Liking must change both the button text and the server record: user 1 is added to
            // comment 2's LikedBy.
            var liked = _app.Run("tap LikeCommentCommand Comments[0]", "show");
            Assert.Matches(@"label: Muito útil para começar\.\r?\n.*\r?\n  button: \[Descurtir\]", liked);
            lock (_app.State.Lock)
                Assert.Contains(1, _app.State.Comments.Single(c => c.CommentId == 2).LikedBy);

            // A second tap on the same command must reverse the first, so this checks a toggle and
            // not an add-only action.
            var unliked = _app.Run("tap LikeCommentCommand Comments[0]", "show");
            Assert.Matches(@"label: Muito útil para começar\.\r?\n.*\r?\n  button: \[Curtir\]", unliked);
            lock (_app.State.Lock)
                Assert.Empty(_app.State.Comments.Single(c => c.CommentId == 2).LikedBy);
        }

        [Fact]
        public void FirstComment_ReplacesTheEmptyStateAndCountsOne()
        {
            _app.SignIn();
            // The media at index 2 has no comments, so its comments tab shows the empty-result
            // label.
            var empty = _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[2]", "tap TabMenuCommand MediaViewPageMenuButtons[1]", "show");
            Assert.Contains("label: Nenhum resultado", empty);

            // After one post the counter must read the singular "1 Comentário" and the empty-state
            // label must be gone, so the list is rebuilt and not appended next to the placeholder.
            var added = _app.Run("tap CreateCommentCommand", "set InputText Primeiro comentário", "tap SubmitCommand", "show");
            Assert.Contains("label: Primeiro comentário", added);
            Assert.Contains("label: 1 Comentário", added);
            Assert.DoesNotContain("label: Nenhum resultado", added);
        }

        [Fact]
        public void ClassContext_HasNoMediaCreation()
        {
            _app.SignIn();

            // The platform base URL comes from the LMS_PLATFORM_URL environment variable; the
            // class=115 query puts the media home into that class's context.
            var media = _app.Run("link " + System.Environment.GetEnvironmentVariable("LMS_PLATFORM_URL") + "/lms/demo/media/home/modal?class=115", "show");

            Assert.Contains("vm: ContextClass = TrainingClassDTO{Name=\"Turma sala 3\"}", media);
            Assert.Contains("vm: IsMediaCreationActive = False", media);
        }

        [Fact]
        public void VideoSentToTheOtherUploadTarget_IsServedFromTheAddressItGot()
        {
            // A new GUID in the name keeps repeated runs from sharing one temp file.
            var video = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lms-video-" + System.Guid.NewGuid().ToString("N") + ".mp4");
            System.IO.File.WriteAllBytes(video, new byte[] { 0, 0, 0, 24, (byte)'f', (byte)'t', (byte)'y', (byte)'p' });
            _app.SignIn();
            // Setting DestinoVideosUpload to "2" before saving makes the app choose the other
            // upload target for this video.
            lock (_app.State.Lock)
                _app.State.Configurations["MEDIA"]["DestinoVideosUpload"] = "2";

            // "pick" supplies the file that the following record command receives.
            _app.Run("tap ItemTappedCommand MenuItems[2]", "pick " + video, "tap RecordVideoCommand", "set Name Vídeo do evento");
            Assert.Contains("popup: AlertDialog | Salvo com sucesso!", _app.Run("tap SaveAndSendMediaCommand"));

            string link;
            lock (_app.State.Lock)
                link = _app.State.Media.Single(m => m.Name == "Vídeo do evento").Link;
            using (var client = new System.Net.Http.HttpClient())
                Assert.Equal(System.IO.File.ReadAllBytes(video), client.GetByteArrayAsync(link).Result);
        }

        [Fact]
        public void WifiOnlyDownload_IsHeldBackOnMobileData()
        {
            _app.SignIn();
            // "online cellular" switches the simulated connection before the media at index 4 is
            // opened.
            _app.Run("online cellular", "tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[4]");

            Assert.Contains("popup: AlertDialog | AVISO | O serviço está configurado para ser acessado somente através de WiFi", _app.Run("choose Baixar"));
            // After OK dismisses the warning and the connection becomes Wi-Fi, the same choice
            // completes, and the delete button shows the item is now downloaded.
            Assert.Contains("button: [Excluir]", _app.Run("choose OK", "online wifi", "choose Baixar", "show"));
        }

        [Fact]
        public void EmptyMediaName_KeepsSendOffAndUploadsNothing()
        {
            // Picture() from the other media test class supplies an image file path.
            var picture = MediaAndProfileTests.Picture();
            _app.SignIn();
            // Only Description is set and Name stays empty, which must leave the send button
            // disabled.
            var create = _app.Run("tap ItemTappedCommand MenuItems[2]", "pick " + picture, "tap TakePhotoCommand", "set Description Sem nome", "show");
            Assert.Contains("page: MediaCreatePage", create);
            Assert.Contains("button: [Enviar] (disabled)", create);

            // Tapping a disabled command returns the runner's refusal text. The server keeps its
            // seeded six media and receives no upload.
            Assert.Contains("the command can't run now", _app.Run("tap SaveAndSendMediaCommand"));
            lock (_app.State.Lock)
            {
                Assert.Equal(6, _app.State.Media.Count);
                Assert.Empty(_app.State.Uploads);
            }
        }

        [Fact]
        public void RefusedUpload_ShowsTheErrorAndASecondSendUploadsTheSameFile()
        {
            var picture = MediaAndProfileTests.Picture();
            _app.SignIn();
            _app.Run("tap ItemTappedCommand MenuItems[2]", "pick " + picture, "tap TakePhotoCommand", "set Name Foto recusada");
            // The permission is removed after the form is filled, so the server refuses the save
            // that follows.
            lock (_app.State.Lock)
                _app.State.Users.Single(u => u.UserId == 1).Permissions.Remove("PermitirCriacaoMidiasDigitais");
            var refused = _app.Run("tap SaveAndSendMediaCommand");
            Assert.Contains("popup: AlertDialog", refused);
            Assert.DoesNotContain("Salvo com sucesso!", refused);

            lock (_app.State.Lock)
                _app.State.Users.Single(u => u.UserId == 1).Permissions.Add("PermitirCriacaoMidiasDigitais");
            // The permission is restored, the alert dismissed and the send repeated. The upload
            // named by the new media record's Upload field must hold the picture's bytes.
            Assert.Contains("popup: AlertDialog | Salvo com sucesso!", _app.Run("choose OK", "tap SaveAndSendMediaCommand"));
            lock (_app.State.Lock)
                Assert.Equal(System.IO.File.ReadAllBytes(picture), _app.State.Uploads.Single(u => u.Name == _app.State.Media.Single(m => m.Name == "Foto recusada").Upload).Content);
        }

        [Fact]
        public void CommentPostedBeforeLoadingMore_SkipsNoOlderComment()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                // Adds comments 3 to 8 to media 1, each on a different day, so the list has more
                // than one page.
                for (var i = 3; i <= 8; i++)
                    _app.State.Comments.Add(new LmsServer.CommentData { CommentId = i, MediaId = 1, UserId = 2, Text = "Nota " + i, CreatedOn = new System.DateTime(2026, 10, i) });
            }
            var first = _app.Run("tap ItemTappedCommand MenuItems[2]", "tap SelectMediaCommand AllMedias[3]", "tap CloseModalCommand",
                                 "tap TabMenuCommand MediaViewPageMenuButtons[1]", "show");
            // The first page holds 5 comments.
            Assert.Contains("vm: Comments = 5 [", first);

            var more = _app.Run("tap CreateCommentCommand", "set InputText Depois", "tap SubmitCommand", "tap GetCommentsCommand", "show");
            // A new comment is posted and then more are loaded. A total of 9 with HasMoreComments
            // False shows that the page after the new comment lost no older comment to the shift
            // the post causes.
            Assert.Contains("vm: Comments = 9 [", more);
            Assert.Contains("vm: HasMoreComments = False", more);
        }

        [Fact]
        public void Downloads_AllListedInTheManagerAndARepeatedRequestEnds()
        {
            _app.SignIn();
            lock (_app.State.Lock)
            {
                // Seeds ten downloadable audio media, ids 101 to 110.
                for (var id = 101; id <= 110; id++)
                    _app.State.Media.Add(new LmsServer.MediaData { MediaId = id, Name = "Episódio " + id, TypeId = 2, File = "media-audio.wav", ThumbFile = "thumb-audio.png", AllowDownload = true, CreatedOn = new System.DateTime(2026, 11, 1) });
            }
            var mediaService = _app.Host.Container.Resolve<LMS.App.Domain.Contracts.Application.Media.IMediaService>();
            // The service calls must run on the UI thread through OnUiThreadAsync. The list keeps
            // only items with a DownloadUrl, and each one is fetched and saved so it counts as
            // downloaded.
            var downloadable = _app.Host.OnUiThreadAsync(() => mediaService.ListAsync(count: 20)).Result.Data.Data.Where(m => !string.IsNullOrEmpty(m.DownloadUrl)).ToList();
            foreach (var listed in downloadable)
            {
                var media = _app.Host.OnUiThreadAsync(() => mediaService.GetAsync(listed.MediaId)).Result.Data;
                Assert.Equal(LMS.App.Domain.Enum.OperationResultStatus.Success, _app.Host.OnUiThreadAsync(() => mediaService.SaveOrUpdateAsync(media)).Result.Status);
            }

            var manager = _app.Run("tap ItemTappedCommand MenuItems[2]", "tap PageButtonCommand ToolbarItems[4].CommandParameter", "tap AccessDownloadManagerCommand", "show");
            // The download manager must list all 14 saved items.
            Assert.Contains("vm: Medias = 14 [", manager);

            var downloadService = _app.Host.Container.Resolve<LMS.App.Domain.Contracts.Application.Core.IDownloadService>();
            // Two simultaneous downloads of the same URL to the same file name must both finish
            // within 15 seconds and report Success, so a repeated request cannot wait forever.
            var twice = System.Threading.Tasks.Task.WhenAll(downloadService.DownloadAsync(downloadable[0].DownloadUrl, "twice.wav", true),
                                                              downloadService.DownloadAsync(downloadable[0].DownloadUrl, "twice.wav", true));
            Assert.True(twice.Wait(15000));
            Assert.All(twice.Result, x => Assert.Equal(LMS.App.Domain.Enum.OperationResultStatus.Success, x.Status));
        }

        [Fact]
        public void RemoteImage_FallsBackWhenUnreachableAndShowsTheLatestSource()
        {
            // Only the host is needed here, with no sign-in.
            _app.Start();
            var builder = WebApplication.CreateBuilder();
            // Port 0 lets the OS choose a free port; the address is read back through images.Urls.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            var images = builder.Build();
            // Served with no Content-Type; the slow one answers after the next Source is set.
            images.MapGet("/untyped.png", context => context.Response.Body.WriteAsync(new byte[] { 1, 2 }).AsTask());
            images.MapGet("/slow.png", async context => { await System.Threading.Tasks.Task.Delay(1500); await context.Response.Body.WriteAsync(new byte[] { 9 }); });
            images.StartAsync().Wait();
            try
            {
                // Port 1 on localhost is expected to refuse the request. SpinUntil polls for up to
                // 10 seconds until the image falls back to its default.
                var image = _app.Host.OnUiThread(() => new LMS.App.UI.Components.Image { Source = "http://127.0.0.1:1/none.png" }).Result;
                Assert.True(SpinWait.SpinUntil(() => image.IsDefaultFallback, 10000));

                // The slow source is set first and the untyped one second. The 2.5-second sleep
                // outlasts the 1.5-second delay, so the slow answer has arrived by the time the
                // image is read.
                _app.Host.OnUiThread(() => image.Source = images.Urls.First() + "/slow.png").Wait();
                _app.Host.OnUiThread(() => image.Source = images.Urls.First() + "/untyped.png").Wait();
                Thread.Sleep(2500);
                var shown = new System.IO.MemoryStream();
                ((Xamarin.Forms.StreamImageSource)image.SourceImage).Stream(CancellationToken.None).Result.CopyTo(shown);
                // The shown bytes must be {1, 2}, the later source, even though the earlier source
                // answered after it.
                Assert.Equal(new byte[] { 1, 2 }, shown.ToArray());
                Assert.DoesNotContain("! unhandled exception", _app.Host.TakeOutput());
            }
            finally
            {
                // The finally block stops the image server even when an assertion fails.
                images.StopAsync().Wait();
            }
        }

        [Fact]
        public void NewPasswordNotMatchingConfirmation_IsRefusedAndServerPasswordUnchanged()
        {
            _app.SignIn();
            // The new password and its confirmation differ only in their last character.
            var mismatch = _app.Run("tap NavigateToUserProfilePageCommand", "set CurrentPassword Senha2024",
                                    "set NewPassword Nova2025x", "set NewPasswordConfirmation Nova2025y", "show");
            Assert.Contains("label: As senhas não conferem!", mismatch);
            Assert.Contains("button: [Trocar senha] (disabled)", mismatch);

            // The disabled command is refused, and the server still holds the fixture's password
            // for the login.
            Assert.Contains("the command can't run now", _app.Run("tap ChangePasswordCommand"));
            lock (_app.State.Lock)
                Assert.Equal(AppFixture.PASSWORD, _app.State.Users.Single(u => u.Login == AppFixture.LOGIN).Password);
        }
    }
}
