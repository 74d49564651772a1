/*
 * Carries a category's id and name, plus a parent id that may be null.
 */
namespace LMS.App.DTO.Core
{
    public class CategoryDTO
    {
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
    }
}
