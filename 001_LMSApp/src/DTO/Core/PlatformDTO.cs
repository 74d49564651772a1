/*
 * Describes a platform: its addresses, alias, passport and colors. UserRemoteService builds the
 * session URL from UrlLmsNet and Alias.
 */
namespace LMS.App.DTO.Core
{
    public class PlatformDTO
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Passport { get; set; }
        public string Url { get; set; }
        public string UrlLmsNet { get; set; }
        public string UrlApiLmsNet { get; set; }
        public string LogoUrl { get; set; }
        public string MainColor { get; set; }
        public string SecondaryColor { get; set; }
    }
}
