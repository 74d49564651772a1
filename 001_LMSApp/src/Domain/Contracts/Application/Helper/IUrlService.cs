/*
 * Contract with three boolean checks that classify a URL by embedded-video host.
 */
namespace LMS.App.Domain.Contracts.Application.Helper
{
	public interface IUrlService
	{
        bool IsSambaVideosEmbeddedVideo(string url);

        bool IsVimeoEmbeddedVideo(string url);

        bool IsYouTubeEmbeddedVideo(string url);
	}
}
