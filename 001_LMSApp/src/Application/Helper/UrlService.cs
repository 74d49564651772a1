/*
 * Classifies video URLs by matching them against case-insensitive regular expressions, each built
 * anew on every call.
 */
using LMS.App.Domain.Contracts.Application.Helper;
using System.Text.RegularExpressions;

namespace LMS.App.Application.Helper
{
    public class UrlService : IUrlService
    {
        public bool IsSambaVideosEmbeddedVideo(string url)
        {
            Regex regex = new Regex(@"^(https?:\/\/)?(fast\.player\.liquidplatform\.com\/pApiv2\/embed\/[0-9a-f]+\/[0-9a-f]+)$", RegexOptions.IgnoreCase);

            return regex.Matches(url).Count > 0;
        }

        public bool IsVimeoEmbeddedVideo(string url)
        {
            Regex regex = new Regex(@"^https?://(www\.)?(vimeo\.com/[0-9]+($|\?.*)|player\.vimeo\.com/video/[0-9]*($|\?.+))", RegexOptions.IgnoreCase);

            return regex.Matches(url).Count > 0;
        }

        public bool IsYouTubeEmbeddedVideo(string url)
        {
            // Accepts youtu.be short links and youtube.com/watch?v= links whose id uses letters,
            // digits, underscores and hyphens.
            Regex regex = new Regex(@"^((https?://youtu\.be/)(([a-zA-Z0-9]|_|-)+)($|\?.*)|https?://(www\.)?youtube\.com/watch\?v=(([a-zA-Z0-9]|_|-)+)($|&).*)", RegexOptions.IgnoreCase);

            return regex.Matches(url).Count > 0;
        }
    }
}
