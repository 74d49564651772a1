/*
 * Holds terms-of-use text as a title and content pair.
 */
namespace LMS.App.DTO.Security
{
    public class TermsOfUseDTO
    {
        public string Title { get; set; }

        public string Content { get; set; }
    }
}
