/*
 * Carries the platform parameters in the shape PlatformRemoteService reads from the LMS API,
 * before any platform is current. Each field is a string and stays null unless set.
 */
namespace LMS.App.DTO.Core
{
    /// <summary>
    /// Platform parameters under their legacy names; ToPlatformDTO maps them.
    /// </summary>
    public class LegacyParametersDTO
    {
        public string Name { get; set; }
        public string LmsNetInstance { get; set; }
        public string Passport { get; set; }
        public string LmsUrl { get; set; }
        public string LmsNetUrl { get; set; }
        public string LmsNetApiUrl { get; set; }
        public string LogoUrl { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
    }
}
