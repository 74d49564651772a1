/*
 * Carries integer values for user, media, minimum progress, AC and ACC, plus a completion flag,
 * all as plain settable properties.
 */
namespace LMS.App.DTO.Media
{
   public class MediaAccessTokenDTO
    {
        public int User { get; set; }
        public int Media { get; set; }
        public int AC { get; set; }
        public int ACC { get; set; }
        public int MinProgress { get; set; }
        public bool Completed { get; set; }
    }
}
